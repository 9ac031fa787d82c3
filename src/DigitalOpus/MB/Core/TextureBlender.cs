using System;
using UnityEngine;
using DigitalOpus.MB.Core;
using Object = UnityEngine.Object;

#pragma warning disable 618
#pragma warning disable 649
#pragma warning disable 169
#pragma warning disable 219

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Per-shader hook for blending textures. For each texture property, OnBeforeTintTexture runs
    /// before the OnBlendTexturePixel calls, so state set there can be read per pixel.
    /// GetColorIfNoTexture supplies a value when a material lacks that texture. Properties a
    /// blender does not blend are compared by NonTexturePropertiesAreEqual and written by
    /// SetNonTexturePropertyValuesOnResultMaterial.
    /// </summary>
    public interface TextureBlender
    {
        /// <summary>
        /// Asks the blender if it has a custom implementation to blend
        /// a texture with the specified shader. 
        /// </summary>
        /// <param name="shaderName">Shader name.</param>
        bool DoesShaderNameMatch(string shaderName);

        /// <summary>
        /// Called before combining and blending textures using this blender.
        /// </summary>
        /// <param name="sourceMat">Source mat.</param>
        /// <param name="shaderTexturePropertyName">Shader texture property name.</param>
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);

        /// <summary>
        /// Called to get the value for a pixel in the combined material being generated.
        /// </summary>
        /// <returns>The value for a pixel after it has been blended.</returns>
        /// <param name="shaderPropertyName">Shader property name.</param>
        /// <param name="pixelColor">Pixel color.</param>
        Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
        
        /// <summary>
        /// Checks whether the two materials have the same values for the non-texture properties
        /// that this blender does not blend.
        /// </summary>
        /// <param name="a">Material against which to compare.</param>
        /// <param name="b">Material to compare.</param>
        bool NonTexturePropertiesAreEqual(Material a, Material b);

        /// <summary>
        /// Sets the values of the properties that are not blended on the output material. 
        /// </summary>
        /// <param name="resultMaterial">Result material.</param>
        void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);

        /// <summary>
        /// Returns the color to use when the material has no texture for the property.
        /// </summary>
        /// <returns>The color if no texture.</returns>
        /// <param name="m">M.</param>
        /// <param name="texPropertyName">Texture property name.</param>
        Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
    }
}
