/*
 * Tip panel base with a description background and text plus two tip text fields, and no buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Base_Tip : UIBasePanel
{ 
       public UnityEngine.UI.Image DescBg;
        public TMPro.TextMeshProUGUI Text_Desc;
        public TMPro.TextMeshProUGUI Text_TipBg;
        public TMPro.TextMeshProUGUI Text_TipShow;
        protected void InitBtnListener()
        {
        }
}
