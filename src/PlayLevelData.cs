/// <summary>
/// Per-level play record: pass flag, counters, a star count starting at 1, and a version string.
/// </summary>
public class PlayLevelData {
    public bool IsPass = false;
    public int ChallengeNum = 0;
    public int WinNum = 0;
    public int LoseNum = 0;
    public int Star = 1;
    public int ResetNum = 0;

    public string version = "v1.0";
}
