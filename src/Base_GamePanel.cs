/*
 * Base class for the in-game HUD. It holds references to the camera-view, menu, replay, undo, hint
 * and power buttons, the three star images, the move, power and level text, and a guide mask.
 * InitBtnListener routes each button's click to its own empty virtual handler, which a subclass
 * overrides. The images and text fields get no listeners and only give a subclass something to
 * update.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Base_GamePanel : UIBasePanel
{
	public Button Btn_OpenCameraView;
	public Button Btn_CloseCameraView;
	public Button Btn_Menu;
	public Button Btn_Replay;
	public Button Btn_WithdrawMove;
	/// <summary>
	/// The three star images match the parameters of GamePlayUtil.SetStarState, which colours them
	/// by star count.
	/// </summary>
	public Image Star_1;
	public Image Star_2;
	public Image Star_3;
	public TextMeshProUGUI Text_MoveNum;
	public Button Btn_StepDesc;
	public TextMeshProUGUI Text_LevelTitle;
	public TextMeshProUGUI Text_PowerNum;
	public Button Btn_PowerNumDesc;
	public TextMeshProUGUI Text_ResumeState;
	public TextMeshProUGUI Text_ResumeStateShow;
	public Button Btn_AddPower;
	/// <summary>
	/// GuideMask and the two guide texts are plain references; none of them is wired to any input
	/// here.
	/// </summary>
	public RectTransform GuideMask;
	public TextMeshProUGUI Text_GuideBg;
	public TextMeshProUGUI Text_GuideShow;
	public Button Btn_OpenTips;
	/// <summary>
	/// Connects all nine buttons. Each button must be assigned before this runs, or the AddListener
	/// call on it throws.
	/// </summary>
	protected void InitBtnListener()
	{
		Btn_OpenCameraView.onClick.AddListener(OnClick_Btn_OpenCameraView);
		Btn_CloseCameraView.onClick.AddListener(OnClick_Btn_CloseCameraView);
		Btn_Menu.onClick.AddListener(OnClick_Btn_Menu);
		Btn_Replay.onClick.AddListener(OnClick_Btn_Replay);
		Btn_WithdrawMove.onClick.AddListener(OnClick_Btn_WithdrawMove);
		Btn_StepDesc.onClick.AddListener(OnClick_Btn_StepDesc);
		Btn_PowerNumDesc.onClick.AddListener(OnClick_Btn_PowerNumDesc);
		Btn_AddPower.onClick.AddListener(OnClick_Btn_AddPower);
		Btn_OpenTips.onClick.AddListener(OnClick_Btn_OpenTips);
	}

	/// <summary>
	/// Every handler below is empty, so a button does nothing unless a subclass overrides its
	/// handler.
	/// </summary>
	protected virtual void OnClick_Btn_OpenCameraView()
	{
	}
	protected virtual void OnClick_Btn_CloseCameraView()
	{
	}
	protected virtual void OnClick_Btn_Menu()
	{
	}
	protected virtual void OnClick_Btn_Replay()
	{
	}
	protected virtual void OnClick_Btn_WithdrawMove()
	{
	}
	protected virtual void OnClick_Btn_StepDesc()
	{
	}
	protected virtual void OnClick_Btn_PowerNumDesc()
	{
	}
	protected virtual void OnClick_Btn_AddPower()
	{
	}
	protected virtual void OnClick_Btn_OpenTips()
	{
	}
}
