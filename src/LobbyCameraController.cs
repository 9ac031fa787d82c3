/*
 * Turns the camera's post-processing on only when the saved game quality is High, rechecking on
 * enable and whenever the quality setting changes.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// 登录场景画面的后期处理
/// </summary>
public class LobbyCameraController : MonoBehaviour
{
    private PostProcessingBehaviour _postBehaviour;

    private void Awake()
    {
        _postBehaviour = GetComponent<PostProcessingBehaviour>();
    }

    private void OnEnable()
    {
        Singleton<EventManager>.Instance.Register(EventID.ChangeQualitySetting, OnChangeQuality);
        // Refreshing on enable picks up any quality change made while disabled, when no event was
        // being received.
        RefreshPostBehaviour();
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.UnRegister(EventID.ChangeQualitySetting, OnChangeQuality);
    }

    /// <summary>
    /// 刷新后处理的开关
    /// </summary>
    private void RefreshPostBehaviour()
    {
        // Without a PostProcessingBehaviour on this object, nothing is toggled.
        if (_postBehaviour != null)
        {
            _postBehaviour.enabled = Singleton<PlayerDataManager>.Instance.GameQuality == GameQuality.High;
        }
    }

    private void OnChangeQuality(object[] param)
    {
        RefreshPostBehaviour();
    }
}
