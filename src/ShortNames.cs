/*
 * Static wrappers that forward each call to the same member on a manager's Instance, creating that
 * manager on first use. They add no logic of their own.
 */
using System;
using UnityEngine;

/// <summary>
/// Short names for the managers the scene and piece scripts call.
/// </summary>
public static class EM
{
    public static void Register(EventID id, EventHandle handle)
    {
        Singleton<EventManager>.Instance.Register(id, handle);
    }

    public static void UnRegister(EventID id, EventHandle handle)
    {
        Singleton<EventManager>.Instance.UnRegister(id, handle);
    }
}

public static class PDM
{
    /// <summary>
    /// This is read from the manager on every access, not cached.
    /// </summary>
    public static GameQuality GameQuality => Singleton<PlayerDataManager>.Instance.GameQuality;

    public static SceneData GetCurGameSceneData()
    {
        return Singleton<PlayerDataManager>.Instance.GetCurGameSceneData();
    }

    public static bool IsOpenMode(GameDifficulty diff, bool isShowTips = false)
    {
        return Singleton<PlayerDataManager>.Instance.IsOpenMode(diff, isShowTips);
    }

    public static bool IsPassMode(GameDifficulty diff)
    {
        return Singleton<PlayerDataManager>.Instance.IsPassMode(diff);
    }
}

public static class MSM
{
    public static AudioManager AudioM => MonoSingleton<AudioManager>.Instance;
}

public static class UM
{
    /// <summary>
    /// T reaches UIManager.Open through the type of the callback, so it is inferred even when
    /// callback is null.
    /// </summary>
    public static void Open<T>(UILayer layer = UILayer.Common, Action<T> callback = null) where T : UIBasePanel
    {
        MonoSingleton<UIManager>.Instance.Open(layer, callback);
    }
}

public static class PM
{
    public static UnityEngine.Object Get(PoolType type)
    {
        return MonoSingleton<PoolManager>.Instance.Get(type);
    }

    public static void Put(PoolType type, UnityEngine.Object item, float delay = 0)
    {
        // A zero delay puts the item back at once.
        MonoSingleton<PoolManager>.Instance.Put(type, item, delay);
    }
}

public static class GM
{
    public static bool IsPointerOverGameObject => Singleton<GameManager>.Instance.IsPointerOverGameObject;
}

public static class CS
{
    public static void Error(object message)
    {
        Debug.LogError(message);
    }
}
