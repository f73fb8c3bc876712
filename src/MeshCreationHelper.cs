/*
 * Copies one submesh out of a mesh into a new mesh that holds only the vertices that submesh uses.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MeshCreationHelper
{
    public static Mesh CreateMesh(Mesh oldMesh, int subIndex)
    {
        Mesh combinedMesh = new Mesh();
        List<int> triangles = new List<int>();
        triangles.AddRange(oldMesh.GetTriangles(subIndex));
        List<Vector3> verts = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        // Maps each old vertex index to its index in the new mesh. Kept vertices stay in their
        // original order, so if vertices 4, 7 and 9 are used, triangles [7,4,9] become [1,0,2].
        Dictionary<int, int> triDictionary = new Dictionary<int, int>();
        int newIndex = 0;
        for (int vertCounter = 0; vertCounter < oldMesh.vertices.Length; vertCounter++)
        {
            if (triangles.Contains(vertCounter))
            {
                verts.Add(oldMesh.vertices[vertCounter]);
                // Needs a UV for every vertex; only positions and UVs are copied.
                uvs.Add(oldMesh.uv[vertCounter]);
                triDictionary.Add(vertCounter, newIndex);  //add to dict for obtaining index and increment
                newIndex++;
            }
        }
        int[] newTris = new int[triangles.Count];
        for (int newTrisIndex = 0; newTrisIndex < newTris.Length; newTrisIndex++)
        {
            newTris[newTrisIndex] = triDictionary[triangles[newTrisIndex]];
        }
        combinedMesh.vertices = verts.ToArray();
        combinedMesh.uv = uvs.ToArray();
        combinedMesh.triangles = newTris;
        // Normals and tangents are neither copied nor recalculated; only the bounds are.
        combinedMesh.RecalculateBounds();
        return combinedMesh;
    }
}
