/*
 * Base class for a game menu. InitBtnListener connects four buttons (quit, settings, level select,
 * close) to empty virtual handlers that a subclass overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class Base_GameMenu : UIBasePanel
{
	public Button Btn_Quit;
	public Button Btn_Setting;
	public Button Btn_SelectLevel;
	public Button Btn_Close;
	/// <summary>
	/// AddListener adds to any listeners already present, so calling this twice makes each click
	/// run its handler twice.
	/// </summary>
	protected void InitBtnListener()
	{
		Btn_Quit.onClick.AddListener(OnClick_Btn_Quit);
		Btn_Setting.onClick.AddListener(OnClick_Btn_Setting);
		Btn_SelectLevel.onClick.AddListener(OnClick_Btn_SelectLevel);
		Btn_Close.onClick.AddListener(OnClick_Btn_Close);
	}

	protected virtual void OnClick_Btn_Quit()
	{
	}
	protected virtual void OnClick_Btn_Setting()
	{
	}
	protected virtual void OnClick_Btn_SelectLevel()
	{
	}
	protected virtual void OnClick_Btn_Close()
	{
	}
}
