/*
 * On start, sets the ScrollRect on this object to elastic movement with elasticity 0.1, inertia
 * and a scroll sensitivity of 20. Without a ScrollRect it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewMobileAdapter : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        ScrollRect scrollRect = gameObject.GetComponent<ScrollRect>();
        if (scrollRect != null)
        {
            scrollRect.movementType = ScrollRect.MovementType.Elastic;
            scrollRect.elasticity = 0.1f;
            scrollRect.inertia = true;
            scrollRect.scrollSensitivity = 20;
        }
    }


}
