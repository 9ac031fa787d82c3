/*
 * Applies the saved graphics quality to the game scene's sun light and bloom. It applies the
 * setting when enabled and again whenever the quality-change event fires, and it stops listening
 * when disabled.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public class GameSceneController : MonoBehaviour
{
    public Light SunLight;

    public PostProcessingBehaviour PostBehaviour;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        // It registers first and then refreshes, so the current setting is in place even if no
        // change event ever arrives.
        EM.Register(EventID.ChangeQualitySetting, OnChangeQuality);

        RefreshQualityShow();
    }

    private void OnDisable()
    {
        // This call matches the Register in OnEnable, so a disabled controller no longer reacts to
        // quality changes.
        EM.UnRegister(EventID.ChangeQualitySetting, OnChangeQuality);
    }

    /// <summary>
    /// 根据画质刷新显示
    /// </summary>
    private void RefreshQualityShow()
    {
        // Low and Mid both use hard shadows and differ only in resolution. High switches to soft
        // shadows at VeryHigh resolution and turns bloom on, and any other value leaves the light
        // as it is.
        switch (PDM.GameQuality)
        {
            case GameQuality.Low:
                SunLight.shadows = LightShadows.Hard;
                SunLight.shadowResolution = LightShadowResolution.Low;
                // PostBehaviour can be left unassigned; the check skips the bloom step and still
                // applies the shadow settings.
                if (PostBehaviour)
                {
                    PostBehaviour.profile.bloom.enabled = false;
                }
                break;
            case GameQuality.Mid:
                SunLight.shadows = LightShadows.Hard;
                SunLight.shadowResolution = LightShadowResolution.Medium;
                if (PostBehaviour)
                {
                    PostBehaviour.profile.bloom.enabled = false;
                }
                break;
            case GameQuality.High:
                SunLight.shadows = LightShadows.Soft;
                SunLight.shadowResolution = LightShadowResolution.VeryHigh;
                if (PostBehaviour)
                {
                    PostBehaviour.profile.bloom.enabled = true;
                }
                break;
        }
    }

    private void OnChangeQuality(object[] param)
    {
        RefreshQualityShow();
    }

}
