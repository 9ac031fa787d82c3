// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local position,
// rotation and scale, and world values composed through the parents. Written for this project from
// its callers; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => _children.Count;

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetAsLastSibling()
        {
            // A root object keeps its place here; in Unity, SetAsLastSibling also reorders root
            // objects within their scene.
            if (_parent == null)
            {
                return;
            }

            _parent._children.Remove(this);
            _parent._children.Add(this);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
            {
                return;
            }

            var go = _gameObject;
            bool wasActive = go.activeInHierarchy;
            var worldPos = position;
            var worldRot = rotation;
            int sceneId = root._gameObject._sceneId;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                Engine.Roots.Remove(go);
            }

            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            else if (!go._isAsset)
            {
                Engine.AddRoot(go, sceneId);
            }

            // Only world position and rotation are kept; Unity's SetParent with worldPositionStays
            // also adjusts localScale to keep the world scale.
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
            }

            if (!go._isAsset && wasActive != go.activeInHierarchy)
            {
                Engine.PropagateActive(go, !wasActive);
            }
        }

        /// <summary>Finds a descendant by a slash-separated path of names, inactive ones included.</summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                var next = current._children.Find(c => c._gameObject.name == part);
                if (next == null)
                {
                    return null;
                }

                current = next;
            }

            return current;
        }

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }

        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => _localRotation = Quaternion.Euler(value);
        }

        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = _parent == null ? point : _parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(p.x / _localScale.x, p.y / _localScale.y, p.z / _localScale.z);
        }
    }

    /// <summary>UI transform; anchors and pivot are centred, so anchoredPosition is the local x and y.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => new Vector2(_localPosition.x, _localPosition.y);
            set => _localPosition = new Vector3(value.x, value.y, _localPosition.z);
        }

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
