// Stand-in for UnityEngine.UI graphics (Unity UI): Graphic, Image, RawImage, Text, Shadow/Outline, Mask and
// CanvasScaler hold their state (sprite, colour, fill, text...); nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public virtual Material material { get; set; }
        /// <summary>
        /// Unity gives its default white texture when there is none; this gives null, as Image and
        /// RawImage also do when they have no texture.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum Origin180 { Bottom, Left, Top, Right }

        float m_FillAmount = 1f;
        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public int fillOrigin;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { Sprite s = overrideSprite ?? sprite; return s != null ? s.texture : null; } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public override Texture mainTexture { get { return texture; } }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }

    public class Mask : UIBehaviour
    {
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}
