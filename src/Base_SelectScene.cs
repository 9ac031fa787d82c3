/*
 * Panel base holding scene-selection references (a panel image, a level layout, four area
 * transforms and a title text) and one close button routed to an overridable handler.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Base_SelectScene : UIBasePanel
{ 
       public UnityEngine.UI.Image ScenePanel;
        public UnityEngine.RectTransform LevelLayout;
        public UnityEngine.RectTransform Volcano;
        public UnityEngine.RectTransform Forest;
        public UnityEngine.RectTransform Snow;
        public UnityEngine.RectTransform Space;
        public TMPro.TextMeshProUGUI Text_Title;
        public UIButton Btn_CloseLevelPanel;
        /// <summary>
        /// Wires the close button to the virtual handler, so overriding the handler changes what a
        /// click does without re-wiring.
        /// </summary>
        protected void InitBtnListener()
        {
        Btn_CloseLevelPanel.onClick.AddListener(OnClick_Btn_CloseLevelPanel);
        }
        protected virtual void OnClick_Btn_CloseLevelPanel(){}

}
