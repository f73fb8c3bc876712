/*
 * Picks the CanvasScaler reference resolution once, in Awake, from the screen's width-to-height
 * ratio.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class UICanvasReferenceResolution : MonoBehaviour
{
	private CanvasScaler canvasScaler;
	private EAspectRatio currentAspectRatio;
	public Vector2 resolution_4_3;
	public Vector2 resolution_16_10;
	public Vector2 resolution_16_9;

	private void Awake()
	{
		if (canvasScaler == null) {
			canvasScaler = GetComponent<CanvasScaler>();
		}

		if (canvasScaler) {
			CheckAspectRatio();

			if (currentAspectRatio == EAspectRatio.AR_4_3) {
				canvasScaler.referenceResolution = resolution_4_3;
			} else if (currentAspectRatio == EAspectRatio.AR_16_10) {
				canvasScaler.referenceResolution = resolution_16_10;
			} else {
				canvasScaler.referenceResolution = resolution_16_9;
			}
		}
	}

	void CheckAspectRatio()
	{
		// A ratio within 0.05 of 4:3 or of 16:10 selects that layout; anything else, including
		// portrait screens, falls back to 16:9. For example, 1024x768 gives 1.333 (4:3) and
		// 1920x1080 gives 1.778 (16:9).
		float ratio = (float)Screen.width / Screen.height;

		//3/4 = 0.75 ... 4/3 = 1.3333
		//10/16 = 0.625 ... 16/10 = 1.6
		//9/16 = 0.5625 ... 16/9 = 1.7777
		if (ratio > 1.2833333F && ratio < 1.3833333F) {
			currentAspectRatio = EAspectRatio.AR_4_3;
		} else if (ratio > 1.55F && ratio < 1.65F) {
			currentAspectRatio = EAspectRatio.AR_16_10;
		} else {
			currentAspectRatio = EAspectRatio.AR_16_9;
		}
	}
}
