/*
 * Merges the main textures of the listed renderers into one atlas and moves all of them onto a
 * single Standard material. Awake starts the cPack coroutine, which has no yield before its end
 * and so finishes within that call. A first pass gathers the distinct textures and maps each
 * submesh, counted across all renderers, to its atlas slot. A second pass rewrites UVs into those
 * slots and gives each renderer a new mesh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MaterialCombiner : MonoBehaviour
{

    public enum TextureSize
    {
        TEX_32x32 = 32,
        TEX_64x64 = 64,
        TEX_128x128 = 128,
        TEX_256x256 = 256,
        TEX_512x512 = 512,
        TEX_1024x1024 = 1024,
        TEX_2048x2048 = 2048,
        TEX_4096x4096 = 4096
    };

    public Renderer[] renderers;
    public Color color;
    public float glossiness;
    public float metallic;

    public bool useMipMaps = true;
    public TextureFormat textureFormat = TextureFormat.RGB24;
    public int ansioLevel = 1;
    public FilterMode filterMode = FilterMode.Trilinear;
    public TextureWrapMode texMode = TextureWrapMode.Clamp;
    public TextureSize textureSize = TextureSize.TEX_1024x1024;

    private void Awake()
    {

        PackMaterials();
    }

    public void PackMaterials()
    {
        StartCoroutine(cPack());
    }

    IEnumerator cPack()
    {
        int subMeshCount = 0;
        int materialsCount = 0;

        List<Texture2D> texList = new List<Texture2D>();
        // The key is the global submesh index and the value is the atlas slot. Example: materials
        // [t1, t2] and [t1, none] give {0:0, 1:1, 2:0}, and index 3 has no entry.
        Dictionary<int, int> matDict = new Dictionary<int, int>();

        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer cR = renderers[i];
            for (int j = 0; j < cR.materials.Length; j++)
            {
                Material mat = cR.materials[j];
                if (mat.mainTexture != null)
                {
                    if (!texList.Contains(mat.mainTexture as Texture2D))
                    {
                        matDict.Add(subMeshCount, materialsCount);
                        Texture2D t = mat.mainTexture as Texture2D;
                        texList.Add(t);
                        materialsCount++;
                    }
                    else
                    {
                        matDict.Add(subMeshCount, texList.IndexOf(mat.mainTexture as Texture2D));
                    }
                }
                // Counted even for untextured materials, so the indices match the second pass.
                subMeshCount++;
            }
        }

        Texture2D atlas = null;
        Rect[] rects = null;

        atlas = new Texture2D((int)textureSize, (int)textureSize, textureFormat, true, true);
        // Uses 2 pixels of padding and caps the atlas at textureSize, and the final true makes the
        // atlas unreadable from script. The rects come back in 0..1 UV space, one per texList
        // entry.
        rects = atlas.PackTextures(texList.ToArray(), 2, (int)textureSize, true);
        atlas.anisoLevel = ansioLevel;
        atlas.filterMode = filterMode;
        atlas.wrapMode = texMode;

        Material packMaterial = new Material(Shader.Find("Standard"));
        packMaterial.name = "Atlas";
        packMaterial.SetFloat("_Glossiness", glossiness);
        packMaterial.SetFloat("_Metallic", metallic);
        packMaterial.mainTexture = atlas;
        packMaterial.color = color;

        #region new
        int subMeshIndex = 0;
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer curRenderer = renderers[i];
            MeshFilter meshFilter = curRenderer.gameObject.GetComponent<MeshFilter>();

            Mesh meshNew = new Mesh();
            Mesh meshInit = UFTMeshUtil.getObjectMesh(curRenderer.gameObject);

            Vector2[] uvs = meshInit.uv;
            Vector2[] uvsNew = (Vector2[])uvs.Clone();
            // Assumes the renderer has one material per submesh, in the same order as the first
            // pass, so subMeshIndex lines up with matDict.
            for (int j = 0; j < meshInit.subMeshCount; j++)
            {
                if (curRenderer.materials[j].mainTexture == null)
                {
                    subMeshIndex++;
                    continue;
                }

                int index = matDict[subMeshIndex];
                int[] subTris = meshInit.GetTriangles(j);
                for (int t = 0; t < subTris.Length; t++)
                {
                    int o = subTris[t];
                    // Reads the original uvs and writes uvsNew, so a vertex listed many times is
                    // not scaled twice. For example, uv (0.5, 0.5) in a rect with x 0.5 and width
                    // 0.5 becomes u = 0.75.
                    uvsNew[o] = new Vector2((uvs[o].x * rects[index].width) + rects[index].x, (uvs[o].y * rects[index].height) + rects[index].y);
                }
                subMeshIndex++;
            }
            meshNew.vertices = meshInit.vertices;
            // meshInit.triangles joins all submeshes into one list, so the new mesh has a single
            // submesh for the single material.
            meshNew.triangles = meshInit.triangles;
            meshNew.normals = meshInit.normals;
            meshNew.uv = uvsNew;
            meshNew.RecalculateBounds();

            meshFilter.mesh = meshNew;
            meshFilter.sharedMesh = meshNew;
            renderers[i].material = packMaterial;
        }
        #endregion

        //unload unused textures
        Resources.UnloadUnusedAssets();
        yield break;
    }
}
