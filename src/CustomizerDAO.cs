/*
 * Static helpers over ClothDAO that translate between avatar pieces, cloth records and Unity
 * colors. Cloth lookups filter ClothDAO.GetCloth results by sex, model and variation, and color
 * strings go through hexToColor. GetColors and GetColorsCloth use the same filter and skip rule,
 * so entry i of one describes entry i of the other.
 */
using UnityEngine;
using DAO;
using System.Collections.Generic;
public static class CustomizerDAO
{
    public enum ClothType
    {
        torso = 0,
        shoes = 1,
        mouth = 2,
        legs = 3,
        head = 4,
        hair = 5,
        eyes = 6,
        eyebrows = 7,
        skin = 8,
        headset = 9,
        beard = 10,
        piercing = 11,
        glasses = 12,
        hat = 13,
        neck = 14,
        suit = 15
    }

    public enum Sex
    {
        Male = 0,
        Female = 1,
        Both = 2
    }

    /// <summary>
    /// Filled on the first read of ClothDataValuesHelper and reused afterwards, so every caller
    /// gets the same array instance.
    /// </summary>
    private static ClothType[] _clothDataValuesHelper = null;
    public static ClothType[] ClothDataValuesHelper
    {
        get
        {
            if (_clothDataValuesHelper == null)
            {
                _clothDataValuesHelper = (ClothType[])EnumUtil.GetValues<ClothType>();
            }
            return _clothDataValuesHelper;
        }
    }

    public class MyClothTypeComparer : IEqualityComparer<ClothType>
    {
        public MyClothTypeComparer()
        {
            
        }

        public bool Equals(ClothType x, ClothType y)
        {
            return x == y;
        }

        /// <summary>
        /// Uses the enum's integer value, so equal values always hash alike.
        /// </summary>
        public int GetHashCode(ClothType x)
        {
            return (int)x;
        }
    }

    /// <summary>
    /// Returns 0 when ClothDAO finds no matching cloth, so 0 means none.
    /// </summary>
    public static int GetClothIDFromAvatarPieceOld(Avatar_piece piece, int sex)
    {
        Cloth_item cloth = ClothDAO.GetClothByPieceOld(piece, sex);
        if (cloth != null)
            return (int)cloth.Id;
        else
            return 0;
    }

    public static Color hexToColor(string hex)
    {
        // Checked before the length test, because "0" is shorter than six characters and would
        // otherwise come back white.
        if (hex == "0")
            hex = "000000";
        if (string.IsNullOrEmpty(hex))
            return Color.white;
        // The length is tested before '#' is removed. "#FF8000" (7 characters) passes and parses
        // to r=255, g=128, b=0, a=255, while "#FFF" returns white. Non-hex digits make byte.Parse
        // throw.
        if (hex.Length < 6)
            return Color.white;
        hex = hex.Replace("#", string.Empty);
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }

    public static string ColorToHex(Color32 color)
    {
        // Alpha is dropped, so a color read back through hexToColor is opaque.
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");

    }

    public static Color[] GetColors(ClothType t, AvatarData.ESex sex, int model, int variation)
    {
        List<Color> cs = new List<Color>();
        List<Cloth_item> clothes = ClothDAO.GetCloth(t);
        List<Cloth_item> clothes_sex = clothes.FindAll(c => (c.Sex == (int)sex) && (c.Model == model) && (c.Variation == variation));
        for (int i = 0; i < clothes_sex.Count; i++)
        {
            // Only empty strings are skipped, so a null Color_hex reaches hexToColor and yields
            // white.
            if (clothes_sex[i].Color_hex == string.Empty)
                continue;
            cs.Add(hexToColor(clothes_sex[i].Color_hex));
        }
        return cs.ToArray();
    }

    public static Cloth_item[] GetColorsCloth(ClothType t, AvatarData.ESex sex, int model, int variation)
    {
        List<Cloth_item> clothes = new List<Cloth_item>();
        List<Cloth_item> temp = ClothDAO.GetCloth(t);
        List<Cloth_item> clothes_sex = temp.FindAll(c => (c.Sex == (int)sex) && (c.Model == model) && (c.Variation == variation));
        for (int i = 0; i < clothes_sex.Count; i++)
        {
            if (clothes_sex[i].Color_hex == string.Empty)
                continue;
            clothes.Add(clothes_sex[i]);
        }
        return clothes.ToArray();
    }

    public static Object GetObjectAtPath(string path)
    {
        // Resources.Load returns null when nothing is at path.
        return Resources.Load(path, typeof(Object));
    }
}
