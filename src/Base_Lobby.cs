/*
 * Base class for the lobby. It shows pass, star and power counts with their description buttons, a
 * power-recovery state, add-power and settings buttons, and a scene-shop button. InitBtnListener
 * sends each button to an empty virtual handler for a subclass to fill in.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Base_Lobby : UIBasePanel
{
	public TextMeshProUGUI Text_PassNum;
	public Button Btn_PassNumDesc;
	public TextMeshProUGUI Text_StarNum;
	public Button Btn_StarNumDesc;
	public TextMeshProUGUI Text_PowerNum;
	public Button Btn_PowerNumDesc;
	public TextMeshProUGUI Text_ResumeState;
	public TextMeshProUGUI Text_ResumeStateShow;
	public Button Btn_AddPower;
	public Button Btn_Setting;
	/// <summary>
	/// This field is a UIButton rather than a Button, but InitBtnListener still reaches its onClick
	/// and calls AddListener on it in the same way.
	/// </summary>
	public UIButton Btn_SceneShop;
	/// <summary>
	/// It wires six buttons, and each one must already be assigned, since a missing reference
	/// throws before the buttons after it get listeners.
	/// </summary>
	protected void InitBtnListener()
	{
		Btn_PassNumDesc.onClick.AddListener(OnClick_Btn_PassNumDesc);
		Btn_StarNumDesc.onClick.AddListener(OnClick_Btn_StarNumDesc);
		Btn_PowerNumDesc.onClick.AddListener(OnClick_Btn_PowerNumDesc);
		Btn_AddPower.onClick.AddListener(OnClick_Btn_AddPower);
		Btn_Setting.onClick.AddListener(OnClick_Btn_Setting);
		Btn_SceneShop.onClick.AddListener(OnClick_Btn_SceneShop);
	}

	protected virtual void OnClick_Btn_PassNumDesc()
	{
	}
	protected virtual void OnClick_Btn_StarNumDesc()
	{
	}
	protected virtual void OnClick_Btn_PowerNumDesc()
	{
	}
	protected virtual void OnClick_Btn_AddPower()
	{
	}
	protected virtual void OnClick_Btn_Setting()
	{
	}
	protected virtual void OnClick_Btn_SceneShop()
	{
	}
}
