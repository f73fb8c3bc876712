/*
 * Sets the reflection texture size to 1024 in Prepare, and to 128 at Start and in Release.
 */
using UnityEngine;

public class MirrorEffect : MonoBehaviour {

	public MirrorReflection mirrorReflection;


    void Start()
    {
		mirrorReflection.m_TextureSize = 128;
    }

    public void Prepare()
    {
		mirrorReflection.m_TextureSize = 1024;
    }

    public void Release()
    {
        mirrorReflection.m_TextureSize = 128;
    }
}
