/*
 * Registers event handlers through EventManager and records each pair, then unregisters them all
 * in OnDisable. A panel that is hidden and shown again must register its handlers again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every panel: event listeners added through AddListener are removed when it is disabled.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
    private readonly List<KeyValuePair<EventID, EventHandle>> _listeners =
        new List<KeyValuePair<EventID, EventHandle>>();

    protected void AddListener(EventID id, EventHandle handle)
    {
        Singleton<EventManager>.Instance.Register(id, handle);
        // A pair added twice is recorded twice, so both registrations are removed.
        _listeners.Add(new KeyValuePair<EventID, EventHandle>(id, handle));
    }

    private void OnDisable()
    {
        foreach (var listener in _listeners)
        {
            Singleton<EventManager>.Instance.UnRegister(listener.Key, listener.Value);
        }

        // Clearing the list stops a later disable from unregistering pairs that are already gone.
        _listeners.Clear();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void CloseSelf()
    {
        MonoSingleton<UIManager>.Instance.Close(this);
    }
}
