/*
 * Checks the first screen after a start: the login, tip and scene-switch layers, lobby music, a
 * hidden board, full stamina and no engine errors. It then checks that spent stamina survives a
 * restart.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensLoginWithBoardHiddenAndFullStamina()
    {
        var folder = TestGame.NewSaveFolder();
        var host = TestGame.Start(folder);

        var screen = host.Show();
        Assert.Contains("[Common] UI_Login\n  [Btn_Start]", screen);
        Assert.Contains("[Tips] UI_Tip", screen);
        Assert.Contains("[Top] UI_SwitchScene", screen);
        Assert.Contains("music: Lobby", screen);
        var board = GameObject.Find("[GameCore]/GameCoreLogic").transform.Find("GameCore(Clone)");
        Assert.False(board.gameObject.activeSelf);
        Assert.Equal(100, MonoSingleton<PowerManager>.Instance.PowerNum);
        Assert.Empty(EngineHost.Errors);

        MonoSingleton<PowerManager>.Instance.SubPower(30);
        // The same folder carries the saved 100 − 30 = 70 into the new start.
        TestGame.Start(folder);
        Assert.Equal(70, MonoSingleton<PowerManager>.Instance.PowerNum);
    }
}
