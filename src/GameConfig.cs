public static class GameConfig
{
    /// <summary>
    /// Every level counts as unlocked; GameLaunch sets it in debug builds.
    /// </summary>
    public static bool IsOpenAllLevel;
}
