// Stand-in for the project's missing UtilsColor helpers: HSV/RGB conversion and price labels
// coloured by whether the player can pay them.
using UnityEngine;
using UnityEngine.UI;

public static class UtilsColor
{
    /// <summary>Hue, saturation and value (each 0-1) of a colour.</summary>
    public static void RGBToHSV(Color c, out float h, out float s, out float v)
    {
        Color.RGBToHSV(c, out h, out s, out v);
    }

    /// <summary>Opaque colour of a hue, saturation and value (each 0-1).</summary>
    public static Color HSVToRGB(float h, float s, float v)
    {
        return Color.HSVToRGB(h, s, v);
    }

    /// <summary>Writes the price as money; red when the player has less money than it, else white.</summary>
    public static void SetPriceAndColor(Text text, double price)
    {
        text.text = LocaleManager.formatMoney(price, 0);
        text.color = Engine.Get().Money < price ? Color.red : Color.white;
    }
}
