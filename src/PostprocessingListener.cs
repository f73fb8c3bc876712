/*
 * Sets up the camera object's image effects and outline highlighting, and keeps only one audio
 * listener outside the main scene. Start caches each effect component, drops the AudioListener
 * when neither the scene nor the object is named main, and configures the highlighter. It then
 * applies the effect state once. OnEnable and OnDisable hook the same QualityChanged call to
 * GameSettings.eventSettingsChanged, and unhook it.
 */
using HighlightingSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class PostprocessingListener : MonoBehaviour
{
    private ColorCorrectionCurves colorcurves;
    private ScreenOverlay overlay;
    private VignetteAndChromaticAberration vigchromatic;
    private ScreenSpaceAmbientOcclusion ssao;
    private Bloom bloom;
    private Antialiasing antialiasing;

    private HighlightingRenderer highlightingRenderer;

    // Use this for initialization
    void Start ()
    {
        colorcurves = GetComponent<ColorCorrectionCurves>();
        overlay = GetComponent<ScreenOverlay>();
        vigchromatic = GetComponent<VignetteAndChromaticAberration>();
        ssao = GetComponent<ScreenSpaceAmbientOcclusion>();
        bloom = GetComponent<Bloom>();
        antialiasing = GetComponent<Antialiasing>();
        highlightingRenderer = GetComponent<HighlightingRenderer>();

        // Both checks must fail for the listener to be removed: a scene called main, or an object
        // whose lower-cased name contains main (such as MainCamera), keeps it.
        if (SceneManager.GetActiveScene().name!= "main" && !gameObject.name.ToLower().Contains("main"))
        {
            AudioListener al = GetComponent<AudioListener>();
            if (al != null)
                Destroy(al);
        }

        if (highlightingRenderer != null)
        {
            highlightingRenderer.LoadPreset("Solid 1px");
            highlightingRenderer.blurDirections = BlurDirections.Straight;
        }

        this.QualityChanged();
    }

    private void OnEnable()
    {
        GameSettings.eventSettingsChanged += QualityChanged;
    }

    private void OnDisable()
    {
        GameSettings.eventSettingsChanged -= QualityChanged;
    }

    /// <summary>
    /// Reads no settings, so every call leaves the same state: color curves and highlighting on,
    /// every other cached effect off. The null checks skip effects absent from this object, and
    /// they also cover an event arriving before Start has cached the fields.
    /// </summary>
    private void QualityChanged()
    {
        if (colorcurves != null)
            colorcurves.enabled = true;

        if (overlay != null)
            overlay.enabled = false;

        if (vigchromatic != null)
            vigchromatic.enabled = false;


        if (ssao != null)
            ssao.enabled = false;


        if (bloom != null)
            bloom.enabled = false;



        if (antialiasing != null)
            antialiasing.enabled = false;

        if (highlightingRenderer != null)
            highlightingRenderer.enabled = true;
    }
}
