/// <summary>
/// How many worlds and levels the lock keys cover: one world of six levels, Level1.1 to Level1.6.
/// </summary>
public static class LockLevel
{
    public const int worlds = 1;
    public const int levels = 6;
}
