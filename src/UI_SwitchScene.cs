using DG.Tweening;
using UnityEngine;

/// <summary>
/// Full-screen mask that fades in to cover a change and fades out after it.
/// </summary>
public class UI_SwitchScene : Base_SwitchScene
{
    private Tween _fadeTween;

    private void Awake()
    {
        Bg.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        AddListener(EventID.LoadingFadeIn, OnLoadingFadeIn);
        AddListener(EventID.LoadingFadeOut, OnLoadingFadeOut);
    }

    private void OnLoadingFadeIn(params object[] param)
    {
        _fadeTween.Kill();
        Bg.gameObject.SetActive(true);
        var color = Bg.color;
        color.a = 0;
        Bg.color = color;
        _fadeTween = Bg.DOFade(1, (float)param[0]);
    }

    private void OnLoadingFadeOut(params object[] param)
    {
        _fadeTween.Kill();
        _fadeTween = Bg.DOFade(0, (float)param[0]).OnComplete(() =>
        {
            Bg.gameObject.SetActive(false);
            Singleton<EventManager>.Instance.Send(EventID.FadeOutComplete);
        });
    }
}
