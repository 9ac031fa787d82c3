/*
 * Panel base with one background image and no buttons to wire.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Base_SwitchScene : UIBasePanel
{ 
       public UnityEngine.UI.Image Bg;
        protected void InitBtnListener()
        {
        }
}
