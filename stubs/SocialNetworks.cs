// Stand-in for the share plug-in: writes what the phone's share sheet would be handed.
public static class SocialNetworks
{
    public static void ShareURL(string title, string url) => System.Console.WriteLine("Share: " + title + " " + url);
}
