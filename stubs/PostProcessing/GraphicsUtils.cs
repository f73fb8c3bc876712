// Stand-in for UnityEngine.PostProcessing.GraphicsUtils (Post Processing Stack v1): the Destroy helper
// that MaterialFactory calls.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Object.Destroy(obj);
        }
    }
}
