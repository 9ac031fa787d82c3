/// <summary>
/// Small shared enums for UI layers, 2D or 3D voice, frame-rate and quality tiers, mixer channels
/// and pooled effect kinds.
/// </summary>
public enum UILayer
{
    Bg,
    Common,
    Tips,
    Guide,
    Top,
}

public enum VoiceType
{
    Is2D,
    Is3D,
}

public enum GameFps
{
    Low,
    Mid,
    High,
}

public enum GameQuality
{
    Low,
    Mid,
    High,
}

public enum MixerType
{
    None,
    Music,
    PassLevel
}

public enum PoolType
{
    KillPlayer,
    KillExplosion,
    KillStone,
    WinCannon,
    WinExplosion,
}
