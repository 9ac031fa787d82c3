/*
 * Base class for a confirm dialog. Its InitBtnListener links the cancel and confirm buttons to
 * empty virtual handlers, and nothing in this class calls it, so a subclass has to.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Base_CommonSure : UIBasePanel
{
	public Image LevelPanel;
	public TextMeshProUGUI Text_Title;
	public TextMeshProUGUI Text_Desc;
	public Button Btn_Cancel;
	public Button Btn_Sure;
	protected void InitBtnListener()
	{
		Btn_Cancel.onClick.AddListener(OnClick_Btn_Cancel);
		Btn_Sure.onClick.AddListener(OnClick_Btn_Sure);
	}

	protected virtual void OnClick_Btn_Cancel()
	{
	}
	protected virtual void OnClick_Btn_Sure()
	{
	}
}
