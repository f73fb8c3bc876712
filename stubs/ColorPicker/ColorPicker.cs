// Stand-in for ColorPicker (HSV colour-picker UI asset): the picker component keeps the colour it shows.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    public Color CurrentColor { get; set; }
}
