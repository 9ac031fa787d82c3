/*
 * Base class for the level-select screen. It holds a scroll area and layout for level entries, a
 * level detail panel with a title and a power cost, and two wired buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Base_SelectLevel : UIBasePanel
{
	public Image LevelPanel;
	public ScrollRect Scroll_LevelContainer;
	public RectTransform LevelLayout;
	/// <summary>
	/// Btn_Level_1 is the only level button wired here; more levels would each need their own
	/// listener.
	/// </summary>
	public Button Btn_Level_1;
	public TextMeshProUGUI Text_Title;
	public TextMeshProUGUI Text_CostPower;
	public Button Btn_CloseLevelPanel;
	protected void InitBtnListener()
	{
		Btn_Level_1.onClick.AddListener(OnClick_Btn_Level_1);
		Btn_CloseLevelPanel.onClick.AddListener(OnClick_Btn_CloseLevelPanel);
	}

	protected virtual void OnClick_Btn_Level_1()
	{
	}
	protected virtual void OnClick_Btn_CloseLevelPanel()
	{
	}
}
