/// <summary>
/// Texts shown by the panels, and the address prefix of the level assets.
/// </summary>
public static class StringUtil
{
    /// <summary>
    /// Level addresses are the prefix and the level number, such as BaseLevel_3.
    /// </summary>
    public static string GetDifficultLevelFilePath(GameDifficulty diff)
    {
        return $"{diff}Level_";
    }

    public static string GetDifficultTitle(GameDifficulty diff)
    {
        return diff == GameDifficulty.Base ? "基础关卡" : "困难关卡";
    }

    public static string GetGameTitle(int level, GameDifficulty diff)
    {
        return $"{GetDifficultTitle(diff)} 第{level}关";
    }

    public static string GetCostStr(GameDifficulty diff)
    {
        return $"每关消耗 {Singleton<Config_GameLevel>.Instance.GetCostPowerNum(diff)} 体力";
    }

    /// <summary>
    /// Time left until the next stamina point, as minutes and seconds.
    /// </summary>
    public static string GerResumeTime()
    {
        int seconds = MonoSingleton<PowerManager>.Instance.CurResumeTime;
        return $"{seconds / 60:00}:{seconds % 60:00}";
    }
}
