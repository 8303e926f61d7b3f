// Stand-in for Firebase Analytics: an event is written instead of sent.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => System.Console.WriteLine("Analytics event: " + name);
    }
}
