/*
 * Awake builds a hidden, 60% black Image the size of the canvas under the Guide layer, with a
 * child Image as the hole. Both show methods place the hole on the canvas and use DOTween to
 * shrink it from twice the mask size to the target over shrinkTime. StopGuide kills the tween,
 * clears the model flag and hides the mask. Awake needs UIManager's root canvas to have a child
 * named after UILayer.Guide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial mask: a dark layer over the screen with a hole that shrinks onto the model or the UI
/// element to use.
/// </summary>
[MonoSingletonPath("[UI]/GuideMaskManager")]
public class GuideMaskManager : MonoSingleton<GuideMaskManager>
{
    private RectTransform _mask;
    private RectTransform _hole;
    private Tween _shrinkTween;
    private bool _isModelGuide;

    private void Awake()
    {
        var canvas = MonoSingleton<UIManager>.Instance.RootCanvas;
        _mask = new GameObject("GuideMask", typeof(Image)).GetComponent<Image>().rectTransform;
        _mask.SetParent(canvas.transform.Find(UILayer.Guide.ToString()), false);
        // The size is copied once here, so later changes to the canvas size do not resize the
        // mask.
        _mask.sizeDelta = ((RectTransform)canvas.transform).sizeDelta;
        _mask.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        _hole = new GameObject("GuideHole", typeof(Image)).GetComponent<Image>().rectTransform;
        _hole.SetParent(_mask, false);
        _mask.gameObject.SetActive(false);
    }

    public void ShowModelGuide(Collider model, float radius, float shrinkTime)
    {
        var screenPos = Camera.main.WorldToScreenPoint(model.transform.position);
        var canvas = MonoSingleton<UIManager>.Instance.RootCanvas;
        // The radius becomes a square hole as wide as the diameter.
        ShowHole(WorldToCanvasPos(canvas, screenPos), new Vector2(radius * 2, radius * 2), shrinkTime);
        _isModelGuide = true;
    }

    public void ShowUIGuide(RectTransform ui, float shrinkTime)
    {
        var canvas = MonoSingleton<UIManager>.Instance.RootCanvas;
        ShowHole(canvas.transform.InverseTransformPoint(ui.position), ui.sizeDelta, shrinkTime);
        _isModelGuide = false;
    }

    private void ShowHole(Vector2 canvasPos, Vector2 size, float shrinkTime)
    {
        ShowMask();
        _hole.anchoredPosition = canvasPos;
        // Starting at twice the mask size puts the hole's edges off screen so they close in.
        _hole.sizeDelta = _mask.sizeDelta * 2;
        // The old tween is killed so two tweens never fight over sizeDelta.
        _shrinkTween.Kill();
        _shrinkTween = _hole.DOSizeDelta(size, shrinkTime);
    }

    public void ShowMask()
    {
        _mask.gameObject.SetActive(true);
    }

    public void HideMask()
    {
        _mask.gameObject.SetActive(false);
    }

    public void StopGuide()
    {
        _shrinkTween.Kill();
        _isModelGuide = false;
        HideMask();
    }

    public bool IsModelGuide()
    {
        // HideMask leaves this flag unchanged; only another show call or StopGuide changes it.
        return _isModelGuide;
    }

    /// <summary>
    /// Turns a screen point into a position on the canvas, whose centre is the screen's centre.
    /// </summary>
    public Vector2 WorldToCanvasPos(Canvas canvas, Vector3 screenPos)
    {
        var size = ((RectTransform)canvas.transform).sizeDelta;
        // For a 1920×1080 canvas, screen point (960,540) maps to (0,0). This holds only when the
        // canvas size equals the screen in pixels.
        return new Vector2(screenPos.x - size.x / 2, screenPos.y - size.y / 2);
    }
}
