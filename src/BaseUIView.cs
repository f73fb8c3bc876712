/*
 * Empty MonoBehaviour base, so each view can find its UI panel with GetComponent<BaseUIView>.
 */
using UnityEngine;

public class BaseUIView : MonoBehaviour
{
}
