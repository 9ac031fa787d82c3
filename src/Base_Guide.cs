/*
 * Base class for a guide overlay with a finger image and a tips text; its InitBtnListener wires
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Base_Guide : UIBasePanel
{
	public Image Finger;
	public TextMeshProUGUI Text_GuideTips;
	protected void InitBtnListener()
	{
	}
}
