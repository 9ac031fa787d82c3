/*
 * End-of-level panel. SetGameResult logs an analytics event and fills the win or lose view, move
 * count, stars and power reward. Next level and Replay each check the power for the level to play.
 * When power is short they play an error sound and return to the main scene; otherwise they spend
 * the power, send an event and hide. Menu hides this panel and opens level selection, whose close
 * callback reopens it.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class UI_ResultPanel : Base_ResultPanel
{
	private void Awake()
	{
		Btn_NextLevel.onClick.AddListener(GotoNextLevel);
		Btn_Replay.onClick.AddListener(ReplayGame);
		Btn_Menu.onClick.AddListener(OpenSelectLevel);
	}

	private void OpenSelectLevel()
	{
		// The panel is hidden first. Closing the level list runs the callback below, which reopens
		// this result panel.
		gameObject.SetActive(false);
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
		MonoSingleton<UIManager>.Instance.Open<UI_SelectLevel>(UILayer.Common, (UI_SelectLevel level) =>
		{
			// The list is shown for the difficulty just played.
			level.SetDifficultyType(Singleton<GameManager>.Instance.GameDifficulty);
			level.SetCloseCallback(() =>
			{
				MonoSingleton<UIManager>.Instance.Open<UI_ResultPanel>(UILayer.Common);
			});
		});
	}

	public void SetGameResult(bool result, bool isFirstPerfect)
	{
		// A win logs LevelComplete with the difficulty name and current level. A loss logs
		// LevelFail under the name "Dead".
		if (result)
			AnalyticsEvent.LevelComplete(Singleton<GameManager>.Instance.GameDifficulty.ToString(), Singleton<GameManager>.Instance.CurLevel);
		else
			AnalyticsEvent.LevelFail("Dead", Singleton<GameManager>.Instance.CurLevel);

		Btn_NextLevel.gameObject.SetActive(result);
		LostContainer.gameObject.SetActive(!result);
		WinContainer.gameObject.SetActive(result);

		int requireStep = Singleton<GameManager>.Instance.CurStarNeedStepNum;
		// A requirement of 0 shows only the move count; otherwise it shows moves over the
		// requirement, for example 12/15.
		if (requireStep == 0)
		{
			Text_Step.text = $"{Singleton<GameManager>.Instance.CurMoveNum}";
		}
		else
		{
			Text_Step.text = $"{Singleton<GameManager>.Instance.CurMoveNum}<color=#877862>/{requireStep}</color>";
		}

		int starNum = Singleton<GameManager>.Instance.CurStarNum;
		// With 2 stars, Star_1 and Star_2 are lit and only Star_3_Dark shows. Star_1 has no dark
		// counterpart.
		Star_1.gameObject.SetActive(starNum >= 1);
		Star_2.gameObject.SetActive(starNum >= 2);
		Star_3.gameObject.SetActive(starNum >= 3);

		Star_2_Dark.gameObject.SetActive(starNum < 2);
		Star_3_Dark.gameObject.SetActive(starNum < 3);

		// The reward row shows only for isFirstPerfect. Its text is twice the difficulty's
		// configured cost, so a cost of 5 shows "+10".
		PowerContainer.gameObject.SetActive(isFirstPerfect);

		int addPowerNum = Singleton<Config_GameLevel>.Instance.GetCostPowerNum(Singleton<GameManager>.Instance.GameDifficulty);
		addPowerNum *= 2;

		Text_Power.text = "+" + addPowerNum;
	}

	/// <summary>
	/// 返回到大厅
	/// </summary>
	private void BackMainScene()
	{
		// The second callback opens the lobby. The third plays the lobby music and sends
		// QuitGameScene.
		MonoSingleton<SwitchSceneManager>.Instance.SwitchScene("MainScene", () => {
			MonoSingleton<UIManager>.Instance.Open<UI_Lobby>(UILayer.Common);
		}, () => {
			MonoSingleton<AudioManager>.Instance.PlayBgm("Lobby");
			Singleton<EventManager>.Instance.Send(EventID.QuitGameScene);
		});
	}

	private void GotoNextLevel()
	{
		// The cost is taken for CurLevel + 1 and checked before the last-level test, so low power
		// returns to the main scene even at the final level.
		var wantPower = Singleton<GameManager>.Instance.GetCostPowerNum(Singleton<GameManager>.Instance.CurLevel + 1, Singleton<GameManager>.Instance.GameDifficulty);
		if (!MonoSingleton<PowerManager>.Instance.IsPowerEnough(wantPower, true))
		{
			MonoSingleton<AudioManager>.Instance.Play("UIError");
			BackMainScene();
			return;
		}

		// At the final level the player goes back to the lobby and no power is spent.
		if (Singleton<Config_GameLevel>.Instance.IsEndLevel(Singleton<GameManager>.Instance.CurLevel, Singleton<GameManager>.Instance.GameDifficulty))
		{
			BackMainScene();
		}
		else
		{
			MonoSingleton<PowerManager>.Instance.SubPower(wantPower);
			Singleton<EventManager>.Instance.Send(EventID.PlayNextLevelGame);
			Hide();
		}
			
		// The click sound plays after either branch of the check above.
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
	}

	private void ReplayGame()
	{
		// Replay charges the cost of the current level rather than the next one.
		var wantPower = Singleton<GameManager>.Instance.GetCostPowerNum(Singleton<GameManager>.Instance.CurLevel, Singleton<GameManager>.Instance.GameDifficulty);
		if (!MonoSingleton<PowerManager>.Instance.IsPowerEnough(wantPower, true))
		{
			MonoSingleton<AudioManager>.Instance.Play("UIError");
			BackMainScene();
			return;
		}

		MonoSingleton<PowerManager>.Instance.SubPower(wantPower);
		Singleton<EventManager>.Instance.Send(EventID.ReplayGame);
		Hide();
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
	}
}
