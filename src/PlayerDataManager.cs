/*
 * Keeps the player's saved progress and settings in PlayerPrefs: per-difficulty level records,
 * scene unlocks, the selected scene, audio, quality, frame rate and the shock flag. Init loads
 * them in a fixed order, and the selected scene is read before the unlock data because the unlock
 * merge unlocks the current scene. Level records live in a dictionary from difficulty to level
 * number to PlayLevelData. Star totals, pass counts and the highest unlocked level are read from
 * it, and SaveLevelData updates one record and writes the whole dictionary back as JSON. Settings
 * take effect as they load but are written only by SaveGameSetting.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[MonoSingletonPath("[GameManager]/PlayerDataManager")]
public class PlayerDataManager : Singleton<PlayerDataManager>
{
    private const string TOTAL_GAME_PASS_DATA_SAVE_KEY = "TOTAL_GAME_PASS_DATA_SAVE_KEY";

    private const string AUDIO_SETTING_SAVE_KEY = "AUDIO_SETTING_SAVE_KEY";

    private const string QUALITY_SETTING_SAVE_KEY = "QUALITY_SETTING_SAVE_KEY";

    private const string FPS_SETTING_SAVE_KEY = "FPS_SETTING_SAVE_KEY";

    private const string SCENE_SELECT_SAVE_KEY = "SCENE_SELECT_SAVE_KEY";
    
    private const string SCENE_UNLOCK_SAVE_KEY = "SCENE_UNLOCK_SAVE_KEY";

    private const string SETTING_SHOCK_SAVE_KEY = "SETTING_SHOCK_SAVE_KEY";

    /// <summary>
    /// Indexed directly by difficulty throughout, so any lookup for a difficulty with no entry
    /// throws. A fresh save holds only Base and Hard.
    /// </summary>
    private Dictionary<GameDifficulty, Dictionary<int, PlayLevelData>> _totalPassData;

    public Dictionary<GameSceneType, bool> SceneUnlockData;
    
    public GameSceneType CurGameSceneType { get; private set; } // 当前场景类型

    /// <summary>
    /// Holds 0 or 1, and defaults to 1 when nothing is saved.
    /// </summary>
    public int SettingShock; 

    public GameQuality GameQuality { get; private set; } = GameQuality.High;

    public GameFps GameFps { get; private set; } = GameFps.High;

    public override void Init()
    {
        base.Init();
        LoadSelectSceneData();
        LoadGameSetting();
        LoadGameLevelData();
        LoadUnlockSceneData();
    }

    /// <summary>
    /// Toggles between 0 and 1 in memory only; SaveGameSetting is what persists the value.
    /// </summary>
    public void ChangeSettingShock()
    {
        SettingShock = SettingShock == 0 ? 1 : 0;
    }

    // 解锁场景
    public void UnlockScene(GameSceneType sceneType)
    {
        SceneUnlockData[sceneType] = true;
        SaveUnlockSceneData();
    }

    // 保存解锁数据
    public void SaveUnlockSceneData()
    {
        PlayerPrefs.SetString(SCENE_UNLOCK_SAVE_KEY, JsonConvert.SerializeObject(SceneUnlockData));
    }

    /// <summary>
    /// Merges the saved unlocks with every GameSceneType value. Stored entries are kept as they
    /// are. Each missing scene is added as unlocked if it is General or the currently selected
    /// scene, and as locked otherwise. The merged result is saved straight back, so new scene types
    /// are recorded on the first load after they appear.
    /// </summary>
    public void LoadUnlockSceneData()
    {
        var json = PlayerPrefs.GetString(SCENE_UNLOCK_SAVE_KEY);
        if (string.IsNullOrEmpty(json))
        {
            SceneUnlockData = new Dictionary<GameSceneType, bool>();
        }
        else
        {
            SceneUnlockData = JsonConvert.DeserializeObject<Dictionary<GameSceneType, bool>>(json);
        }

        // 读取场景配置数据，对dataSave 和 场景进行一个合并
        var types = System.Enum.GetValues(typeof(GameSceneType));
        foreach (GameSceneType value in types)
        {
            if (!SceneUnlockData.ContainsKey(value))
            {
                if (value == GameSceneType.General || value == CurGameSceneType)
                {
                    SceneUnlockData.Add(value, true);
                }
                else
                {
                    SceneUnlockData.Add(value, false);
                }
            }
        }
        
        SaveUnlockSceneData();
    }

    public void LoadSelectSceneData()
    {
        // Falls back to General when no selection has been stored.
        CurGameSceneType = (GameSceneType) PlayerPrefs.GetInt(SCENE_SELECT_SAVE_KEY, (int) GameSceneType.General);
    }

    public void SetGameSceneType(GameSceneType sceneType)
    {
        CurGameSceneType = sceneType;
        PlayerPrefs.SetInt(SCENE_SELECT_SAVE_KEY, (int) CurGameSceneType);
    }

    public SceneData GetCurGameSceneData()
    {
        return Singleton<Config_GameScene>.Instance.GetGameSceneData(CurGameSceneType);
    }
    
    public string GetGameSceneName()
    {
        return Singleton<Config_GameScene>.Instance.GetGameSceneData(CurGameSceneType).SceneName;
    }

    /// <summary>
    /// Sums the best star count of every passed level; throws if the difficulty has no entry in the
    /// pass data.
    /// </summary>
    public int GetStarNum(GameDifficulty diff)
    {
        int curStarNum = 0;
        var diffData = _totalPassData[diff];
        foreach (var kv in diffData)
        {
            if (kv.Value.IsPass)
            {
                curStarNum += kv.Value.Star;
            }
        }

        return curStarNum;
    }

    // 获取通关的难度信息
    public bool IsPassMode(GameDifficulty diff)
    {
        // True when the passed count equals the number of configured levels for the difficulty,
        // for example 20 of 20.
        return GetPassNum(diff) == Singleton<Config_GameLevel>.Instance.GetLevelNum(diff);
    }

    // 获取难度是否开启
    public bool IsOpenMode(GameDifficulty diff, bool isShowTips = false)
    {
        bool isOpen = false;
        if (diff == GameDifficulty.Base)
        {
            isOpen = true;
        }
        else
        {
            // Every difficulty other than Base opens once the Base stars reach twice the number of
            // Base levels. With 30 Base levels that is 60 stars, an average of two per level.
            int needStarNum = Singleton<Config_GameLevel>.Instance.GetLevelNum(GameDifficulty.Base) * 2;
            isOpen = GetStarNum(GameDifficulty.Base) >= needStarNum;
            // The tip is raised only on request and only while the difficulty is still locked,
            // through the ShowTip event.
            if (!isOpen && isShowTips)
            {
                var msg = "需要" + StringUtil.GetDifficultTitle(GameDifficulty.Base) + "获得 <color=#FAAF16>" +
                          needStarNum + "星</color> 解锁";
                Singleton<EventManager>.Instance.Send(EventID.ShowTip, msg);
            }
        }
        
        return isOpen;
    }

    public int GetPassNum(GameDifficulty diff)
    {
        int curPassNum = 0;
        var diffData = _totalPassData[diff];
        foreach (var kv in diffData)
        {
            if (kv.Value.IsPass)
            {
                curPassNum++;
            }
        }

        return curPassNum;
    }

    /// 获得当前解锁的最大关卡
    public int GetUnlockMaxLevel(GameDifficulty diff)
    {
        // Walks the levels from 1 upward and stops at the first one without a passed record, so
        // only an unbroken run of passes from level 1 counts. Example: levels 1 and 2 passed, 3
        // missing and 4 passed gives 3. If every configured level is passed it returns the last
        // level, and with no configured levels it returns 1.
        int curUnlockMaxLevel = 1;
        var diffData = _totalPassData[diff];
        for (int level = 1; level <= Singleton<Config_GameLevel>.Instance.GetLevelNum(diff); level++)
        {
            curUnlockMaxLevel = level;
            diffData.TryGetValue(level, out var levelData);
            if (levelData == null || !levelData.IsPass)
            {
                break;
            }
        }

        return curUnlockMaxLevel;
    }

    private void SaveGameLevelData()
    {
        PlayerPrefs.SetString(TOTAL_GAME_PASS_DATA_SAVE_KEY, JsonConvert.SerializeObject(_totalPassData));
    }

    /// 读取游戏的数据
    public void LoadGameLevelData()
    {
        string json = PlayerPrefs.GetString(TOTAL_GAME_PASS_DATA_SAVE_KEY);
        // With nothing saved, empty record sets for Base and Hard are created and stored at once.
        // Otherwise the saved structure is used as it is, with whatever difficulties it holds.
        if (string.IsNullOrEmpty(json))
        {
            _totalPassData = new Dictionary<GameDifficulty, Dictionary<int, PlayLevelData>>();
            _totalPassData.Add(GameDifficulty.Base, new Dictionary<int, PlayLevelData>());
            _totalPassData.Add(GameDifficulty.Hard, new Dictionary<int, PlayLevelData>());
            SaveGameLevelData();
        }
        else
        {
            _totalPassData = JsonConvert.DeserializeObject<Dictionary<GameDifficulty, Dictionary<int, PlayLevelData>>>(json);
        }
    }

    public void LoadGameSetting()
    {
        string json = PlayerPrefs.GetString(AUDIO_SETTING_SAVE_KEY);
        // When the saved audio JSON yields null, no audio state changes. Otherwise each type's
        // mute flag and volume are pushed to the AudioManager.
        var audioSetting = JsonConvert.DeserializeObject<Dictionary<AudioType, AudioSetting>>(json);
        if (audioSetting != null)
        {
            foreach (var kv in audioSetting)
            {
                MonoSingleton<AudioManager>.Instance.SetMuteStatus(kv.Value.IsMute, kv.Key);
                MonoSingleton<AudioManager>.Instance.SetVolume(kv.Value.Volume, kv.Key, false);
            }
        }

        GameQuality quality = (GameQuality) PlayerPrefs.GetInt(QUALITY_SETTING_SAVE_KEY, (int) GameQuality.High);
        // Going through the setters applies the graphics tier and the frame rate right away and
        // raises ChangeQualitySetting once for each.
        Singleton<PlayerDataManager>.Instance.SetGameQuality(quality);
        
        GameFps fps = (GameFps) PlayerPrefs.GetInt(FPS_SETTING_SAVE_KEY, (int) GameFps.High);
        Singleton<PlayerDataManager>.Instance.SetGameFps(fps);
        
        SettingShock = PlayerPrefs.GetInt(SETTING_SHOCK_SAVE_KEY, 1);
    }

    public void SetGameQuality(GameQuality quality)
    {
        GameQuality = quality;
        // Low, Mid and High map to graphics tiers 1, 2 and 3. Any other value keeps the current
        // tier but is still stored and announced.
        if (quality == GameQuality.Low)
        {
            Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
        }
        else if (quality == GameQuality.Mid)
        {
            Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier2;
        }
        else if (quality == GameQuality.High)
        {
            Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier3;
        }

        Singleton<EventManager>.Instance.Send(EventID.ChangeQualitySetting);
    }
    
    public void SetGameFps(GameFps fps)
    {
        GameFps = fps;
        // Low, Mid and High set the target frame rate to 30, 45 and 60.
        if (fps == GameFps.Low)
        {
            Application.targetFrameRate = 30;
        }
        else if (fps == GameFps.Mid)
        {
            Application.targetFrameRate = 45;
        }
        else if (fps == GameFps.High)
        {
            Application.targetFrameRate = 60;
        }

        Singleton<EventManager>.Instance.Send(EventID.ChangeQualitySetting);
    }

    public void SaveGameSetting()
    {
        var audioSetting = MonoSingleton<AudioManager>.Instance.GetAudioSetting();
        PlayerPrefs.SetString(AUDIO_SETTING_SAVE_KEY, JsonConvert.SerializeObject(audioSetting));
        PlayerPrefs.SetInt(QUALITY_SETTING_SAVE_KEY, (int) GameQuality);
        PlayerPrefs.SetInt(FPS_SETTING_SAVE_KEY, (int) GameFps);
        PlayerPrefs.SetInt(SETTING_SHOCK_SAVE_KEY, SettingShock);
    }

    /// 判断当前关卡是否已经解锁
    public bool IsLevelUnlock(int level, GameDifficulty diff)
    {
        // A level counts as unlocked when it is at or below the highest unlocked level.
        // GameConfig.IsOpenAllLevel overrides this and unlocks every level.
        bool isLevelUnlock = level <= GetUnlockMaxLevel(diff);
        if (GameConfig.IsOpenAllLevel)
        {
            isLevelUnlock = true;
        }

        return isLevelUnlock;
    }


    /// 获得对应关卡的数据
    public PlayLevelData GetLevelData(int level, GameDifficulty diff)
    {
        // Returns null for a level that has no record yet.
        var diffData = _totalPassData[diff];
        if (diffData.ContainsKey(level))
        {
            return diffData[level];
        }

        return null;
    }

    /// 更新当前关卡的数据
    public void SaveLevelData(int level, GameDifficulty diff, ResultState state)
    {
        // The record is created on the first result so that each result is counted. A win marks
        // the level passed and raises the stored stars to the current GameManager star count if
        // that is higher, so this method only ever keeps the best. Every call adds one challenge;
        // Win, Lose and Reset also bump their own counter, and any other state counts only as a
        // challenge. Example: a record with 2 stars plus a 1-star win stays at 2 stars, with
        // ChallengeNum and WinNum each up by one.
        PlayLevelData levelData = null;
        var diffData = _totalPassData[diff];
        if (diffData.ContainsKey(level))
        {
            levelData = diffData[level];
        }
        else
        {
            levelData = new PlayLevelData();
            diffData.Add(level, levelData);
        }

        if (state == ResultState.Win)
        {
            if (!levelData.IsPass)
            {
                levelData.IsPass = true;
            }

            int starNum = Singleton<GameManager>.Instance.CurStarNum;
            if (starNum > levelData.Star)
            {
                levelData.Star = starNum;
            }
        }

        levelData.ChallengeNum++;
        switch (state)
        {
            // 如果胜利了，添加胜利的次数
            case ResultState.Win:
                levelData.WinNum++;
                break;
            // 如果失败了，添加失败的次数
            case ResultState.Lose:
                levelData.LoseNum++;
                break;
            case ResultState.Reset:
                levelData.ResetNum++;
                break;
        }

        SaveGameLevelData();
    }
}
