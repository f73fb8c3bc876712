/*
 * Holds one stage slot's instrument points by size, the matching musician points, and optional
 * stool and stand objects.
 */
using UnityEngine;

public class ConciertoInstrumentosSpot : MonoBehaviour {

    public Transform spotSmall;
    public Transform spotMedium;
    public Transform spotBig;

    public Transform actionSmall;
    public Transform actionMedium;
    public Transform actionBig;

    public GameObject taburete;
    public GameObject mediumStand;
}
