using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only inspector references; it has no behaviour of its own.
/// </summary>
public class IntroCinematicPS4Controller : MonoBehaviour
{
     public Camera cam;

    public Image videoImage;
    public Canvas canvas;

    public string MoviePath;
    public GameObject skipButton;
}
