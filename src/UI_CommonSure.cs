/*
 * Confirmation dialog. SetCallback stores actions that the confirm and cancel buttons run after a
 * click sound, and either button then closes the panel.
 */
using System;
using UnityEngine;

public class UI_CommonSure : Base_CommonSure
{
    private Action _sureCallback;
    private Action _cancleCallback;

    private void OnSureClick()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        if (_sureCallback != null)
        {
            _sureCallback();
        }
        // Closing comes after the callback, so a callback that throws leaves the dialog open.
        CloseSelf();
    }

    private void OnCancleClick()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        if (_cancleCallback != null)
        {
            _cancleCallback();
        }
        CloseSelf();
    }

    private void Awake()
    {
        Btn_Sure.onClick.AddListener(OnSureClick);
        Btn_Cancel.onClick.AddListener(OnCancleClick);
    }

    /// <summary>
    /// Each call replaces both callbacks; leaving out cancel clears any earlier cancel action to
    /// null.
    /// </summary>
    public void SetCallback(Action sureCallback, Action cancleCallback = null)
    {
        _sureCallback = sureCallback;
        _cancleCallback = cancleCallback;
    }

    public void SetTitleAndDesc(string title = "", string desc = "")
    {
        Text_Title.text = title;
        Text_Desc.text = desc;
    }
}
