/*
 * Base class for the end-of-level result screen. It has step and power text, separate lost and won
 * containers with titles, lit and dark star images, and menu, replay and next-level buttons that
 * InitBtnListener links to empty virtual handlers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Base_ResultPanel : UIBasePanel
{
	public TextMeshProUGUI Text_Step;
	public Image PowerContainer;
	public TextMeshProUGUI Text_Power;
	public Button Btn_Menu;
	public Button Btn_Replay;
	public Button Btn_NextLevel;
	/// <summary>
	/// LostContainer and WinContainer are separate roots, so a subclass can show whichever matches
	/// the outcome.
	/// </summary>
	public RectTransform LostContainer;
	public Image LostTitle;
	public RectTransform WinContainer;
	public Image WinTitle;
	public Image Star_1;
	public Image Star_2;
	public Image Star_3;
	/// <summary>
	/// Dark versions exist only for stars 2 and 3, which fits star 1 being lit at every count in
	/// SetStarState.
	/// </summary>
	public Image Star_3_Dark;
	public Image Star_2_Dark;
	protected void InitBtnListener()
	{
		Btn_Menu.onClick.AddListener(OnClick_Btn_Menu);
		Btn_Replay.onClick.AddListener(OnClick_Btn_Replay);
		Btn_NextLevel.onClick.AddListener(OnClick_Btn_NextLevel);
	}

	protected virtual void OnClick_Btn_Menu()
	{
	}
	protected virtual void OnClick_Btn_Replay()
	{
	}
	protected virtual void OnClick_Btn_NextLevel()
	{
	}
}
