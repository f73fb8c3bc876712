/*
 * Multiplies the local scale by a factor chosen for the screen aspect ratio when enabled, with the
 * 16:10 factor covering every ratio other than 4:3 and 16:9. The scale recorded in Awake is
 * restored when disabled.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour
{
    [SerializeField]
    public float factorScaler_4_3 = 1f;

    [SerializeField]
    public float factorScaler_16_9 = 1f;

    [SerializeField]
    public float factorScaler_16_10 = 1f;

    private Vector3 originalScale;
    private EAspectRatio currentAspectRatio;

    private void Awake()
    {
        originalScale = transform.localScale;
    }

    private void OnEnable()
    {
        currentAspectRatio = Utils.CheckAspectRatio();

        if(currentAspectRatio == EAspectRatio.AR_4_3)
        {
            // A scale of (1,1,1) with factor 1.2 becomes (1.2,1.2,1.2); the reset in OnDisable
            // keeps repeated enables from compounding.
            transform.localScale = transform.localScale * factorScaler_4_3;
        }
        else if(currentAspectRatio == EAspectRatio.AR_16_9)
        {
            transform.localScale = transform.localScale * factorScaler_16_9;
        }
        else
        {
            transform.localScale = transform.localScale * factorScaler_16_10;
        }
    }

    private void OnDisable()
    {
        transform.localScale = originalScale;
    }
}
