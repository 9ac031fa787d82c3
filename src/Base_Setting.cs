/*
 * Declares a settings panel's widgets: three quality buttons and three frame-rate buttons, each
 * followed by an "On" image, a shock toggle with open and closed icons, music and effects sliders,
 * and close, cancel and confirm buttons. InitBtnListener routes every button to an empty virtual
 * handler, and derived panels supply the behavior.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Base_Setting : UIBasePanel
{ 
       public UnityEngine.UI.Button Btn_Close;
        public UnityEngine.UI.Button Btn_Low;
        /// <summary>
        /// Each Btn_X is paired with the image declared after it, but only by order; no code here
        /// links a button to its image.
        /// </summary>
        public UnityEngine.UI.Image LowOn;
        public UnityEngine.UI.Button Btn_Mid;
        public UnityEngine.UI.Image MidOn;
        public UnityEngine.UI.Button Btn_High;
        public UnityEngine.UI.Image HighOn;
        public UnityEngine.UI.Button Btn_30Fps;
        public UnityEngine.UI.Image FpsOn30;
        public UnityEngine.UI.Button Btn_45Fps;
        public UnityEngine.UI.Image FpsOn45;
        public UnityEngine.UI.Button Btn_60Fps;
        public UnityEngine.UI.Image FpsOn60;
        public UIButton Btn_Shock;
        public UnityEngine.UI.Image ShockCloseIcon;
        public UnityEngine.UI.Image ShockOpenIcon;
        /// <summary>
        /// The two sliders get no listener in InitBtnListener, so their value changes are handled
        /// elsewhere or not at all.
        /// </summary>
        public UnityEngine.UI.Slider Slider_Bgm;
        public UnityEngine.UI.Slider Slider_Sfx;
        public UnityEngine.UI.Button Btn_Cancel;
        public UnityEngine.UI.Button Btn_Sure;
        /// <summary>
        /// Needs every button field assigned first; a null button throws here, and the buttons
        /// after it get no listener.
        /// </summary>
        protected void InitBtnListener()
        {
        Btn_Close.onClick.AddListener(OnClick_Btn_Close);
        Btn_Low.onClick.AddListener(OnClick_Btn_Low);
        Btn_Mid.onClick.AddListener(OnClick_Btn_Mid);
        Btn_High.onClick.AddListener(OnClick_Btn_High);
        Btn_30Fps.onClick.AddListener(OnClick_Btn_30Fps);
        Btn_45Fps.onClick.AddListener(OnClick_Btn_45Fps);
        Btn_60Fps.onClick.AddListener(OnClick_Btn_60Fps);
        Btn_Shock.onClick.AddListener(OnClick_Btn_Shock);
        Btn_Cancel.onClick.AddListener(OnClick_Btn_Cancel);
        Btn_Sure.onClick.AddListener(OnClick_Btn_Sure);
        }
        protected virtual void OnClick_Btn_Close(){}
        protected virtual void OnClick_Btn_Low(){}
        protected virtual void OnClick_Btn_Mid(){}
        protected virtual void OnClick_Btn_High(){}
        protected virtual void OnClick_Btn_30Fps(){}
        protected virtual void OnClick_Btn_45Fps(){}
        protected virtual void OnClick_Btn_60Fps(){}
        protected virtual void OnClick_Btn_Shock(){}
        protected virtual void OnClick_Btn_Cancel(){}
        protected virtual void OnClick_Btn_Sure(){}

}
