/*
 * Holds the character's skeleton root and the prefab it is built from, plus merge settings that
 * PlayerCustomizer sets before starting cCombine. GetSMR exposes the stored SkinnedMeshRenderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkinnedMeshCombiner : MonoBehaviour
{
    public GameObject originalRoot;

    [HideInInspector]
    public bool packMaterials = false;

    [HideInInspector]
    public int textureSize = 2048; //2048 is maximum unity default for packTextures function

    public string shaderMaterial = "Standard";

    public string rootToDelete = "Bip001";

    public GameObject root;

    private SkinnedMeshRenderer skinnedMeshRenderer;

    private GameObject skinnedGod;

    public SkinnedMeshRenderer GetSMR()
    {
        return skinnedMeshRenderer;
    }

    public IEnumerator cCombine()
    {
        yield break;
    }

    /// <summary>
    /// Maps a bone by name. Returns the index in allBones of the first bone named like
    /// poolOfBones[index], or -1 when none matches.
    /// </summary>
    private int ConverIndex(int index, Transform[] poolOfBones, Transform[] allBones)
    {
        string name = poolOfBones[index].name;
        for (int i = 0; i < allBones.Length; i++)
        {
            if (allBones[i].name == name)
            {
                return i;
            }
        }
        return -1;
    }
}
