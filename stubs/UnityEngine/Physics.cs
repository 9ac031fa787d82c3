// Stand-in for Unity's physics queries: ray casts against the box colliders of active objects,
// filtered by layer mask, nearest hit first; named layers. Written for this project from its
// callers; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        internal abstract bool Intersect(Ray ray, out float distance);

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !gameObject.activeInHierarchy || !Intersect(ray, out var distance) ||
                distance > maxDistance)
            {
                return false;
            }

            hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Slab test against the world-space box that holds the transformed collider.</summary>
        internal override bool Intersect(Ray ray, out float distance)
        {
            // A rotated box is tested by its axis-aligned world bounds, so its corners' empty
            // space hits too; Unity tests the oriented box itself.
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size / 2,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = transform.TransformPoint(corner);
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }

            // The near distance starts at 0, so a ray whose origin lies inside the box hits at
            // distance 0; Unity's ray casts don't report a collider that holds the ray's origin.
            float near = 0;
            float far = float.MaxValue;
            distance = 0;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (Mathf.Abs(d[axis]) < 1e-8f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis])
                    {
                        return false;
                    }

                    continue;
                }

                float t1 = (lo[axis] - o[axis]) / d[axis];
                float t2 = (hi[axis] - o[axis]) / d[axis];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }

            distance = near;
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance,
            int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool hit = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 &&
                    collider.Raycast(ray, out var candidate, maxDistance) &&
                    (!hit || candidate.distance < hitInfo.distance))
                {
                    hitInfo = candidate;
                    hit = true;
                }
            }

            return hit;
        }
    }

    public static class LayerMask
    {
        private static readonly List<string> _layers = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
        };

        /// <summary>
        /// A name gets the next free user layer the first time it is asked for.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            // Unity returns -1 for a name that its layer settings don't define; here an unknown
            // non-empty name is added instead, the first one taking index 8.
            int index = _layers.IndexOf(layerName);
            if (index < 0 && !string.IsNullOrEmpty(layerName))
            {
                _layers.Add(layerName);
                index = _layers.Count - 1;
            }

            return index;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames)
            {
                mask |= 1 << NameToLayer(layerName);
            }

            return mask;
        }
    }
}
