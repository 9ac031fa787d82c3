using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Sets up what the framework needs before the first panel opens.
/// </summary>
public static class FrameworkLaunch
{
    public static void Init()
    {
        // The UI root canvas and its layers are made by UIManager.
        MonoSingleton<UIManager>.Instance.Startup();
        Object.DontDestroyOnLoad(new GameObject("EventSystem", typeof(EventSystem)));
    }
}
