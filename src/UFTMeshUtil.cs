// Stand-in for the project's missing UFTMeshUtil: the mesh that an object renders.
using UnityEngine;

public static class UFTMeshUtil
{
    /// <summary>The shared mesh of the object's MeshFilter, else of its SkinnedMeshRenderer, else null.</summary>
    public static Mesh getObjectMesh(GameObject go)
    {
        MeshFilter filter = go.GetComponent<MeshFilter>();
        if (filter != null)
            return filter.sharedMesh;
        SkinnedMeshRenderer skinned = go.GetComponent<SkinnedMeshRenderer>();
        return skinned != null ? skinned.sharedMesh : null;
    }
}
