// Stand-in for DigitalOpus.MB.Core.ShaderTextureProperty (Mesh Baker asset): names a shader texture
// property; MB2_MeshUtils only uses the type.
namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty
    {
    }
}
