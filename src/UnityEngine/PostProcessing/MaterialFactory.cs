/*
 * Caches one Material per shader name, creating it on first request and flagging it DontSave.
 * Dispose destroys every cached material and empties the cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace UnityEngine.PostProcessing
{
  public sealed class MaterialFactory : IDisposable
  {
    private Dictionary<string, Material> m_Materials;

    public MaterialFactory() => this.m_Materials = new Dictionary<string, Material>();

    public Material Get(string shaderName)
    {
      Material material;
      if (!this.m_Materials.TryGetValue(shaderName, out material))
      {
        Shader shader = Shader.Find(shaderName);
        // An unknown shader name throws an exception, so no null material is ever cached.
        if ((UnityEngine.Object) shader == (UnityEngine.Object) null)
          throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
        // The name uses the shader name's last path segment: Hidden/Post FX/Bloom gives "PostFX -
        // Bloom", and a name with no slash is kept whole.
        material = new Material(shader)
        {
          name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
          hideFlags = HideFlags.DontSave
        };
        this.m_Materials.Add(shaderName, material);
      }
      return material;
    }

    public void Dispose()
    {
      foreach (UnityEngine.Object @object in this.m_Materials.Values)
        GraphicsUtils.Destroy(@object);
      this.m_Materials.Clear();
    }
  }
}
