/*
 * Base class for the login screen; InitBtnListener links its single UIButton start button to an
 * empty handler that a subclass overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class Base_Login : UIBasePanel
{
	public UIButton Btn_Start;
	protected void InitBtnListener()
	{
		Btn_Start.onClick.AddListener(OnClick_Btn_Start);
	}

	protected virtual void OnClick_Btn_Start()
	{
	}
}
