// Stand-in for the project's missing UtilsColor helpers: HSV/RGB conversion and price labels
// coloured by whether the player can pay them.
using UnityEngine;
using UnityEngine.UI;

public static class UtilsColor
{
    /// <summary>Hue, saturation and value (each 0-1) of a colour.</summary>
    public static void RGBToHSV(Color c, out float h, out float s, out float v)
    {
        float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
        float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
        float d = max - min;
        v = max;
        s = max > 0f ? d / max : 0f;
        if (d == 0f)
            h = 0f;
        else if (max == c.r)
            h = ((c.g - c.b) / d + (c.g < c.b ? 6f : 0f)) / 6f;
        else if (max == c.g)
            h = ((c.b - c.r) / d + 2f) / 6f;
        else
            h = ((c.r - c.g) / d + 4f) / 6f;
    }

    /// <summary>Opaque colour of a hue, saturation and value (each 0-1).</summary>
    public static Color HSVToRGB(float h, float s, float v)
    {
        float h6 = (h - Mathf.Floor(h)) * 6f;
        int sector = (int)h6 % 6;
        float f = h6 - Mathf.Floor(h6);
        float p = v * (1f - s), q = v * (1f - s * f), t = v * (1f - s * (1f - f));
        switch (sector)
        {
            case 0: return new Color(v, t, p, 1f);
            case 1: return new Color(q, v, p, 1f);
            case 2: return new Color(p, v, t, 1f);
            case 3: return new Color(p, q, v, 1f);
            case 4: return new Color(t, p, v, 1f);
            default: return new Color(v, p, q, 1f);
        }
    }

    /// <summary>Writes the price as money; red when the player has less money than it, else white.</summary>
    public static void SetPriceAndColor(Text text, double price)
    {
        text.text = LocaleManager.formatMoney(price, 0);
        text.color = Engine.Get().Money < price ? Color.red : Color.white;
    }
}
