// Stand-in for assorted UnityEngine types (engine): immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin:
// no drawing; EngineRuntime calls OnGUI once a frame and a button answers true in the pass after the host pressed
// its text), Handheld movies (nothing plays), Cursor, the on-screen keyboard,
// WWW/WWWForm (never reach a network: a request fails at once) and UnityException.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public class UnityException : System.Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static Texture2D texture { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
    }

    public class TouchScreenKeyboard
    {
        public string text = "";
        public bool done;
        public bool active;
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public Font font;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { name = other.name; normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background }; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; font = other.font; }
        public float lineHeight { get { return fontSize > 0 ? fontSize + 3 : 16f; } }
    }

    public class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s;
            if (!m_Styles.TryGetValue(styleName, out s)) m_Styles[styleName] = s = new GUIStyle { name = styleName };
            return s;
        }
    }

    public static class GUI
    {
        static GUISkin s_Skin;
        // The text of the button the host pressed (answered by the next pass), and the button texts drawn in this pass.
        static string s_Press;
        static List<string> s_Drawing = new List<string>();
        internal static string s_Unanswered;
        internal static List<string> s_Drawn = new List<string>();

        public static GUISkin skin { get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); } set { s_Skin = value; } }
        public static bool Button(Rect position, string text) { return Draw(text); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Draw(text); }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }

        internal static bool Draw(string text)
        {
            s_Drawing.Add(text);
            if (s_Press == null || s_Press != text) return false;
            s_Press = null;
            return true;
        }
        internal static void Press(string text) { s_Press = text; }
        internal static void Reset() { s_Press = s_Unanswered = null; s_Drawing.Clear(); s_Drawn = new List<string>(); }
        // After every OnGUI of the frame: a press no button answered is dropped (kept in s_Unanswered).
        internal static void EndPass()
        {
            s_Drawn = s_Drawing;
            s_Drawing = new List<string>();
            s_Unanswered = s_Press;
            s_Press = null;
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return GUI.Draw(text); }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, System.Text.Encoding.UTF8.GetBytes(value ?? ""))); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
        public byte[] data { get { var ms = new System.IO.MemoryStream(); foreach (var f in m_Fields) ms.Write(f.Value, 0, f.Value.Length); return ms.ToArray(); } }
    }

    // A request that reaches no network: it is done at once, with an error.
    public class WWW : System.IDisposable
    {
        public string url { get; private set; }
        public WWW(string url) { this.url = url; }
        public WWW(string url, WWWForm form) { this.url = url; }
        public bool isDone { get { return true; } }
        public string error { get { return "Cannot connect to destination host (no network in this build)"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public float progress { get { return 1f; } }
        public float uploadProgress { get { return 0f; } }
        public void Dispose() { }
    }
}
