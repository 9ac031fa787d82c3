/// <summary>
/// Level count and stamina cost of each difficulty; the counts match the level assets shipped.
/// </summary>
public class Config_GameLevel : Singleton<Config_GameLevel>
{
    public int GetLevelNum(GameDifficulty diff)
    {
        return diff == GameDifficulty.Base ? 9 : 2;
    }

    public int GetCostPowerNum(GameDifficulty diff)
    {
        return diff == GameDifficulty.Base ? GameConst.BASE_LEVEL_COST_POWER_NUM : GameConst.HARD_LEVEL_COST_POWER_NUM;
    }

    public bool IsEndLevel(int level, GameDifficulty diff)
    {
        return level >= GetLevelNum(diff);
    }
}
