using UnityEngine;
#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Specifies the type of renderer for a source object.
    /// </summary>
    public enum MB_RenderType
    {
        /// <summary>
        /// The object has a mesh renderer.
        /// </summary>
        meshRenderer,

        /// <summary>
        /// The object has a skinned mesh renderer.
        /// </summary>
        skinnedMeshRenderer
    }

    /// <summary>
    /// Which kinds of objects to combine.
    /// </summary>
    public enum MB_ObjsToCombineTypes
    {
        /// <summary>
        /// Prefabs only.
        /// </summary>
        prefabOnly,

        /// <summary>
        /// Scene objects only.
        /// </summary>
        sceneObjOnly,

        /// <summary>
        /// Either prefabs or scene objects.
        /// </summary>
        dontCare
    }

    /// <summary>
    /// Member order differs from MB2_OutputOptions, so the integer values of the two enums do not
    /// match. Convert between them by name, not by cast.
    /// </summary>
    public enum MB_OutputOptions
    {
        bakeIntoPrefab,
        bakeMeshsInPlace,
        bakeTextureAtlasesOnly,
        bakeIntoSceneObject
    }

    public delegate void ProgressUpdateDelegate(string msg, float progress);

    /// <summary>
    /// Same parameters as ProgressUpdateDelegate, but the handler also returns a bool for each
    /// update.
    /// </summary>
    public delegate bool ProgressUpdateCancelableDelegate(string msg, float progress);
}
