/*
 * Runs the in-level menus: the level list opened from a level in play, its scroll position, and
 * the game menu's settings, close and quit buttons. Each test checks the outcome on the rendered
 * screen text and on the game singletons.
 */
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The game menu and the level list, from a level being played.</summary>
public class MenuTests
{
    [Fact]
    public void TheLevelListShowsLocksNewAndStarsAndStartsAnUnlockedLevelInPlace()
    {
        var host = StartLevel3();
        host.Click("Btn_Menu");
        host.Click("Btn_SelectLevel");

        var screen = host.Show();
        Assert.DoesNotContain("UI_GameMenu", screen);
        Assert.Contains("Text_Title: 基础关卡\n  Text_CostPower: 每关消耗 5 体力", screen);
        // Entry #1 shows level 2, so entry #n shows level n + 1. With levels 1 and 2 passed, level
        // 2 has three stars, level 3 is new and level 4 is locked.
        Assert.Contains("[Btn_Level_1(Clone)#1]\n  LevelText: 2 at (540, 982.5)\n  Star_1\n  Star_2\n  Star_3\n", screen);
        Assert.Contains("[Btn_Level_1(Clone)#2]\n  LevelText: 3\n  IsNew\n  [Btn_Level_1(Clone)#3]\n  [", screen);
        host.Click("Btn_Level_1(Clone)#3");
        Assert.Contains("Text_TipShow: 关卡暂未解锁", host.Show());

        // Moving the hero first shows that the later restart really rebuilds the board.
        host.DragCell(4, 1, GameDir.Up);
        host.Click("Btn_Level_1(Clone)#2");
        Assert.Contains("[Top] UI_SwitchScene\n  Bg", host.Show());
        host.Wait(1);
        // Restarting level 3 in place costs 5 stamina (95 − 5 = 90), puts the hero back at (4,1)
        // and keeps the same scene.
        Assert.Equal(90, Power.PowerNum);
        Assert.Equal(NodeType.Player, Cell(4, 1).Type);
        Assert.Equal("GeneralScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Power.SubPower(90);
        host.Click("Btn_Menu");
        host.Click("Btn_SelectLevel");
        host.Click("Btn_Level_1(Clone)#2");
        // At 0 stamina the same entry opens the stamina shortage dialog instead.
        Assert.Contains("Text_Desc: 体力不足，观看视频后，奖励 50 体力", host.Show());
    }

    [Fact]
    public void TheLevelListScrollsTowardTheNewestRowButNotPastTheGridEnd()
    {
        var host = Start();
        PassBaseLevels(4);
        host.Click("Btn_Start", 2);
        host.Click("Btn_Menu");
        host.Click("Btn_SelectLevel");

        // Row 2 holds level 5, but three rows of 200 with 20 between and 20 above and below leave
        // only 20 to scroll in the 660 high view.
        Assert.Equal(20, Object.FindObjectsOfType<UI_SelectLevel>()[0].LevelLayout.anchoredPosition.y);
    }

    [Fact]
    public void TheGameMenuOpensSettingsClosesIsRefusedDuringTheResultAndQuitsToTheLobby()
    {
        var host = Start();
        host.Click("Btn_Start", 2);
        host.Click("Btn_Menu");
        host.Click("Btn_Setting");
        Assert.Contains("[Common] UI_Setting", host.Show());
        host.Click("Btn_Close");
        // The first close shuts settings, the second the game menu.
        host.Click("Btn_Close");
        Assert.DoesNotContain("UI_GameMenu", host.Show());

        host.Click("Btn_Menu");
        // This drag wins level 1. After 0.3 s the result is still pending, so quitting is refused
        // with an error and the level stays.
        host.DragCell(3, 2, GameDir.Right, 0.3f);
        host.Click("Btn_Quit");
        var screen = host.Show();
        Assert.Contains("UIError", screen);
        Assert.Contains("scene: GeneralScene", screen);

        host.Wait(2);
        // Once the result is shown, quit loads the lobby and destroys the board.
        host.Click("Btn_Quit", 2);
        screen = host.Show();
        Assert.Contains("scene: MainScene", screen);
        Assert.Contains("[Common] UI_Lobby", screen);
        Assert.DoesNotContain("UI_GamePanel", screen);
        Assert.DoesNotContain("UI_ResultPanel", screen);
        Assert.Contains("music: Lobby", screen);
        Assert.Null(GameObject.Find("[GameCore]/GameCoreLogic/GameCore(Clone)"));
        Assert.Equal(GameState.None, Game.CurGameState);
    }
}
