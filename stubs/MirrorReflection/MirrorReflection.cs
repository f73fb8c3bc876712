// Stand-in for MirrorReflection (planar mirror script of the Unity community wiki). Nothing is
// rendered; it keeps the size of its reflection texture.
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
    public int m_TextureSize = 256;
}
