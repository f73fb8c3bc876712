/*
 * On enable, sets the scene's ambient lighting to a single flat color, using this component's
 * color and intensity.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class AmbientLightMobile: MonoBehaviour
{
	public Color colorAmbient;
	public float ambientIntensity = 1f;

    void OnEnable() {
		RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
		RenderSettings.ambientLight = colorAmbient;
		RenderSettings.ambientIntensity = ambientIntensity;
    }
}
