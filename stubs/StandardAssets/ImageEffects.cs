// Stand-in for the legacy Standard Assets image effects (UnityStandardAssets.ImageEffects): camera
// components that the code only switches on and off. Nothing is rendered.
namespace UnityStandardAssets.ImageEffects
{
    using UnityEngine;

    public class Antialiasing : MonoBehaviour { }

    public class Bloom : MonoBehaviour { }

    public class ColorCorrectionCurves : MonoBehaviour { }

    public class ScreenOverlay : MonoBehaviour { }

    public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }

    public class VignetteAndChromaticAberration : MonoBehaviour { }
}
