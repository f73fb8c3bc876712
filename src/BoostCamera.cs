/*
 * Turns an optional colour-correction effect on and off; it starts disabled, and both public
 * methods do nothing when no effect is assigned.
 */
using UnityEngine;

public class BoostCamera : MonoBehaviour
{
    public UnityStandardAssets.ImageEffects.ColorCorrectionCurves boost = null;

	void Start ()
    {
        if (boost)
        {
            boost.enabled = false;
        }
	}
    public void ActivarBoost()
    {
        if (boost)
        {
            boost.enabled = true;
        }
    }
    public void DesActivarBoost()
    {
        if (boost)
        {
            boost.enabled = false;
        }
    }
}
