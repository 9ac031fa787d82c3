using UnityEngine;


/// <summary>
/// Plain defaults mean a new instance starts at high quality and fps with vibration on.
/// </summary>
public class SettingData
{
    /// <summary>
    /// 质量设置
    /// </summary>
    public GameQuality quality=GameQuality.High;
    /// <summary>
    /// 游戏帧率设置
    /// </summary>
    public GameFps fps=GameFps.High;
    
    /// <summary>
    /// 是否震动
    /// </summary>
    public bool isShock=true;
}
