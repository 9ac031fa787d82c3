/*
 * Start-button handler that either drops the player straight into the next Base level or sends
 * them to the main scene's lobby.
 */
using UnityEngine;

public class UI_Login : Base_Login
{
	private void Awake()
	{
		Btn_Start.onClick.AddListener(StartGame);
	}

	private void StartGame()
	{
		var passNum = Singleton<PlayerDataManager>.Instance.GetPassNum(GameDifficulty.Base);
		int costPowerNum = Singleton<Config_GameLevel>.Instance.GetCostPowerNum(GameDifficulty.Base);
		// Direct entry only happens while at most 5 Base levels are passed and power covers the
		// cost. For example, passNum 3 starts level 4; anything else goes to the lobby.
		if (passNum <= 5 && MonoSingleton<PowerManager>.Instance.IsPowerEnough(costPowerNum))
		{
			int targetLevel = passNum + 1;

			// Power is spent and the difficulty is set before the scene switch starts.
			MonoSingleton<PowerManager>.Instance.SubPower(costPowerNum);
			Singleton<GameManager>.Instance.SetGameDifficultyType(GameDifficulty.Base);
			var sceneData = Singleton<PlayerDataManager>.Instance.GetCurGameSceneData();
			MonoSingleton<SwitchSceneManager>.Instance.SwitchScene(sceneData.SceneName, () =>
			{
				MonoSingleton<AudioManager>.Instance.PlayBgm(sceneData.Bgm);
				Singleton<EventManager>.Instance.Send(EventID.PlayGame, targetLevel, false);
				MonoSingleton<UIManager>.Instance.Open<UI_GamePanel>(UILayer.Bg);
			});
		}
		else
		{
			// The second callback opens the lobby, and the third closes this login panel.
			MonoSingleton<SwitchSceneManager>.Instance.SwitchScene("MainScene", () => {
				MonoSingleton<UIManager>.Instance.Open<UI_Lobby>(UILayer.Common);
			}, 
			CloseSelf);
		}
	}
}
