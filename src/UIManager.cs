using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens panels by class name on a UI layer of the root canvas; an open or hidden panel is reused.
/// </summary>
[MonoSingletonPath("[UI]/UIManager")]
public class UIManager : MonoSingleton<UIManager>
{
    private readonly Dictionary<string, UIBasePanel> _panels = new Dictionary<string, UIBasePanel>();
    private readonly Dictionary<string, List<Action<UIBasePanel>>> _loading =
        new Dictionary<string, List<Action<UIBasePanel>>>();
    private readonly HashSet<string> _ignoreClose = new HashSet<string>();
    private readonly Dictionary<UILayer, Transform> _layers = new Dictionary<UILayer, Transform>();

    public Canvas RootCanvas { get; private set; }

    private void Awake()
    {
        var root = new GameObject("UIRoot", typeof(Canvas));
        root.transform.SetParent(transform, false);
        ((RectTransform)root.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        RootCanvas = root.GetComponent<Canvas>();
        foreach (UILayer layer in Enum.GetValues(typeof(UILayer)))
        {
            var layerGo = new GameObject(layer.ToString(), typeof(RectTransform));
            layerGo.transform.SetParent(root.transform, false);
            _layers.Add(layer, layerGo.transform);
        }
    }

    /// <summary>
    /// Panels named here are left open by CloseByUILevel.
    /// </summary>
    public void SetIgnoreClose(params string[] panelNames)
    {
        _ignoreClose.UnionWith(panelNames);
    }

    /// <summary>
    /// Shows the panel on top of its layer, loading it the first time, then calls back with it.
    /// </summary>
    public void Open<T>(UILayer layer = UILayer.Common, Action<T> callback = null) where T : UIBasePanel
    {
        var panelName = typeof(T).Name;
        if (_panels.TryGetValue(panelName, out var panel) && panel != null)
        {
            panel.gameObject.SetActive(true);
            panel.transform.SetAsLastSibling();
            callback?.Invoke((T)panel);
            return;
        }

        var isLoading = _loading.TryGetValue(panelName, out var callbacks);
        if (!isLoading)
        {
            callbacks = new List<Action<UIBasePanel>>();
            _loading.Add(panelName, callbacks);
        }

        if (callback != null)
        {
            callbacks.Add(loaded => callback((T)loaded));
        }

        if (isLoading)
        {
            return;
        }

        MonoSingleton<ResManager>.Instance.Instantiate(panelName, go =>
        {
            go.name = panelName;
            go.transform.SetParent(_layers[layer], false);
            var loaded = go.GetComponent<T>();
            _panels[panelName] = loaded;
            _loading.Remove(panelName);
            foreach (var call in callbacks)
            {
                call(loaded);
            }
        });
    }

    /// <summary>
    /// Closes every panel on the layer except those given to SetIgnoreClose.
    /// </summary>
    public void CloseByUILevel(UILayer layer)
    {
        var layerRoot = _layers[layer];
        for (int i = 0; i < layerRoot.childCount; i++)
        {
            var panel = layerRoot.GetChild(i).GetComponent<UIBasePanel>();
            if (panel != null && !_ignoreClose.Contains(panel.name))
            {
                Close(panel);
            }
        }
    }

    public void Close(UIBasePanel panel)
    {
        _panels.Remove(panel.name);
        Destroy(panel.gameObject);
    }
}
