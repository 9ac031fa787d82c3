/// <summary>
/// Per-theme scene settings. The floor materials, scene and music are named by string, and
/// SceneType ties the entry to a theme. As a struct, each copy is independent.
/// </summary>
public struct SceneData
{
    public string FloorDarkMaterial;
    public string FloorLightMaterial;
    public string SceneName;
    public string Bgm;
    public GameSceneType SceneType;
}

/// <summary>
/// 游戏常量
/// </summary>
public static class GameConst {
    /// <summary>
    /// 最大行数
    /// </summary>
    public const int MAX_ROW = 6;

    /// <summary>
    /// 最大列数
    /// </summary>
    public const int MAX_COL = 8;

    /// <summary>
    /// 行距
    /// </summary>
    public const float HORIZONAL_SPACING_DISTANCE = 2;

    /// <summary>
    /// 列距
    /// </summary>
    public const float VERTICAL_SPACING_DISTANCE = 2;

    /// <summary>
    /// 游戏关卡资源位置
    /// </summary>
    public const string GAME_LEVEL_ASSET_PATH = "Assets/Res/GameLevelAsset/HardLevel/HardLevel_{0}.asset";

    /// <summary>
    /// 游戏节点移动速度
    /// </summary>
    public const float GAME_NODE_MOVE_SPEED = 12f;

    /// <summary>
    /// 判断滑动的阈值
    /// </summary>
    public const float TOUCH_MOVE_DISTANCE_VALUE = 0.5f;

    /// <summary>
    /// 开启进阶关卡需要通关的基础关卡数
    /// </summary>
    public const int OPEN_BASE_LEVEL_NUM = 40;

    /// <summary>
    /// 开启困难关卡需要通关的进阶关卡数
    /// </summary>
    public const int OPEN_HARD_LEVEL_NUM = 24;

    /// <summary>
    /// 切换场景UI遮罩淡入的时长
    /// </summary>
    public const float SWITCH_SCENE_FADE_IN_TIME = 0.4f;

    /// <summary>
    /// 切换场景UI遮罩淡出的时长
    /// </summary>
    public const float SWITCH_SCENE_FADE_OUT_TIME = 0.8f;

    /// <summary>
    /// 切换关卡UI遮罩淡入的时长
    /// </summary>
    public const float SWITCH_LEVEL_FADE_IN_TIME = 0.3f;

    /// <summary>
    /// 切换关卡UI遮罩淡出的时长
    /// </summary>
    public const float SWITCH_LEVEL_FADE_OUT_TIME = 0.4f;

    /// <summary>
    /// 体力最大值
    /// </summary>
    public const int GAME_POWER_MAX_NUM = 100;

    /// <summary>
    /// 基础关卡消耗的体力数
    /// </summary>
    public const int BASE_LEVEL_COST_POWER_NUM = 5;

    /// <summary>
    /// 困难关卡消耗的体力数
    /// </summary>
    public const int HARD_LEVEL_COST_POWER_NUM = 10;

    /// <summary>
    /// 撤回需要的体力数
    /// </summary>
    public const int WITHDRAW_LEVEL_COST_POWER_NUM = 1;

    /// <summary>
    /// 广告恢复体力点数
    /// </summary>
    public const int AD_RESUME_POWER_NUM = 50;

    /// <summary>
    /// 恢复体力一个点的耗时秒数
    /// </summary>
    public const int RESUME_POWER_COST_TIME = 60;

    /// <summary>
    /// 去广告礼包体力数
    /// </summary>
    public const int NO_AD_GIFT_POWER_NUM = 10;

    /// <summary>
    /// 游戏关卡文件存储地址
    /// </summary>
    public const string GAME_LEVEL_PATH_KEY = "GAME_LEVEL_PATH_KEY";
}

/// <summary>
/// 节点类型
/// </summary>
public enum NodeType { 
    /// <summary>
    /// None is value 0, so default(NodeType) and any unset node read as None.
    /// </summary>
    None,
    Player,
    Finish,
    Grass,
    Wolf,
    Bear,
    Rabbit,
    Spider,
    Sword,
    Ice,
    Tree,
}

/// <summary>
/// 游戏难度类型
/// </summary>
public enum GameDifficulty {
    /// <summary>
    /// Base is value 0, so an unassigned GameDifficulty reads as Base.
    /// </summary>
    Base,
    Hard,
}

/// <summary>
/// 游戏方向
/// </summary>
public enum GameDir {
    Up,
    Down,
    Left,
    Right,
}

/// <summary>
/// 游戏状态
/// </summary>
public enum GameState {
    /// <summary>
    /// None is value 0, so a new GameState field starts as None.
    /// </summary>
    None,
    Gameing,
    Result,
}

/// <summary>
/// 游戏结果
/// </summary>
public enum ResultState {
    /// <summary>
    /// Win is value 0, so default(ResultState) yields Win.
    /// </summary>
    Win,
    Lose,
    Reset,
}

/// <summary>
/// Values are ordinal from Volcano 0, so inserting a member renumbers every later one wherever they
/// are kept as integers.
/// </summary>
public enum GameSceneType {
    Volcano,
    Forest,
    Snow,
    Space,
    Jungle,
    General,
}
