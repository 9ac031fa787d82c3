/*
 * Calls the player-data and stamina managers directly to check the rules the screens rely on:
 * difficulty and level unlocks, the saved theme unlock map, and stamina bounds. Only the hard-mode
 * check also reads the screen, for the tip its call raises.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The progress rules behind the screens: unlocks, theme unlock data and the stamina cap.</summary>
public class ProgressRuleTests
{
    [Fact]
    public void HardOpensOnceBaseStarsReachTwoPerBaseLevel()
    {
        var host = Start();
        // A lost level records no stars, so the Base total stays 0.
        Data.SaveLevelData(6, GameDifficulty.Base, ResultState.Lose);
        Assert.Equal(0, Data.GetStarNum(GameDifficulty.Base));
        PassBaseLevels(5);

        // Five passes give 15 stars, short of 18 = 2 × 9 levels; passing true as the second
        // argument makes the call show the unlock tip.
        Assert.False(Data.IsOpenMode(GameDifficulty.Hard, true));
        Assert.Contains("Text_TipShow: 需要基础关卡获得 18星 解锁", host.Show());
        PassBaseLevels(6);
        Assert.True(Data.IsOpenMode(GameDifficulty.Hard));
        Assert.True(Data.IsOpenMode(GameDifficulty.Base));
    }

    [Fact]
    public void LevelsUnlockInOrderUpToTheFirstOneNotPassed()
    {
        Start();
        Data.SaveLevelData(1, GameDifficulty.Base, ResultState.Win);
        Data.SaveLevelData(2, GameDifficulty.Base, ResultState.Lose);
        Data.SaveLevelData(3, GameDifficulty.Base, ResultState.Win);

        // Level 3's win does not count while level 2 is unpassed, so unlocking stops at 2.
        Assert.Equal(2, Data.GetUnlockMaxLevel(GameDifficulty.Base));
        Assert.True(Data.IsLevelUnlock(2, GameDifficulty.Base));
        Assert.False(Data.IsLevelUnlock(3, GameDifficulty.Base));
        Assert.Equal(1, Data.GetUnlockMaxLevel(GameDifficulty.Hard));
        Assert.False(Data.IsPassMode(GameDifficulty.Base));
        PassBaseLevels(9);
        Assert.Equal(9, Data.GetUnlockMaxLevel(GameDifficulty.Base));
        Assert.True(Data.IsPassMode(GameDifficulty.Base));
    }

    [Fact]
    public void ThemeUnlockDataKeepsSavedEntriesAndUnlocksGeneralAndTheSelectedTheme()
    {
        var folder = NewSaveFolder();
        Start(folder);
        // Written straight to the store, with Forest, General and Space absent.
        PlayerPrefs.SetString("SCENE_UNLOCK_SAVE_KEY", "{\"Volcano\":true,\"Snow\":false}");
        Data.SetGameSceneType(GameSceneType.Forest);

        Start(folder);
        var unlocked = Data.SceneUnlockData;
        Assert.True(unlocked[GameSceneType.Volcano]);
        Assert.True(unlocked[GameSceneType.Forest]);
        Assert.True(unlocked[GameSceneType.General]);
        Assert.False(unlocked[GameSceneType.Snow]);
        Assert.False(unlocked[GameSceneType.Space]);
        var saved = JsonConvert.DeserializeObject<Dictionary<GameSceneType, bool>>(PlayerPrefs.GetString("SCENE_UNLOCK_SAVE_KEY"));
        // The map is saved back with six entries, the missing ones filled in.
        Assert.Equal(6, saved.Count);
    }

    [Fact]
    public void StaminaNeverGoesBelowZeroAndRegenerationStopsAtTheCapWithoutCuttingRewards()
    {
        Start();
        Power.AddPower(60);
        Assert.Equal(160, Power.PowerNum);
        // An add with true as the second argument does not lift stamina past the cap, but it
        // leaves 160 as it is.
        Power.AddPower(5, true);
        Assert.Equal(160, Power.PowerNum);

        Power.SubPower(500);
        Assert.Equal(0, Power.PowerNum);
        // From 0, the same kind of add of 150 reaches only the cap of 100.
        Power.AddPower(150, true);
        Assert.Equal(100, Power.PowerNum);
    }
}
