using System.Collections;
using UnityEngine;

/// <summary>
/// Shows ShowTip messages and ShowDesc descriptions for a few seconds each.
/// </summary>
public class UI_Tip : Base_Tip
{
    private const float SHOW_TIME = 2f;
    private Coroutine _hideTip;
    private Coroutine _hideDesc;

    private void Awake()
    {
        Text_TipBg.gameObject.SetActive(false);
        Text_TipShow.gameObject.SetActive(false);
        DescBg.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        AddListener(EventID.ShowTip, OnShowTip);
        AddListener(EventID.ShowDesc, OnShowDesc);
    }

    private void OnShowTip(params object[] param)
    {
        Text_TipBg.text = (string)param[0];
        Text_TipShow.text = (string)param[0];
        if (_hideTip != null)
        {
            StopCoroutine(_hideTip);
        }

        _hideTip = StartCoroutine(ShowFor(Text_TipBg.gameObject, Text_TipShow.gameObject));
    }

    private void OnShowDesc(params object[] param)
    {
        Text_Desc.text = (string)param[0];
        if (_hideDesc != null)
        {
            StopCoroutine(_hideDesc);
        }

        _hideDesc = StartCoroutine(ShowFor(DescBg.gameObject));
    }

    private IEnumerator ShowFor(params GameObject[] shown)
    {
        foreach (var go in shown)
        {
            go.SetActive(true);
        }

        yield return new WaitForSeconds(SHOW_TIME);
        foreach (var go in shown)
        {
            go.SetActive(false);
        }
    }
}
