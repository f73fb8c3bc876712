/*
 * Reports whether the screen's physical width, worked out from pixels and DPI, is under 20 cm.
 */
using UnityEngine;

public class ScreenSizeChecker : MonoBehaviour
{
    public static bool isSmallScreen()
    {
        float dpi = Screen.dpi;
        float widthCm = (float)Screen.width / dpi * 2.54f;
        return widthCm < 20f;
    }
}
