/*
 * Keeps level progress for each difficulty and the device settings in PlayerPrefs, stored as JSON
 * and integers. On Awake it loads the progress table. If there is none, it builds a new one with
 * Base and Hard buckets, folds in the older single-table save and writes the result back. The
 * query methods read this in-memory table, while SaveLevelData changes one entry and rewrites the
 * whole table on each call. Settings follow a separate path: SetLocalGameSetting applies the
 * stored audio, quality and frame-rate values, and SaveGameSetting writes the current ones back.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[MonoSingletonPath("[GameManager]/DataSaveManager")]
public class DataSaveManager : MonoSingleton<DataSaveManager>
{
    private const string GAME_PASS_DATA_SAVE_KEY = "GAME_PASS_DATA_SAVE_KEY";
    private const string TOTAL_GAME_PASS_DATA_SAVE_KEY = "TOTAL_GAME_PASS_DATA_SAVE_KEY";

    private const string AUDIO_SETTING_SAVE_KEY = "AUDIO_SETTING_SAVE_KEY";
    private const string QUALITY_SETTING_SAVE_KEY = "QUALITY_SETTING_SAVE_KEY";
    private const string FPS_SETTING_SAVE_KEY = "FPS_SETTING_SAVE_KEY";

    /// <summary>
    /// The outer key is the difficulty and the inner key is the level number; indexing a difficulty
    /// missing from the table throws KeyNotFoundException.
    /// </summary>
    private Dictionary<GameDifficulty, Dictionary<int, PlayLevelData>> _totalPassData = null;

    #region 系统
    private void Awake()
    {
        // A missing or empty string means no combined save exists yet, which leads into the
        // migration branch below.
        string data = PlayerPrefs.GetString(TOTAL_GAME_PASS_DATA_SAVE_KEY);
        if (string.IsNullOrEmpty(data))
        {
            _totalPassData = new Dictionary<GameDifficulty, Dictionary<int, PlayLevelData>>();
            _totalPassData.Add(GameDifficulty.Base, new Dictionary<int, PlayLevelData>());
            _totalPassData.Add(GameDifficulty.Hard, new Dictionary<int, PlayLevelData>());

            string oldData = PlayerPrefs.GetString(GAME_PASS_DATA_SAVE_KEY);
            if (!string.IsNullOrEmpty(oldData))
            {
                // The older save held only one level table, so it becomes the Base bucket;
                // deleting the old key keeps this migration from running twice.
                _totalPassData[GameDifficulty.Base] = JsonConvert.DeserializeObject<Dictionary<int, PlayLevelData>>(oldData);
                PlayerPrefs.DeleteKey(GAME_PASS_DATA_SAVE_KEY);
            }

            // Writes the new table at once so the next launch takes the load branch.
            SaveGameLevel();
        }
        else
        {
            _totalPassData = JsonConvert.DeserializeObject<Dictionary<GameDifficulty, Dictionary<int, PlayLevelData>>>(data);
        }
    }

    /// <summary>
    /// Any difficulty other than Base or Hard costs 0.
    /// </summary>
    public int GetCostNum(GameDifficulty diff)
    {
        int cost = 0;
        switch (diff)
        {
            case GameDifficulty.Base:
                cost = 5;
                break;
            case GameDifficulty.Hard:
                cost = 10;
                break;
        }

        return cost;
    }

    /// <summary>
    /// Sums stars only from levels marked as passed; stars stored on unpassed entries are ignored.
    /// </summary>
    public int GetStarNum(GameDifficulty diff)
    {
        int star = 0;
        var diffPassCollect = _totalPassData[diff];
        foreach (var item in diffPassCollect)
        {
            if (item.Value.IsPass)
            {
                star += item.Value.Star;
            }
        }
        return star;
    }

    /// <summary>
    /// Compares the count of passed entries with the level count, so Hard is complete once 20
    /// entries are passed.
    /// </summary>
    public bool IsPassMode(GameDifficulty diff)
    {
        int passLevel = GetPassLevel(diff);
        int totalLevel = GetLevelNum(diff);

        return passLevel == totalLevel;
    }

    public bool IsOpenMode(GameDifficulty diff, bool isShowTips = false)
    {
        bool isOpen = false;
        if (diff == GameDifficulty.Base)
        {
            isOpen = true;
        }
        else
        {
            // Hard opens through Base stars: 40 Base levels times 2 means 80 stars are needed.
            int unlockCost = GetLevelNum(GameDifficulty.Base) * 2;
            isOpen = GetStarNum(GameDifficulty.Base) >= unlockCost;
            // The tip is sent only when the caller asks for it and the mode is still locked.
            if (!isOpen && isShowTips)
            {
                string content = $"需要{StringUtil.GetDifficultTitle(GameDifficulty.Base)}获得 <color=#FAAF16>{unlockCost}星</color> 解锁";
                Singleton<EventManager>.Instance.Send(EventID.ShowTip, content);
            }
        }

        return isOpen;
    }

    public int GetPassNum(GameDifficulty diff)
    {
        int passNum = 0;
        var diffPassCollect = _totalPassData[diff];
        // Only level numbers 1 through the level count are checked, so passed entries stored under
        // other numbers are not counted here, unlike in GetPassLevel.
        for (int i = 1; i <= GetLevelNum(diff); i++)
        {
            diffPassCollect.TryGetValue(i, out var data);
            if (data != null && data.IsPass)
            {
                passNum++;
            }
        }

        return passNum;
    }

    public int GetLevelNum(GameDifficulty diff)
    {
        int num = 0;
        switch (diff)
        {
            case GameDifficulty.Base:
                num = 40;
                break;
            case GameDifficulty.Hard:
                num = 20;
                break;
        }

        return num;
    }

    public bool IsEndLevel(int level, GameDifficulty diff)
    {
        return level == GetLevelNum(diff);
    }

    /// <summary>
    /// Counts every passed entry in the table, whatever its level number.
    /// </summary>
    public int GetPassLevel(GameDifficulty diff)
    {
        int maxPassLevel = 0;
        var diffPassCollect = _totalPassData[diff];
        foreach (var item in diffPassCollect)
        {
            if (item.Value.IsPass)
            {
                maxPassLevel++;
            }
        }

        return maxPassLevel;
    }

    /// <summary>
    /// Returns 40 for every difficulty, so with Hard having 20 levels, every level of either mode
    /// counts as unlocked.
    /// </summary>
    public int GetUnlockMaxLevel(GameDifficulty diff)
    {
        // 解锁所有关卡
        return 40;
    }

    private void SaveGameLevel()
    {
        PlayerPrefs.SetString(TOTAL_GAME_PASS_DATA_SAVE_KEY, JsonConvert.SerializeObject(_totalPassData));
    }

    public void SetLocalGameSetting()
    {
        // When nothing usable is stored, audioSetting is null and the audio manager keeps its
        // current state.
        var audioSetting = JsonConvert.DeserializeObject<Dictionary<AudioType, AudioSetting>>(PlayerPrefs.GetString(AUDIO_SETTING_SAVE_KEY));

        if (audioSetting != null)
        {        // 读取存放本地的音乐设置
            foreach (var item in audioSetting)
            {
                MonoSingleton<AudioManager>.Instance.SetMuteStatus(item.Value.IsMute, item.Key);
                MonoSingleton<AudioManager>.Instance.SetVolume(item.Value.Volume, item.Key);
            }
        }

        // Missing keys fall back to High; the stored ints are cast straight back to the enums that
        // SaveGameSetting wrote.
        GameQuality quality = (GameQuality)PlayerPrefs.GetInt(QUALITY_SETTING_SAVE_KEY, (int)GameQuality.High);
        MonoSingleton<DataSaveManager>.Instance.SetGameQuality(quality);

        GameFps fps = (GameFps)PlayerPrefs.GetInt(FPS_SETTING_SAVE_KEY, (int)GameFps.High);
        MonoSingleton<DataSaveManager>.Instance.SetGameFps(fps);
    }

    public GameQuality GameQuality { get; private set; } = GameQuality.High;

    /// <summary>
    /// The property is set before the event goes out, so listeners read the new value; a value
    /// other than Low, Mid or High leaves the graphics tier unchanged.
    /// </summary>
    public void SetGameQuality(GameQuality quality)
    {
        GameQuality = quality;
        switch (quality)
        {
            case GameQuality.Low:
                Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Low;
                break;
            case GameQuality.Mid:
                Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Medium;
                break;
            case GameQuality.High:
                Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.High;
                break;
        }

        Singleton<EventManager>.Instance.Send(EventID.ChangeQualitySetting);
    }

    public GameFps GameFps { get; private set; } = GameFps.High;

    /// <summary>
    /// Low, Mid and High map to 30, 45 and 60 frames per second; both setters send the same
    /// ChangeQualitySetting event.
    /// </summary>
    public void SetGameFps(GameFps fps)
    {
        GameFps = fps;
        switch (fps)
        {
            case GameFps.Low:
                Application.targetFrameRate = 30;
                break;
            case GameFps.Mid:
                Application.targetFrameRate = 45;
                break;
            case GameFps.High:
                Application.targetFrameRate = 60;
                break;
        }

        Singleton<EventManager>.Instance.Send(EventID.ChangeQualitySetting);
    }

    /// <summary>
    /// Saves whatever the properties hold now, so it should run after the setters.
    /// </summary>
    public void SaveGameSetting()
    {
        var audioSetting = MonoSingleton<AudioManager>.Instance.GetAudioSetting();
        PlayerPrefs.SetString(AUDIO_SETTING_SAVE_KEY, JsonConvert.SerializeObject(audioSetting));

        PlayerPrefs.SetInt(QUALITY_SETTING_SAVE_KEY, (int)GameQuality);
        PlayerPrefs.SetInt(FPS_SETTING_SAVE_KEY, (int)GameFps);
    }
    #endregion

    public bool IsLevelUnlock(int level, GameDifficulty diff)
    {
        // GameConfig.IsOpenAllLevel overrides the limit and unlocks every level.
        bool canUnlock = level <= GetUnlockMaxLevel(diff);
        if (GameConfig.IsOpenAllLevel)
        {
            canUnlock = true;
        }

        return canUnlock;
    }

    #region 保存关卡数据

    /// <summary>
    /// Returns null for a level that was never saved, so callers must handle that case.
    /// </summary>
    public PlayLevelData GetLevelData(int level, GameDifficulty diff)
    {
        if (_totalPassData[diff].ContainsKey(level))
        {
            return _totalPassData[diff][level];
        }

        return null;
    }

    /// <summary>
    /// 保存关卡状态
    /// </summary>
    /// <param name="level">关卡编号</param>
    /// <param name="diff">难度</param>
    /// <param name="state">游戏胜利状态</param>
    public void SaveLevelData(int level, GameDifficulty diff, GameState state)
    {
        PlayLevelData data;
        var diffPassCollect = _totalPassData[diff];
        // The first save of a level creates its entry, so every call leaves an entry behind, even
        // for a loss.
        if (diffPassCollect.ContainsKey(level))
        {
            data = diffPassCollect[level];
        }
        else
        {
            data = new PlayLevelData();
            diffPassCollect.Add(level, data);
        }

        // A win marks the level as passed; a later loss never clears that flag.
        if (state == GameState.Win)
        {
            if (!data.IsPass)
            {
                data.IsPass = true;
            }
            // The star count comes from the current run on GameManager, and only a higher value
            // replaces the stored best.
            int score = Singleton<GameManager>.Instance.CurStarNum;
            // 保留最高 star 数目
            if (score > data.Star)
            {
                data.Star = score;
            }
        }

        // Every attempt is counted whatever its state; Win, Lose and Reset also raise their own
        // counters.
        data.ChallengeNum++;

        switch (state)
        {
            case GameState.Win:
                data.WinNum++;
                break;
            case GameState.Lose:
                data.LoseNum++;
                break;
            case GameState.Reset:
                data.ResetNum++;
                break;
        }

        // The whole table is serialized and written to PlayerPrefs on every call.
        SaveGameLevel();
    }

    #endregion
}
