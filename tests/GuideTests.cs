/*
 * Drives the tutorial and hint screens through the host's clicks, drags and waits, then reads the
 * rendered screen text. DragCell aims at cell centres x = 120 + 120·col and y = 1260 − 120·row, so
 * each GuideHole coordinate names a cell: (600, 900) is row 3 col 4, and (360, 900) is row 3 col
 * 2.
 */
using Xunit;
using static TestGame;

/// <summary>The tutorial of Base levels 1, 2 and 9, and the level hints.</summary>
public class GuideTests
{
    [Fact]
    public void TheLevel2TutorialGuidesEachExpectedMoveAndStopsAfterTheLast()
    {
        var host = Start();
        // One passed level makes the start button open level 2, whose tutorial first points at
        // cell (3,4).
        PassBaseLevels(1);
        host.Click("Btn_Start", 2);

        var screen = host.Show();
        Assert.Contains("[Guide] GuideMask\n  GuideMask\n  GuideHole at (600, 900)", screen);
        Assert.Contains("Text_GuideTips: 按住并拖动，移动角色", screen);
        Assert.Contains("  Finger at", screen);
        host.DragCell(3, 4, GameDir.Right);
        Assert.Contains("GuideHole at (360, 900)", host.Show());

        // With no wait, the screen is read mid-move, when the mask and finger are hidden. The next
        // hole, (720, 900) for cell (3,5), appears a second later, and the finger 0.6 s after
        // that.
        host.DragCell(3, 2, GameDir.Right, 0);
        screen = host.Show();
        Assert.DoesNotContain("[Guide] GuideMask", screen);
        Assert.DoesNotContain("Finger", screen);
        host.Wait(1);
        Assert.Contains("GuideHole at (720, 900)", host.Show());
        host.Wait(0.6f);
        Assert.Contains("Finger at (720, 1300)", host.Show());

        host.DragCell(3, 5, GameDir.Up, 2);
        screen = host.Show();
        Assert.Contains("WinTitle", screen);
        Assert.DoesNotContain("[Guide] GuideMask", screen);
        Assert.False(MonoSingleton<GameGuideManager>.Instance.isGuideing);
    }

    [Fact]
    public void DuringTheTutorialAMoveOtherThanTheExpectedOneIsRefused()
    {
        var host = Start();
        host.Click("Btn_Start", 2);

        // On level 1 the hole points at (3,2) and the expected move is right, so the left drag
        // leaves the hero, the move count and the hole unchanged.
        host.DragCell(3, 2, GameDir.Left);
        Assert.Equal(NodeType.Player, Cell(3, 2).Type);
        Assert.Equal(0, Game.CurMoveNum);
        Assert.Contains("GuideHole at (360, 900)", host.Show());
        host.DragCell(3, 2, GameDir.Right);
        Assert.Equal(1, Game.CurMoveNum);
    }

    [Fact]
    public void HintsOpenAfterTwoSecondsOnBaseLevelsUpToFiveAndOnDemandLater()
    {
        var host = StartLevel3();
        var screen = host.Show();
        Assert.DoesNotContain("[Guide] GuideMask", screen);
        Assert.DoesNotContain("Text_GuideShow", screen);
        // StartLevel3 already waited 2 s after the start click, so the hint is asserted at the
        // 3-second mark.
        host.Wait(1);
        Assert.Contains("Text_GuideShow: 骷髅会攻击上下左右相邻的目标，绕开它走", host.Show());

        host = Start();
        // Five passes make level 6 the next level, which opens no hint by itself.
        PassBaseLevels(5);
        host.Click("Btn_Start", 4);
        Assert.Equal(6, Game.CurLevel);
        screen = host.Show();
        Assert.DoesNotContain("Text_GuideShow", screen);
        host.Click("Btn_OpenTips", 1.5f);
        Assert.Contains("Text_GuideShow: ", host.Show());
    }
}
