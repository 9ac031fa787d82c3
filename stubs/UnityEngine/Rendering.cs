// Stand-in for Unity's rendering side: cameras (an orthographic projection for the picking and
// screen points the game uses), renderers, materials, sprites, textures, the animator and lights.
// Nothing is drawn. Written for this project from its callers; not Unity's code.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags { SolidColor }

    public enum LightShadows { None, Hard, Soft }

    public enum LightShadowResolution { Low, Medium, VeryHigh }

    public class Camera : Behaviour
    {
        public float orthographicSize = 16;
        public RenderTexture targetTexture;
        public CameraClearFlags clearFlags;
        public Color backgroundColor;
        public bool allowHDR = true;
        public int cullingMask = -1;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        private float PixelsPerUnit => Screen.height / (2 * orthographicSize);

        /// <summary>
        /// The projection is always orthographic, with the ray along the camera's forward; Unity
        /// uses the camera's own projection, which is perspective unless set otherwise.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var t = transform;
            var origin = t.position + t.right * ((position.x - Screen.width / 2f) / PixelsPerUnit)
                + t.up * ((position.y - Screen.height / 2f) / PixelsPerUnit);
            return new Ray(origin, t.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var offset = position - t.position;
            return new Vector3(Screen.width / 2f + Vector3.Dot(offset, t.right) * PixelsPerUnit,
                Screen.height / 2f + Vector3.Dot(offset, t.up) * PixelsPerUnit, Vector3.Dot(offset, t.forward));
        }
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// Width and height are ignored; Unity allocates a texture of that size.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height)
        {
            return new RenderTexture { name = "TempBuffer" };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp._destroyed = true;
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        private Material _material;

        public Material material
        {
            get => _material ?? (_material = new Material { name = "Default-Material" });
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        public bool applyRootMotion;

        public void SetBool(string name, bool value) { }

        public void SetTrigger(string name) { }
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
        public LightShadowResolution shadowResolution;
    }

    public static class Graphics
    {
        public static GraphicsTier activeTier { get; set; } = GraphicsTier.Tier3;
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsTier { Tier1, Tier2, Tier3 }
}
