using UnityEngine;
using DigitalOpus.MB.Core;
#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Lightmapping options for final combined mesh.
    /// </summary>
    public enum MB2_LightmapOptions
    {
        /// <summary>
        /// Preserve the current lightmapping of the source objects.
        /// </summary>
        preserve_current_lightmapping,

        /// <summary>
        /// Ignore UV2.
        /// </summary>
        ignore_UV2,

        /// <summary>
        /// Copy UV2 unchanged into the combined mesh.
        /// </summary>
        copy_UV2_unchanged,

        /// <summary>
        /// Generate a new UV2 layout for the combined mesh.
        /// </summary>
        generate_new_UV2_layout,

        /// <summary>
        /// Copy UV2 unchanged, with the UV2 rects of the source objects kept separate.
        /// </summary>
        copy_UV2_unchanged_to_separate_rects
    }
}
