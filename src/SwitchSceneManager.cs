using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scene: closes the old panels, fades the mask in, preloads, loads, fades the mask out.
/// </summary>
[MonoSingletonPath("[GameManager]/SwitchSceneManager")]
public class SwitchSceneManager : MonoSingleton<SwitchSceneManager>
{
    /// <summary>
    /// Raised with the scene name before it loads; handlers add the loads to wait for.
    /// </summary>
    public event Action<string, List<AsyncOperationHandle>> OnPreloadRes;

    public void SwitchScene(string sceneName, Action onLoaded = null, Action onCovered = null)
    {
        StartCoroutine(Switch(sceneName, onLoaded, onCovered));
    }

    private IEnumerator Switch(string sceneName, Action onLoaded, Action onCovered)
    {
        // The panels open now belong to the old scene; one still loading, such as an ad offer made
        // with the switch, stays.
        foreach (UILayer layer in Enum.GetValues(typeof(UILayer)))
        {
            MonoSingleton<UIManager>.Instance.CloseByUILevel(layer);
        }

        Singleton<EventManager>.Instance.Send(EventID.LoadingFadeIn, GameConst.SWITCH_SCENE_FADE_IN_TIME);
        yield return new WaitForSeconds(GameConst.SWITCH_SCENE_FADE_IN_TIME);
        onCovered?.Invoke();
        var handles = new List<AsyncOperationHandle>();
        OnPreloadRes?.Invoke(sceneName, handles);
        while (handles.Exists(handle => !handle.IsDone))
        {
            yield return null;
        }

        yield return SceneManager.LoadSceneAsync(sceneName);
        onLoaded?.Invoke();
        Singleton<EventManager>.Instance.Send(EventID.LoadingFadeOut, GameConst.SWITCH_SCENE_FADE_OUT_TIME);
    }
}
