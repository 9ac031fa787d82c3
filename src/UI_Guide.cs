/*
 * Tutorial finger hint. HideGuide kills the animation and hides the finger and text.
 * ShowFingerGuide loops a sequence that moves the finger onto a point, presses, drags it in the
 * given direction and fades it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;

public class UI_Guide : Base_Guide
{
    private Sequence sequence;

    private void Awake()
    {
        HideGuide();
    }

    public void HideGuide()
    {
        sequence.Kill();
        Finger.gameObject.SetActive(false);
        Text_GuideTips.gameObject.SetActive(false);
    }

    public void SetGuideText(string guideStr)
    {
        Text_GuideTips.text = guideStr;
    }

    public void ShowFingerGuide(Vector2 pos, GameDir dir)
    {
        Finger.gameObject.SetActive(true);
        Text_GuideTips.gameObject.SetActive(true);
        
        // The finger starts 200 units up and to the right of the target. Color and scale are reset
        // because a killed earlier sequence can leave it faded to 0 and scaled to 0.6.
        Finger.rectTransform.anchoredPosition = pos + new Vector2(200f, 200f);
        Finger.color = new Color(1, 1, 1, 1);
        Finger.transform.localScale = Vector3.one;
        Vector2 shadowTargetPos = pos;
        // Only Right and Up give a swipe; any other direction leaves the finger pressing in
        // place.
        if (dir == GameDir.Right)
        {
            shadowTargetPos += new Vector2(400f, 0f);
        }
        else if (dir == GameDir.Up)
        {
            shadowTargetPos += new Vector2(0f, 400f);
        }
        sequence.Kill();
        sequence = DOTween.Sequence();
        
        sequence.Append(Finger.rectTransform.DOAnchorPos(pos, 0.5f));
        sequence.Append(Finger.rectTransform.DOScale(0.6f, 0.1f));
        sequence.Append(Finger.rectTransform.DOAnchorPos(shadowTargetPos, 0.5f));

        sequence.Append(Finger.DOFade(0, 0.5f));
        // Loops forever at 1.6 seconds per pass (0.5 + 0.1 + 0.5 + 0.5) until HideGuide or the
        // next ShowFingerGuide kills it.
        sequence.SetLoops(-1);
    }
}
