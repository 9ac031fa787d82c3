// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject). Written for this project from the calls its scripts make; it is
// not Unity's code. The life cycle that drives these objects is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public class Object
    {
        private static int _nextId;
        private readonly int _instanceId = ++_nextId;
        private string _name;
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name;
        }

        private static bool IsDead(Object o)
        {
            return o is null || o._destroyed;
        }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aDead = IsDead(a);
            bool bDead = IsDead(b);
            if (aDead || bDead)
            {
                return aDead && bDead;
            }

            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsDead(this);
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public static implicit operator bool(Object o) => !IsDead(o);

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject._sceneId = Engine.DontDestroySceneId;
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var root in Engine.Roots.ToArray())
            {
                root.Collect(found, false);
            }

            return found.ToArray();
        }
    }

    public class ScriptableObject : Object { }

    /// <summary>Components that give their object a RectTransform.</summary>
    internal interface IRectComponent { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal int _sceneId;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            _isAsset = isAsset;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (!isAsset)
            {
                Engine.AddRoot(this, Engine.ActiveSceneId);
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        /// <summary>Finds an active object by its path from a scene root, such as "Root/Child".</summary>
        public static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var root in Engine.Roots)
            {
                if (root.name == parts[0] && root.activeInHierarchy)
                {
                    var found = parts.Length == 1 ? root._transform : root._transform.Find(parts[1]);
                    if (found != null && found._gameObject.activeInHierarchy)
                    {
                        return found._gameObject;
                    }
                }
            }

            return null;
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                return _activeSelf && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }

            bool was = activeInHierarchy;
            _activeSelf = value;
            if (!_isAsset && was != activeInHierarchy)
            {
                Engine.PropagateActive(this, !was);
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
            {
                if (c is T t)
                {
                    return t;
                }
            }

            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }

            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.Count > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        internal void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !_activeSelf)
            {
                return;
            }

            foreach (var c in _components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }

            foreach (var child in _transform._children)
            {
                child._gameObject.Collect(found, includeInactive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return EnsureRect();
            }

            if (typeof(Transform).IsAssignableFrom(type))
            {
                return _transform;
            }

            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            if (c is IRectComponent)
            {
                EnsureRect();
            }

            _components.Add(c);
            if (!_isAsset && c is MonoBehaviour mb)
            {
                Engine.Register(mb);
            }

            return c;
        }

        /// <summary>Swaps the plain Transform for a RectTransform holding the same place in the tree.</summary>
        internal RectTransform EnsureRect()
        {
            if (_transform is RectTransform rect)
            {
                return rect;
            }

            var old = _transform;
            rect = new RectTransform
            {
                _gameObject = this,
                _parent = old._parent,
                _localPosition = old._localPosition,
                _localRotation = old._localRotation,
                _localScale = old._localScale
            };
            rect._children.AddRange(old._children);
            foreach (var child in rect._children)
            {
                child._parent = rect;
            }

            if (old._parent != null)
            {
                old._parent._children[old._parent._children.IndexOf(old)] = rect;
            }

            _components[0] = rect;
            _transform = rect;
            return rect;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject._transform;

        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }

                _enabled = value;
                if (this is MonoBehaviour mb && mb._awoken && !_gameObject._isAsset && _gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Engine.Enable(mb);
                    }
                    else
                    {
                        Engine.Disable(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal bool _startPending;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine), "no coroutine to stop");
            }

            routine._stopped = true;
        }
    }
}
