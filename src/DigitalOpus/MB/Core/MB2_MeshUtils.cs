using UnityEngine;

namespace DigitalOpus.MB.Core
{
    /// <summary>
    /// Progress report that returns nothing, so the listener cannot answer the caller.
    /// </summary>
    public delegate void ProgressUpdateDelegate(string msg, float progress);
    /// <summary>
    /// Takes the same arguments as ProgressUpdateDelegate, but its bool result lets the listener
    /// answer each report.
    /// </summary>
    public delegate bool ProgressUpdateCancelableDelegate(string msg, float progress);

    /// <summary>
    /// An implementation applies to the shaders for which DoesShaderNameMatch returns true.
    /// </summary>
    public interface TextureBlender
    {
        bool DoesShaderNameMatch(string shaderName);
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
        Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
        bool NonTexturePropertiesAreEqual(Material a, Material b);
        void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
        /// <summary>
        /// Supplies a color for a texture property that the material does not provide as a texture.
        /// </summary>
        Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
    }

    ///<summary>
    /// Settings used when generating combined meshes.
    ///</summary>
    public enum MB2_PackingAlgorithmEnum
    {
        ///<summary> Use Unity's Texture2D.PackTextures() </summary>
        UnitysPackTextures,
        ///<summary> MeshBaker's texture packer hugely optimized for large numbers of textures is slower than Unity's because it will generate optimal results when used with non power of 2 textures and resize textures to fill space. It will not exceed maxAtlasSize</summary>
        MeshBakerTexturePacker,
        ///<summary> MeshBaker's texture packer hugely optimized for large numbers of textures. If there are more textures than will fit into one atlas then additional atlases will be created.</summary>
        MeshBakerTexturePacker_Fast
    }

    /// <summary>
    /// Member values differ from MB_OutputOptions: bakeIntoPrefab is 2 here but 0 there, and
    /// bakeIntoSceneObject is 0 here but 3 there. Convert between the two by name, never by cast.
    /// </summary>
    public enum MB2_OutputOptions
    {
        ///<summary>All game objects will be children of the combined mesh.</summary>
        bakeIntoSceneObject,
        ///<summary>Baked meshes will be assigned to the meshes on the source objects. Sources will be restored when baker.ClearBuffers() or baker.DestroyMeshes() is called.</summary>
        bakeMeshAssetsInPlace,
        ///<summary>All game objects are children of the combined mesh. It's resulting hierarchy can be saved as a prefab for instantiation at runtime</summary>
        bakeIntoPrefab
    }

    public enum MB_OutputOptions
    {
        ///<summary>[Deprecated] All game objects will be children of the combined mesh. This packs everything into a prefab that can be instantiated
        ///at runtime to generate multiple copies of the hierarchy. This feature is depreciated use MB2_OutputOptions.bakeIntoPrefab</summary>
        bakeIntoPrefab,
        ///<summary>The materials on the source objects will be updated to use the resulting texture atlas.</summary>
        bakeMeshsInPlace,
        ///<summary>Generate a texture atlas only. Objects will not be combined.</summary>
        bakeTextureAtlasesOnly,
        ///<summary>All game objects will be children of the combined mesh.</summary>
        bakeIntoSceneObject
    }

    public enum MB2_LightmapOptions
    {
        ///<summary>This mode will not change the lightmap index or the uv2 coordinates stored in the mesh. It is the responsibility of the user to ensure that source meshes in the combined mesh use the same lightmap.</summary>
        preserve_current_lightmapping,
        ignore_UV2,
        ///<summary>This mode assumes that all source meshes are using the same lightmap texture (although the scale_offset for the lightmaps may be different. See MB3_EditorMethods.CheckConsistentLightmapping for an example of checking that sources are consistent before combining.</summary>
        copy_UV2_unchanged,
        generate_new_UV2_layout,
        ///<summary>Putting lightmaps in separate rects is more restrictive than copy_UV2_unchanged it assumes that source objects using the same lightmap use the exact same rectangle in the lightmap. This option allows the source objects to use different lightmaps and will copy the rectangles for each source object.</summary>
        copy_UV2_unchanged_to_separate_rects
    }

    public enum MB_RenderType
    {
        meshRenderer,
        skinnedMeshRenderer
    }

    public enum MB_ObjsToCombineTypes
    {
        prefabOnly,
        sceneObjOnly,
        dontCare
    }

    /// <summary>
    /// none = 0, quick = 1, robust = 2, in increasing order of checking.
    /// </summary>
    public enum MB2_ValidationLevel
    {
        none,
        quick,
        robust
    }

    /// <summary>
    /// Ordered from quietest to most verbose, from none = 0 up to trace = 5.
    /// </summary>
    public enum MB2_LogLevel
    {
        none,
        error,
        warn,
        info,
        debug,
        trace
    }
}
