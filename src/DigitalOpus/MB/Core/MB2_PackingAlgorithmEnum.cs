using UnityEngine;
using DigitalOpus.MB.Core;
#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Algorithms that can be used for packing atlases.
    /// </summary>
    public enum MB2_PackingAlgorithmEnum
    {
        /// <summary>
        /// Unity's built in packing algorithm.
        /// </summary>
        UnitysPackTextures,

        /// <summary>
        /// Mesh Baker's packing algorithm.
        /// </summary>
        MeshBakerTexturePacker,

        /// <summary>
        /// Fast version of the Mesh Baker texture packer.
        /// </summary>
        MeshBakerTexturePacker_Fast,
    }
}
