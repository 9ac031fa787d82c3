/*
 * Shows its object only while the current part number is above HidePartId, rechecking at start and
 * on every level change.
 */
using UnityEngine;

/// <summary>
/// 根据章节数量隐藏低章节相关组件，优化性能
/// </summary>
public class HideLowPart : MonoBehaviour
{
    /// <summary>
    /// 隐藏章节节点章节数量
    /// </summary>
    public int HidePartId = 1;

    private void Awake()
    {
        RefreshShow();
        // Listening lasts from Awake to OnDestroy, so the handler still runs after the object has
        // hidden itself and can show it again.
        Singleton<EventManager>.Instance.Register(EventID.GameLevelChange, RefreshShow);
    }

    private void OnDestroy()
    {
        Singleton<EventManager>.Instance.UnRegister(EventID.GameLevelChange, RefreshShow);
    }

    private void RefreshShow()
    {
        // With HidePartId 1, part 1 hides the object and part 2 shows it.
        gameObject.SetActive(Singleton<GameManager>.Instance.CurPartNum > HidePartId);
    }

    private void RefreshShow(object[] param)
    {
        RefreshShow();
    }
}
