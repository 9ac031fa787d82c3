using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of objects made by a factory; pooled objects wait inactive under this object, which
/// outlives scene loads.
/// </summary>
[MonoSingletonPath("[GameManager]/PoolManager")]
public class PoolManager : MonoSingleton<PoolManager>
{
    private readonly Dictionary<string, Func<UnityEngine.Object>> _factories =
        new Dictionary<string, Func<UnityEngine.Object>>();
    private readonly Dictionary<string, Stack<UnityEngine.Object>> _pools =
        new Dictionary<string, Stack<UnityEngine.Object>>();

    /// <summary>
    /// The first registration makes count objects up front; a later one only replaces the factory.
    /// </summary>
    public void RegisterPool(string poolName, Func<UnityEngine.Object> factory, int count)
    {
        var isNew = !_factories.ContainsKey(poolName);
        _factories[poolName] = factory;
        if (!isNew)
        {
            return;
        }

        _pools.Add(poolName, new Stack<UnityEngine.Object>());
        for (int i = 0; i < count; i++)
        {
            Put(poolName, factory());
        }
    }

    public void RegisterPool(PoolType poolType, Func<UnityEngine.Object> factory, int count)
    {
        RegisterPool(poolType.ToString(), factory, count);
    }

    /// <summary>
    /// Takes a pooled object, or makes one when the pool is empty; null for a pool never registered.
    /// </summary>
    public UnityEngine.Object Get(string poolName)
    {
        if (!_pools.TryGetValue(poolName, out var pool))
        {
            return null;
        }

        while (pool.Count > 0)
        {
            var item = pool.Pop();
            if (item != null)
            {
                return item;
            }
        }

        return _factories[poolName]();
    }

    public UnityEngine.Object Get(PoolType poolType)
    {
        return Get(poolType.ToString());
    }

    public void Put(string poolName, UnityEngine.Object item)
    {
        var go = item as GameObject ?? ((Component)item).gameObject;
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        _pools[poolName].Push(item);
    }

    /// <summary>
    /// Puts the object back after delay seconds of game time.
    /// </summary>
    public void Put(PoolType poolType, UnityEngine.Object item, float delay = 0)
    {
        if (delay <= 0)
        {
            Put(poolType.ToString(), item);
            return;
        }

        StartCoroutine(PutLater(poolType.ToString(), item, delay));
    }

    private IEnumerator PutLater(string poolName, UnityEngine.Object item, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (item != null)
        {
            Put(poolName, item);
        }
    }
}
