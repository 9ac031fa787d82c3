/*
 * In-game menu whose buttons close it, open settings, open level selection or quit to the main
 * scene. Every action except close is refused with an error sound while the game state is Result.
 * Quitting logs an analytics level-quit event before switching scenes.
 */
using UnityEngine.Analytics;

public class UI_GameMenu : Base_GameMenu
{
    private void Awake()
    {
        Btn_Quit.onClick.AddListener(QuitGame);
        Btn_Setting.onClick.AddListener(OpenSettingPanel);
        Btn_SelectLevel.onClick.AddListener(OpenSelectLevel);
        Btn_Close.onClick.AddListener(CloseGameMenu);
    }

    public void CloseGameMenu()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Hide();
    }

    private void OpenSettingPanel()
    {
        // During Result, settings are refused and the menu stays open; outside Result, settings
        // open over the menu without hiding it.
        if (Singleton<GameManager>.Instance.CurGameState == GameState.Result)
        {
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        MonoSingleton<UIManager>.Instance.Open<UI_Setting>();
    }

    private void OpenSelectLevel()
    {
        if (Singleton<GameManager>.Instance.CurGameState == GameState.Result)
        {
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }
        // The init callback gives the level picker the current difficulty. The menu then hides and
        // plays the click, in that order.
        MonoSingleton<UIManager>.Instance.Open<UI_SelectLevel>(UILayer.Common, level =>
        {
            level.SetDifficultyType(Singleton<GameManager>.Instance.GameDifficulty);
        });
        Hide();
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
    }

    private void QuitGame()
    {
        if (Singleton<GameManager>.Instance.CurGameState == GameState.Result)
        {
            MonoSingleton<AudioManager>.Instance.Play("UIError");
            return;
        }
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        //结束游戏事件
        AnalyticsEvent.LevelQuit(Singleton<GameManager>.Instance.CurLevel);
        // SwitchScene takes two callbacks: the first opens the lobby, and the second starts the
        // lobby music and sends QuitGameScene. SwitchSceneManager decides when each one runs.
        MonoSingleton<SwitchSceneManager>.Instance.SwitchScene("MainScene", () =>
        {
            MonoSingleton<UIManager>.Instance.Open<UI_Lobby>();
        }, () =>
        {
            MonoSingleton<AudioManager>.Instance.PlayBgm("Lobby");
            Singleton<EventManager>.Instance.Send(EventID.QuitGameScene);
        });
    }
}
