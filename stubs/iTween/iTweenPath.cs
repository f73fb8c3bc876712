// Stand-in for iTweenPath (iTween's path component, global namespace): holds the nodes of a path.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public List<Vector3> nodes = new List<Vector3>();
}
