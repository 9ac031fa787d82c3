/*
 * Checks the lobby, stamina and settings screens, reading values from the rendered screen text and
 * from the stamina and player-data singletons. Several tests restart the game on the same save
 * folder to show which values survive a new start. Backdate edits the saved stamina timestamp so
 * regeneration can be tested without real waiting.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static TestGame;

public class LobbyTests
{
    [Fact]
    public void LoginPastFiveLevelsOpensLobbyWithTotalsAndDescriptions()
    {
        var host = StartInLobby();

        var screen = host.Show();
        Assert.Contains("scene: MainScene", screen);
        Assert.DoesNotContain("UI_Login", screen);
        // Six passed Base levels at three stars each give 18 of the 33 stars.
        Assert.Contains("Text_PassNum: 6/11", screen);
        Assert.Contains("Text_StarNum: 18/33", screen);
        Assert.Contains("Text_PowerNum: 100/100", screen);
        Assert.Equal(100, Power.PowerNum);
        host.Click("Btn_PassNumDesc");
        Assert.Contains("Text_Desc: 通关数，当前通过 : 6 关", host.Show());
        host.Click("Btn_PowerNumDesc");
        Assert.Contains("Text_Desc: 体力值，当前体力 : 100", host.Show());
    }

    [Fact]
    public void LoginShortOfStaminaOffersAdAndOpensLobby()
    {
        var host = Start();
        // Leaving 3 stamina is too little for a level, so the start click shows the ad offer in
        // the lobby instead of a level and charges nothing.
        Power.SubPower(97);

        host.Click("Btn_Start", 2);

        var screen = host.Show();
        Assert.Contains("[Common] UI_Lobby", screen);
        Assert.Contains("Text_Desc: 体力不足，观看视频后，奖励 50 体力", screen);
        Assert.Equal(3, Power.PowerNum);
    }

    [Fact]
    public void AdFromLobbyAddsFiftyStaminaAndTipsWhenNoAdIsReady()
    {
        var host = StartInLobby();

        host.Click("Btn_AddPower");
        Assert.Contains("Text_Desc: 观看视频后，奖励 50 体力", host.Show());
        host.Click("Btn_Sure");
        // The ad reward is added on top of the cap: 100 + 50 = 150.
        Assert.Equal(150, Power.PowerNum);
        Assert.Contains("Text_TipShow: 恭喜你，获得50体力!", host.Show());

        // Reporting no ad fill makes the same offer fail with a tip and no stamina.
        Advertisement.hasFill = false;
        host.Click("Btn_AddPower");
        host.Click("Btn_Sure");
        Assert.Equal(150, Power.PowerNum);
        Assert.Contains("Text_TipShow: 信号不好，无法播放", host.Show());
    }

    [Fact]
    public void SettingsSureSavesThemAndCancelPutsTheSavedOnesBack()
    {
        var folder = NewSaveFolder();
        var host = Start(folder);
        PassBaseLevels(6);
        host.Click("Btn_Start", 2);
        int qualityEvents = 0;
        // Counts quality-change events; the four changes below raise two of them.
        EM.Register(EventID.ChangeQualitySetting, param => qualityEvents++);

        host.Click("Btn_Setting");
        host.Click("Btn_Low");
        host.Click("Btn_30Fps");
        host.Click("Btn_Shock");
        host.Slider("Slider_Bgm", 0.4f);
        Assert.Equal(2, qualityEvents);
        Assert.Contains("music: Lobby (volume 0.4)", host.Show());
        host.Click("Btn_Sure");

        host.Click("Btn_Setting");
        host.Click("Btn_High");
        host.Click("Btn_Shock");
        host.Slider("Slider_Bgm", 0.9f);
        // Cancel puts back the values saved by the first Sure, not the defaults, including the
        // music volume that was already applied while the slider moved.
        host.Click("Btn_Cancel");
        Assert.Equal(GameQuality.Low, Data.GameQuality);
        Assert.Equal(0, Data.SettingShock);
        Assert.Contains("music: Lobby (volume 0.4)", host.Show());

        // A new start on the same folder reads the saved settings and applies the frame rate to
        // the engine as 30.
        host = Start(folder);
        Assert.Equal(GameQuality.Low, Data.GameQuality);
        Assert.Equal(GameFps.Low, Data.GameFps);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, Data.SettingShock);
        Assert.Contains("music: Lobby (volume 0.4)", host.Show());
    }

    [Fact]
    public void ThemeUnlockedByAdIsSavedAndUsedByTheNextGame()
    {
        var folder = NewSaveFolder();
        var host = Start(folder);
        // With 3 stamina the start click stays in the lobby, and Cancel dismisses the ad offer
        // there.
        Power.SubPower(97);
        host.Click("Btn_Start", 2);
        host.Click("Btn_Cancel");

        host.Click("Btn_SceneShop");
        Assert.Contains("Volcano\n  [Btn_Unlock#1]\n  Forest\n  [Btn_Unlock#2]", host.Show());
        // Each theme unlock here goes through the confirm dialog; unlocking Forest marks it
        // selected and lists Snow after it.
        host.Click("Btn_Unlock#2");
        host.Click("Btn_Sure");
        Assert.Contains("Volcano\n  [Btn_Unlock#1]\n  Forest\n  BeSelected\n  Snow", host.Show());
        host.Click("Btn_Unlock#1");
        host.Click("Btn_Sure");
        host.Click("Btn_Select");
        Assert.Equal(GameSceneType.Forest, Data.CurGameSceneType);
        host.Click("Btn_CloseLevelPanel");
        // The ad reward lifts stamina from 3 so the next start can afford a level.
        host.Click("Btn_AddPower");
        host.Click("Btn_Sure");

        // The restart reads back the unlock and the selected theme, and the level is built in the
        // Forest scene with its music and floor material.
        host = Start(folder);
        Assert.True(Data.SceneUnlockData[GameSceneType.Volcano]);
        host.Click("Btn_Start", 2);
        var screen = host.Show();
        Assert.Contains("scene: ForestScene", screen);
        Assert.Contains("music: ForestBgm", screen);
        var floor = GameObject.Find("[GameCore]/GameCoreLogic/GameCore(Clone)/FloorContainer/WalkContainer/walkFloor_0_0");
        Assert.Equal("ForestFloorDark", floor.GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void StaminaRegeneratesOnePointAMinuteUpToTheCap()
    {
        var host = StartInLobby();
        Power.SubPower(2);

        // 100 − 2 = 98; after 1.5 s the countdown to the next point reads 00:59.
        host.Wait(1.5f);
        Assert.Contains("Text_ResumeStateShow: 00:59", host.Show());
        host.Wait(60);
        Assert.Equal(99, Power.PowerNum);
        host.Wait(60);
        Assert.Equal(100, Power.PowerNum);
        // At the cap regeneration stops and the countdown text is removed.
        host.Wait(120);
        Assert.Equal(100, Power.PowerNum);
        Assert.DoesNotContain("Text_ResumeState", host.Show());
    }

    /// <summary>Moves the stamina save back in time, as if the game had been away that long.</summary>
    private static void Backdate(long seconds)
    {
        var data = JObject.Parse(PlayerPrefs.GetString("POWER_DATA_SAVE_KEY"));
        // Subtracting from the stored timestamp makes the save look that many seconds older.
        data["SaveTimeStamp"] = data.Value<long>("SaveTimeStamp") - seconds;
        PlayerPrefs.SetString("POWER_DATA_SAVE_KEY", data.ToString());
    }

    [Fact]
    public void TimeAwayIsCreditedOnResumeAndOnTheNextStartButNotPastTheCap()
    {
        var folder = NewSaveFolder();
        var host = Start(folder);
        Power.SubPower(50);

        host.Pause();
        Backdate(150);
        host.Resume();
        // 150 s away credits two whole minutes: 50 + 2 = 52, and the leftover 30 s earns nothing
        // yet.
        Assert.Equal(52, Power.PowerNum);

        // 6000 s is 100 minutes, which would give 52 + 100 = 152, but the next start stops at 100.
        Backdate(6000);
        Start(folder);
        Assert.Equal(100, Power.PowerNum);
    }
}
