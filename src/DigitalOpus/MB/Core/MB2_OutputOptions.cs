/*
 * Three targets for baked output: a scene object, mesh assets in place, or a prefab.
 */
using UnityEngine;
using DigitalOpus.MB.Core;
#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169

namespace DigitalOpus.MB.Core
{
    public enum MB2_OutputOptions
    {
        bakeIntoSceneObject,
        bakeMeshAssetsInPlace,
        bakeIntoPrefab
    }
}
