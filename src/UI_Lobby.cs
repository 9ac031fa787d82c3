/*
 * Lobby panel showing progress summed over Base and Hard difficulty: levels passed out of all
 * levels, stars out of three per level, and current power against the cap with a recovery-time
 * string. Awake fills these once. The power part is redrawn whenever a PowerChange event arrives;
 * that listener is registered in OnEnable. Click handlers open other panels, start an ad-based
 * power top-up, or send a ShowDesc event carrying a formatted message.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_Lobby : Base_Lobby
{
	#region 生命周期
	private void Awake()
	{
		InitBtnListener();

		// Totals are sums over the two difficulties, so levels of any other difficulty are not
		// counted.
		int starNum = Singleton<PlayerDataManager>.Instance.GetStarNum(GameDifficulty.Base) + Singleton<PlayerDataManager>.Instance.GetStarNum(GameDifficulty.Hard);
		// The star cap assumes three stars per level: 20 Base and 10 Hard levels give (20 + 10) *
		// 3 = 90.
		int maxStarNum = Singleton<Config_GameLevel>.Instance.GetLevelNum(GameDifficulty.Base) * 3 +
			Singleton<Config_GameLevel>.Instance.GetLevelNum(GameDifficulty.Hard) * 3;
		int passNum = Singleton<PlayerDataManager>.Instance.GetPassNum(GameDifficulty.Base) + Singleton<PlayerDataManager>.Instance.GetPassNum(GameDifficulty.Hard);
		int maxPassNum = Singleton<Config_GameLevel>.Instance.GetLevelNum(GameDifficulty.Base) + Singleton<Config_GameLevel>.Instance.GetLevelNum(GameDifficulty.Hard);
		// The rich-text color tag draws the denominator in a second color, so passNum 4 of 30
		// renders as "4/30".
		Text_PassNum.text = $"{passNum}<color=#877862>/{maxPassNum}</color>";
		Text_StarNum.text = $"{starNum}<color=#877862>/{maxStarNum}</color>";

		// Awake draws power once; later updates arrive through OnPowerChange.
		RefreshPowerState();
	}

	private void RefreshPowerState()
	{
		Text_PowerNum.text = $"{MonoSingleton<PowerManager>.Instance.PowerNum}<color=#877862>/{GameConst.GAME_POWER_MAX_NUM}</color>";
		
		// The recovery text shows only while power is below GameConst.GAME_POWER_MAX_NUM, and is
		// hidden at or above the cap.
		Text_ResumeState.gameObject.SetActive(MonoSingleton<PowerManager>.Instance.PowerNum < GameConst.GAME_POWER_MAX_NUM);
		// The same recovery string is written to both text fields, so they always match.
		string resumeTimeStr = StringUtil.GerResumeTime();
		Text_ResumeState.text = resumeTimeStr;
		Text_ResumeStateShow.text = resumeTimeStr;
	}

	private void OnEnable()
	{
		// Registered each time the panel is enabled, so the power display follows PowerChange
		// events.
		AddListener(EventID.PowerChange, OnPowerChange);
	}

	/// <summary>
	/// The event arguments are ignored, and the values are re-read from PowerManager.
	/// </summary>
	private void OnPowerChange(params object[] param)
	{
		RefreshPowerState();
	}
	#endregion

	#region 点击事件

	protected override void OnClick_Btn_SceneShop()
	{
		MonoSingleton<UIManager>.Instance.Open<UI_SelectScene>(UILayer.Common);
	}

	protected override void OnClick_Btn_AddPower()
	{
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
		// The prompt embeds GameConst.AD_RESUME_POWER_NUM. Playing the ad and granting the power
		// are left to PowerManager.
		MonoSingleton<PowerManager>.Instance.ShowAdResumePower($"观看视频后，奖励 {GameConst.AD_RESUME_POWER_NUM} 体力");
	}

	protected override void OnClick_Btn_PowerNumDesc()
	{
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
		int curPowerNum = MonoSingleton<PowerManager>.Instance.PowerNum;
		// ShowDesc carries one preformatted string with the current power highlighted.
		Singleton<EventManager>.Instance.Send(EventID.ShowDesc, $"体力值，当前体力 : <color=green>{curPowerNum}</color>");
	}

	protected override void OnClick_Btn_StarNumDesc()
	{
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
		// Stars are recomputed on every click rather than taken from the Awake totals, so the
		// count is current.
		int starNum = Singleton<PlayerDataManager>.Instance.GetStarNum(GameDifficulty.Base) + Singleton<PlayerDataManager>.Instance.GetStarNum(GameDifficulty.Hard);
		Singleton<EventManager>.Instance.Send(EventID.ShowDesc, $"通关星数，当前已获得 : <color=#FFF200>{starNum}</color> 星");
	}

	protected override void OnClick_Btn_PassNumDesc()
	{
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
		// The pass count is likewise recomputed here as the Base plus Hard sum.
		int passNum = Singleton<PlayerDataManager>.Instance.GetPassNum(GameDifficulty.Base) + Singleton<PlayerDataManager>.Instance.GetPassNum(GameDifficulty.Hard);
		Singleton<EventManager>.Instance.Send(EventID.ShowDesc, $"通关数，当前通过 : <color=green>{passNum}</color> 关");
	}

	protected override void OnClick_Btn_Setting()
	{
		MonoSingleton<AudioManager>.Instance.Play("UIClick");
		MonoSingleton<UIManager>.Instance.Open<UI_Setting>(UILayer.Common);
	}
	#endregion
}
