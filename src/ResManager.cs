using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

/// <summary>
/// Loads assets by address once and keeps them; a callback on an asset already loaded runs at once.
/// </summary>
[MonoSingletonPath("[GameManager]/ResManager")]
public class ResManager : MonoSingleton<ResManager>
{
    private readonly Dictionary<(string, Type), AsyncOperationHandle> _handles =
        new Dictionary<(string, Type), AsyncOperationHandle>();

    public AsyncOperationHandle Load<T>(string address, Action<T> callback = null) where T : UnityEngine.Object
    {
        // One address may name assets of several types, such as an effect and its sound.
        if (!_handles.TryGetValue((address, typeof(T)), out var handle))
        {
            handle = Addressables.LoadAssetAsync<T>(address);
            _handles.Add((address, typeof(T)), handle);
        }

        if (callback != null)
        {
            handle.Completed += loaded => callback(loaded.Result as T);
        }

        return handle;
    }

    /// <summary>
    /// Loads the prefab and hands a new instance of it to the callback.
    /// </summary>
    public void Instantiate(string address, Action<GameObject> callback)
    {
        Load<GameObject>(address, prefab =>
        {
            if (prefab != null)
            {
                callback(Instantiate(prefab));
            }
        });
    }
}

public static class ResExtensions
{
    public static void SetLayer(this GameObject go, string layerName, bool withChildren)
    {
        go.layer = LayerMask.NameToLayer(layerName);
        if (withChildren)
        {
            foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = go.layer;
            }
        }
    }

    public static void SetMaterial(this Renderer renderer, string materialName)
    {
        MonoSingleton<ResManager>.Instance.Load<Material>(materialName, material => renderer.material = material);
    }

    public static void SetSprite(this Image image, string spriteName)
    {
        MonoSingleton<ResManager>.Instance.Load<Sprite>(spriteName, sprite => image.sprite = sprite);
    }
}
