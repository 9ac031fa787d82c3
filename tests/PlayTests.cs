/*
 * Plays Base levels through the host: starting, winning, losing, next level, replay, undo and the
 * shaken camera view. Assertions read the rendered screen, the board cells through Cell(row, col),
 * and the stamina and level-data singletons. A few tests restart on the same folder to check what
 * was saved, and the stamina figures trace each charge from the starting 100.
 */
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Playing a level from the start: moves, win or loss, result, undo and replay.</summary>
public class PlayTests
{
    [Fact]
    public void LoginStartsTheNextBaseLevelWithItsMusicAndHud()
    {
        var host = StartLevel3();

        var screen = host.Show();
        // The level start charged 5 stamina: 100 − 5 = 95.
        Assert.Equal(95, Power.PowerNum);
        Assert.Contains("scene: GeneralScene", screen);
        Assert.Contains("music: GeneralBgm", screen);
        Assert.Contains("Text_LevelTitle: 基础关卡 第3关", screen);
        // Level 3 allows three moves, and with none made the star display still holds all three.
        Assert.Contains("Text_MoveNum: 0/3", screen);
        Assert.Contains("  Star_3\n", screen);
        Assert.Contains("Grass x=120, Player x=240", screen);
        Assert.Equal(NodeType.Wolf, Cell(3, 4).Type);
        Assert.Equal(GameState.Gameing, Game.CurGameState);
    }

    [Fact]
    public void WinningTheBoxShowsTheResultAddsTheFirstPerfectBonusAndSavesTheLevel()
    {
        var folder = NewSaveFolder();
        var host = Start(folder);
        host.Click("Btn_Start", 2);

        // Level 1 is won by one move right from (3,2), and the 2 s wait lets the result panel
        // open.
        host.DragCell(3, 2, GameDir.Right, 2);
        var screen = host.Show();
        Assert.Contains("[Common] UI_ResultPanel\n  WinTitle", screen);
        Assert.Contains("Text_Step: 1/1", screen);
        Assert.Contains("Text_Power: +10", screen);
        Assert.Contains("[Btn_NextLevel]", screen);
        Assert.Contains("GetBox", screen);
        Assert.Contains("Win (1)", screen);
        Assert.Contains("vibrations: 1", screen);
        // 100 − 5 for the level + 10 for the first perfect win = 105.
        Assert.Equal(105, Power.PowerNum);

        Start(folder);
        var saved = Data.GetLevelData(1, GameDifficulty.Base);
        Assert.True(saved.IsPass);
        // A win in 1 of 1 moves gives 3 stars, with one challenge, one win and no loss.
        Assert.Equal((3, 1, 1, 0), (saved.Star, saved.ChallengeNum, saved.WinNum, saved.LoseNum));
        Assert.Equal(105, Power.PowerNum);
    }

    [Fact]
    public void TheHeroKilledByTheWolfLosesAfterTheSlowMotion()
    {
        var host = StartLevel3();

        // Moving right from (4,1) walks the hero into the wolf's reach, and the result waits for
        // the slow motion to end.
        host.DragCell(4, 1, GameDir.Right);
        var screen = host.Show();
        Assert.Contains("KillPlayer", screen);
        Assert.Contains("vibrations: 1", screen);
        Assert.DoesNotContain("UI_ResultPanel", screen);
        host.Wait(2.5f);
        screen = host.Show();
        Assert.Contains("[Common] UI_ResultPanel\n  LostTitle", screen);
        Assert.Contains("Lost (1)", screen);
        Assert.DoesNotContain("Btn_NextLevel", screen);
        Assert.Equal(1, Data.GetLevelData(3, GameDifficulty.Base).LoseNum);
        // The time scale is back to normal after the slow motion.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextLevelCostsItsStaminaAndBuildsTheFollowingLevel()
    {
        var host = Start();
        host.Click("Btn_Start", 2);
        host.DragCell(3, 2, GameDir.Right, 2);

        host.Click("Btn_NextLevel", 1);
        // 105 − 5 for level 2 = 100.
        Assert.Equal(100, Power.PowerNum);
        Assert.Equal(2, Game.CurLevel);
        Assert.Equal(NodeType.Rabbit, Cell(3, 4).Type);
        Assert.DoesNotContain("UI_ResultPanel", host.Show());
    }

    [Fact]
    public void NextLevelAfterTheLastLevelGoesBackToTheLobby()
    {
        var host = Start();
        host.Click("Btn_Start", 2);
        PassBaseLevels(8);
        host.Click("Btn_Menu");
        host.Click("Btn_SelectLevel");
        // Entry #8 is level 9, the last Base level.
        host.Click("Btn_Level_1(Clone)#8", 1.5f);
        Assert.Equal(9, Game.CurLevel);
        // These three drags win level 9.
        host.DragCell(3, 4, GameDir.Right);
        host.DragCell(3, 6, GameDir.Down);
        host.DragCell(2, 1, GameDir.Right, 2);
        int power = Power.PowerNum;

        host.Click("Btn_NextLevel", 2);
        var screen = host.Show();
        Assert.Contains("scene: MainScene", screen);
        Assert.Contains("[Common] UI_Lobby", screen);
        Assert.Contains("music: Lobby", screen);
        // With no level after it, Next Level charges nothing and returns to the lobby.
        Assert.Equal(power, Power.PowerNum);
    }

    [Fact]
    public void ReplayFromTheResultCostsTheLevelsStaminaAndRebuildsIt()
    {
        var host = StartLevel3();
        // The hero loses to the wolf, and 4 s is past the slow motion, so the result is open.
        host.DragCell(4, 1, GameDir.Right, 4);

        host.Click("Btn_Replay", 1);
        // 95 − 5 for the replay = 90.
        Assert.Equal(90, Power.PowerNum);
        Assert.Equal(NodeType.Player, Cell(4, 1).Type);
        Assert.Equal(0, Game.CurMoveNum);
        Assert.Equal(GameState.Gameing, Game.CurGameState);
        Assert.DoesNotContain("UI_ResultPanel", host.Show());
    }

    [Fact]
    public void TheResultsMenuOpensTheLevelListWhoseCloseReturnsToTheResult()
    {
        var host = Start();
        host.Click("Btn_Start", 2);
        host.DragCell(3, 2, GameDir.Right, 2);

        // On the result panel the menu button opens the level list in its place.
        host.Click("Btn_Menu");
        var screen = host.Show();
        Assert.Contains("[Common] UI_SelectLevel", screen);
        Assert.DoesNotContain("UI_ResultPanel", screen);
        host.Click("Btn_CloseLevelPanel");
        screen = host.Show();
        Assert.Contains("[Common] UI_ResultPanel\n  WinTitle", screen);
        Assert.DoesNotContain("UI_SelectLevel", screen);
    }

    [Fact]
    public void UndoRestoresTheBoardBeforeTheMoveForOneStaminaAndIsRefusedWithoutAMove()
    {
        var host = StartLevel3();
        host.DragCell(4, 1, GameDir.Up);
        Assert.Equal(NodeType.Player, Cell(1, 1).Type);

        // Undo costs 1 stamina (95 − 1 = 94) and restores the board as it was before the move.
        host.Click("Btn_WithdrawMove");
        Assert.Equal(94, Power.PowerNum);
        Assert.Equal(NodeType.Player, Cell(4, 1).Type);
        Assert.Null(Cell(1, 1));
        Assert.Contains("Text_MoveNum: 0/3", host.Show());

        // With no move left to undo, the click is refused with a tip and costs nothing.
        host.Click("Btn_WithdrawMove");
        Assert.Equal(94, Power.PowerNum);
        Assert.Contains("Text_TipShow: 没有移动，不需要撤回", host.Show());

        // Once level 3 is saved as won, undo is free.
        Data.SaveLevelData(3, GameDifficulty.Base, ResultState.Win);
        host.DragCell(4, 1, GameDir.Up);
        host.Click("Btn_WithdrawMove");
        Assert.Equal(94, Power.PowerNum);

        Power.SubPower(94);
        host.DragCell(4, 1, GameDir.Up);
        // With stamina at 0 and the level's stars lowered to 2, undo opens the shortage dialog and
        // leaves the move in place.
        Data.GetLevelData(3, GameDifficulty.Base).Star = 2;
        host.Click("Btn_WithdrawMove");
        Assert.Contains("Text_Desc: 体力不足，观看视频后，奖励 50 体力", host.Show());
        Assert.Equal(NodeType.Player, Cell(1, 1).Type);
    }

    [Fact]
    public void ReplayInTheHudCostsTheLevelsStaminaSavesAResetAndIsRefusedDuringTheResult()
    {
        var host = StartLevel3();
        // Replay with no move made is refused with a tip.
        host.Click("Btn_Replay");
        Assert.Contains("Text_TipShow: 没有移动，不需要重置", host.Show());

        host.DragCell(4, 1, GameDir.Up);
        host.Click("Btn_Replay", 1);
        Assert.Equal(90, Power.PowerNum);
        Assert.Equal(NodeType.Player, Cell(4, 1).Type);
        // A paid HUD replay also counts a reset in the level data.
        Assert.Equal(1, Data.GetLevelData(3, GameDifficulty.Base).ResetNum);

        // The losing move with a 0.3 s wait leaves the result pending, so replay is refused
        // without a charge.
        host.DragCell(4, 1, GameDir.Right, 0.3f);
        host.Click("Btn_Replay");
        Assert.Contains("Text_TipShow: 游戏结算中，无法重置", host.Show());
        Assert.Equal(90, Power.PowerNum);
    }

    [Fact]
    public void AShakeShowsTheCameraViewButtonsAndTheChangedViewTakesNoDrags()
    {
        var host = StartLevel3();
        Assert.DoesNotContain("Btn_OpenCameraView", host.Show());

        // The camera view buttons only appear after a shake.
        host.Shake();
        host.Click("Btn_OpenCameraView");
        Assert.Contains("[Btn_CloseCameraView]", host.Show());
        // In the changed view the drag is ignored; after the view is closed, the same drag moves
        // the hero up to (1,1).
        host.DragCell(4, 1, GameDir.Up);
        Assert.Equal(NodeType.Player, Cell(4, 1).Type);

        host.Click("Btn_CloseCameraView");
        host.DragCell(4, 1, GameDir.Up);
        Assert.Equal(NodeType.Player, Cell(1, 1).Type);
    }
}
