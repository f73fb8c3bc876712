/*
 * Keeps one shared cursor state and shows it either as the hardware mouse cursor or, under gamepad
 * control, as a sprite handed to UIBoxCursorPad. The first read of instance builds the object, and
 * its constructor loads one texture and one sprite per image from Resources into static fields.
 * SetCursor maps a CursorType to the matching image for the active input mode and skips the work
 * when the type is unchanged. SetCursorGUI keeps its own separate state and feeds
 * GamepadGUIController.
 */
using UnityEngine;

public class GameCursor
{
    /// <summary>
    /// Resources folder prefixes; the constructor appends each image name to these.
    /// </summary>
    private static string pathCursor = "GUI/Cursor/";
    private static string pathSprite = "GUI/CursorSprite/";

    /// <summary>
    /// GRAB_CENTERED has no image of its own, and SetCursor draws it with the grab texture or
    /// sprite.
    /// </summary>
    public enum CursorType
    {
        NORMAL = 0,
        LOAD,
        CLICK,
        PAN,
        ZOOM,
        ROTATE,
        GRAB,
        BIN,
        DRAG,
        GRAB_CENTERED,
    }

    static Texture2D normal;
    static Texture2D load;
    static Texture2D click;
    static Texture2D pan;
    static Texture2D zoom;
    static Texture2D rotate;
    static Texture2D grab;
    static Texture2D bin;
    static Texture2D drag;

    static Sprite normalSprite;
    static Sprite loadSprite;
    static Sprite clickSprite;
    static Sprite panSprite;
    static Sprite zoomSprite;
    static Sprite rotateSprite;
    static Sprite grabSprite;
    static Sprite binSprite;
    static Sprite dragSprite;

    static GameCursor _instance;
    /// <summary>
    /// Runs once, from the instance getter, so the static images are only filled after the first
    /// access to instance.
    /// </summary>
    private GameCursor()
    {
        normal = Resources.Load<Texture2D>(pathCursor + "normal");
        load = Resources.Load<Texture2D>(pathCursor + "loading");
        click = Resources.Load<Texture2D>(pathCursor + "interact");
        pan = Resources.Load<Texture2D>(pathCursor + "pan");
        zoom = Resources.Load<Texture2D>(pathCursor + "zoom");
        rotate = Resources.Load<Texture2D>(pathCursor + "rotate");
        grab = Resources.Load<Texture2D>(pathCursor + "grab");
        bin = Resources.Load<Texture2D>(pathCursor + "bin");
        drag = Resources.Load<Texture2D>(pathCursor + "drag");

        normalSprite = Resources.Load<Sprite>(pathSprite + "normal");
        loadSprite = Resources.Load<Sprite>(pathSprite + "loading");
        clickSprite = Resources.Load<Sprite>(pathSprite + "interact");
        panSprite = Resources.Load<Sprite>(pathSprite + "pan");
        zoomSprite = Resources.Load<Sprite>(pathSprite + "zoom");
        rotateSprite = Resources.Load<Sprite>(pathSprite + "rotate");
        grabSprite = Resources.Load<Sprite>(pathSprite + "grab");
        binSprite = Resources.Load<Sprite>(pathSprite + "bin");
        dragSprite = Resources.Load<Sprite>(pathSprite + "drag");
    }

    /// <summary>
    /// Starts as GRAB, so a first SetCursor(GRAB) without force leaves the image unchanged and only
    /// makes the mouse cursor visible.
    /// </summary>
    private CursorType currentCursor = CursorType.GRAB;


    public static GameCursor instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameCursor();
            }

            return _instance;
        }
    }
    /// <summary>
    /// force reapplies the image even when newCursor equals the current type. In both input modes
    /// the new type is stored before the image is resolved.
    /// </summary>
    public void SetCursor(CursorType newCursor, bool force = false)
    {
        if (currentCursor == GameCursor.CursorType.PAN && newCursor == CursorType.CLICK)
        {
            //la camara no pierde la referencia de hacia donde mirar
            return;
        }

        if ((currentCursor != newCursor) || force)
        {
            currentCursor = newCursor;

            // In gamepad mode the pointer is a UI sprite, so the hardware cursor is neither
            // changed nor shown on this path.
            if (InputEventManager.IsGamePadControlled)
            {
                Sprite s;

                switch (newCursor)
                {
                    case CursorType.LOAD:
                        s = loadSprite;
                        break;
                    case CursorType.CLICK:
                        s = clickSprite;
                        break;
                    case CursorType.PAN:
                        s = panSprite;
                        break;
                    case CursorType.ZOOM:
                        s = zoomSprite;
                        break;
                    case CursorType.ROTATE:
                        s = rotateSprite;
                        break;
                    case CursorType.GRAB:
                        s = grabSprite;
                        break;
                    case CursorType.GRAB_CENTERED:
                        s = grabSprite;
                        break;
                    case CursorType.BIN:
                        s = binSprite;
                        break;
                    case CursorType.DRAG:
                        s = dragSprite;
                        break;
                    default:
                        s = normalSprite;
                        break;
                }

                // The stored type has already changed, so if no pad box exists yet, a later call
                // with the same type will not push the sprite unless force is set.
                if (UIBoxCursorPad.instance != null)
                    UIBoxCursorPad.instance.SetCursor(s);
            }
            else
            {
                Texture2D t;
                switch (newCursor)
                {
                    case CursorType.LOAD:
                        t = load;
                        break;
                    case CursorType.CLICK:
                        t = click;
                        break;
                    case CursorType.PAN:
                        t = pan;
                        break;
                    case CursorType.ZOOM:
                        t = zoom;
                        break;
                    case CursorType.ROTATE:
                        t = rotate;
                        break;
                    case CursorType.GRAB:
                        t = grab;
                        break;
                    case CursorType.GRAB_CENTERED:
                        t = grab;
                        break;
                    case CursorType.BIN:
                        t = bin;
                        break;
                    case CursorType.DRAG:
                        t = drag;
                        break;
                    default:
                        t = normal;
                        break;
                }

                // Hotspot Vector2.zero puts the click point at the texture's top-left corner;
                // setting visible also undoes an earlier HideCursor.
                Cursor.SetCursor(t, Vector2.zero, CursorMode.Auto);
                Cursor.visible = true;
            }
        }
        else
        {
            // Same type requested: no image is reapplied, but in mouse mode the cursor is shown
            // again, which reverses HideCursor.
            if (!InputEventManager.IsGamePadControlled)
                Cursor.visible = true;
        }
    }

    public CursorType getCurrentCursor()
    {
        return currentCursor;
    }

    public void HideCursor()
    {
        Cursor.visible = false;
    }

    /// <summary>
    /// Separate from currentCursor. It defaults to NORMAL (value 0), so a first
    /// SetCursorGUI(NORMAL) sends no sprite.
    /// </summary>
    private CursorType currentCursorGUI;
    public void SetCursorGUI(CursorType newCursor)
    {
        if (instance.currentCursorGUI != newCursor)
        {
            instance.currentCursorGUI = newCursor;

            Sprite mySprite;
            // Only GRAB has its own sprite here; every other type, GRAB_CENTERED included, shows
            // the normal sprite.
            switch (newCursor)
            {
                case CursorType.GRAB:
                    mySprite = grabSprite;
                    break;
                default:
                    mySprite = normalSprite;
                    break;
            }

            if (GamepadGUIController.instance)
                GamepadGUIController.instance.SetImageCursor(mySprite);
        }
    }

}
