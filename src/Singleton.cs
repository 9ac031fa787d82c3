using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plain class made on first use. Init is called by the owner that needs it, as GameLaunch does for
/// PlayerDataManager.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    public static T Instance => _instance ?? (_instance = new T());

    public virtual void Init()
    {
    }
}

/// <summary>
/// Names the object path, from a scene root, that a MonoSingleton is made on.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class MonoSingletonPathAttribute : Attribute
{
    public string PathInHierarchy { get; }

    public MonoSingletonPathAttribute(string pathInHierarchy)
    {
        PathInHierarchy = pathInHierarchy;
    }
}

/// <summary>
/// Component made on first use on the path its MonoSingletonPath gives, else on an object named after
/// the type; the root is kept across scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                var path = typeof(T).GetCustomAttribute<MonoSingletonPathAttribute>()?.PathInHierarchy
                    ?? typeof(T).Name;
                var go = FindOrCreate(path);
                _instance = go.GetComponent<T>() ?? go.AddComponent<T>();
            }

            return _instance;
        }
    }

    private static GameObject FindOrCreate(string path)
    {
        var names = path.Split('/');
        var go = GameObject.Find(names[0]);
        if (go == null)
        {
            go = new GameObject(names[0]);
            DontDestroyOnLoad(go);
        }

        for (int i = 1; i < names.Length; i++)
        {
            var child = go.transform.Find(names[i]);
            if (child == null)
            {
                child = new GameObject(names[i]).transform;
                child.SetParent(go.transform, false);
            }

            go = child.gameObject;
        }

        return go;
    }

    /// <summary>
    /// Callers only need the instance to exist, and getting Instance to call this has made it.
    /// </summary>
    public void Startup()
    {
    }
}
