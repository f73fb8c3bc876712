// Runs the game the way a player does: loads a scene of the table and executes typed command lines
// (call, click, drop, type, set, key, tap, drag, twist, pinch, gui, wait, show, quit). Program (the console start)
// and the tests both use this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Internal;
using Object = UnityEngine.Object;

namespace Host
{
    public class GamePlayer
    {
        readonly TextWriter m_Echo;
        readonly StringBuilder m_Captured = new StringBuilder();
        const int FramesAfterCommand = 1;
        // Frames over which a drag, twist or pinch moves the fingers; fingers of a twist or pinch this far from its centre.
        const int GestureFrames = 10;
        const float FingerSpread = 200f;
        public bool HasQuit { get; private set; }

        /// <param name="echo">where printed lines also go as they come (e.g. Console.Out); null: only captured</param>
        public GamePlayer(TextWriter echo = null)
        {
            m_Echo = echo;
            EngineRuntime.Reset();
            EngineRuntime.Output = new Tee(this);
            SceneBuilder.Register();
            // The project's input settings: the Action button (InputEventManager.OnAction, a tap on the world) is the
            // left mouse button, which the first finger stands for on a touch screen.
            EngineRuntime.BindButton("Action", "mouse 0");
        }

        class Tee : TextWriter
        {
            readonly GamePlayer m_P;
            public Tee(GamePlayer p) { m_P = p; }
            public override Encoding Encoding => Encoding.UTF8;
            public override void Write(char value) { m_P.m_Captured.Append(value); m_P.m_Echo?.Write(value); }
            public override void Write(string value) { m_P.m_Captured.Append(value); m_P.m_Echo?.Write(value); }
            public override void WriteLine(string value) { Write(value); Write(Environment.NewLine); }
        }

        void Print(string line) => EngineRuntime.Output.WriteLine(line);

        /// <summary>Text printed since the last call to TakeOutput (or Start/Do).</summary>
        public string TakeOutput() { string s = m_Captured.ToString(); m_Captured.Clear(); return s; }

        /// <summary>Loads the scene and runs one frame; returns what was printed.</summary>
        public string Start(string scene = "splashscreen")
        {
            TakeOutput();
            Run(() => UnityEngine.SceneManagement.SceneManager.LoadScene(scene));
            EngineRuntime.Frames(FramesAfterCommand);
            return TakeOutput();
        }

        /// <summary>Runs one command line and the frames after it; returns what was printed.</summary>
        public string Do(string line)
        {
            TakeOutput();
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "call": Run(() => Call(rest)); break;
                case "click":
                    GameObject go = FindByPath(rest);
                    if (go == null) Print("click: no active object at '" + rest + "'");
                    else Run(() => { if (!EngineRuntime.Click(go)) Print("click: nothing handles a click on '" + rest + "'"); });
                    break;
                case "drop": Run(() => Drop(rest)); break;
                case "type":
                    // type Path/To/InputField text: the player types the text into that field, and the edit ends
                    int cut = rest.IndexOf(' ');
                    GameObject field = FindByPath(cut < 0 ? rest : rest.Substring(0, cut));
                    var input = field != null ? field.GetComponent<UnityEngine.UI.InputField>() : null;
                    if (input == null) Print("type: no active InputField at '" + rest + "'");
                    else Run(() => { input.text = cut < 0 ? "" : rest.Substring(cut + 1); input.onEndEdit.Invoke(input.text); });
                    break;
                case "key": EngineRuntime.PressKey(rest); break;
                case "tap": Run(() => Tap(rest)); break;
                case "drag": Run(() => Drag(rest)); break;
                case "twist": Run(() => TwoFingers(rest, "twist DEGREES [X Y]", (deg, f) => Rotate(new Vector2(FingerSpread, 0f), deg * f))); break;
                case "pinch": Run(() => TwoFingers(rest, "pinch FACTOR [X Y]", (factor, f) => new Vector2(FingerSpread * (1f + (factor - 1f) * f), 0f))); break;
                case "wait":
                    EngineRuntime.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "show": Show(); break;
                case "set": Run(() => Set(rest)); break;
                case "gui": Run(() => Gui(rest)); break;
                case "quit": Quit(); return TakeOutput();
                default: Print("unknown command: " + cmd); return TakeOutput();
            }
            if (cmd != "wait" && cmd != "show") EngineRuntime.Frames(FramesAfterCommand);
            if (EngineRuntime.QuitRequested) Quit();
            return TakeOutput();
        }

        public void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            EngineRuntime.Quit();
        }

        static void Run(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // call Type.Method args -----------------------------------------------------------------
        void Call(string rest)
        {
            int sp = rest.IndexOf(' ');
            string target = sp < 0 ? rest : rest.Substring(0, sp);
            List<string> args = sp < 0 ? new List<string>() : Tokenize(rest.Substring(sp + 1));
            int dot = target.LastIndexOf('.');
            if (dot < 0) { Print("call: expected Type.Method"); return; }
            Type type = SceneBuilder.FindType(target.Substring(0, dot));
            string method = target.Substring(dot + 1);
            if (type == null) { Print("call: no type '" + target.Substring(0, dot) + "'"); return; }
            MethodInfo[] candidates = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == method).ToArray();
            MethodInfo chosen = null; object[] values = null;
            foreach (MethodInfo m in candidates.OrderBy(m => m.GetParameters().Length))
                if (TryConvert(m.GetParameters(), args, out values)) { chosen = m; break; }
            if (chosen == null) { Print("call: no public " + type.Name + "." + method + " taking " + args.Count + " argument(s)"); return; }
            object instance = null;
            if (!chosen.IsStatic)
            {
                instance = Object.FindObjectsOfType(type).FirstOrDefault(o => !(o is Behaviour b) || b.isActiveAndEnabled)
                           ?? Object.FindObjectOfType(type);
                if (instance == null) { Print("call: no active " + type.Name); return; }
            }
            object r = chosen.Invoke(instance, values);
            if (r is System.Collections.IEnumerator e && instance is MonoBehaviour mb) mb.StartCoroutine(e);
            else if (chosen.ReturnType != typeof(void)) Print("=> " + (r == null ? "null" : Convert.ToString(r, CultureInfo.InvariantCulture)));
        }

        static List<string> Tokenize(string s)
        {
            var list = new List<string>();
            var cur = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in s)
            {
                if (c == '"') { quoted = !quoted; any = true; continue; }
                if (c == ' ' && !quoted) { if (any) list.Add(cur.ToString()); cur.Clear(); any = false; continue; }
                cur.Append(c); any = true;
            }
            if (any) list.Add(cur.ToString());
            return list;
        }

        static bool TryConvert(ParameterInfo[] ps, List<string> args, out object[] values)
        {
            values = null;
            List<string> a = args;
            if (ps.Length > 0 && a.Count > ps.Length && ps[ps.Length - 1].ParameterType == typeof(string))
                a = a.Take(ps.Length - 1).Append(string.Join(" ", a.Skip(ps.Length - 1))).ToList();
            if (a.Count > ps.Length || ps.Skip(a.Count).Any(p => !p.HasDefaultValue)) return false;
            var result = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (i >= a.Count) { result[i] = ps[i].DefaultValue; continue; }
                Type t = Nullable.GetUnderlyingType(ps[i].ParameterType) ?? ps[i].ParameterType;
                try
                {
                    if (t == typeof(string) || t == typeof(object)) result[i] = a[i];
                    else if (t.IsEnum) result[i] = Enum.Parse(t, a[i], true);
                    else if (t == typeof(bool)) result[i] = bool.Parse(a[i]);
                    else if (t.IsPrimitive || t == typeof(decimal)) result[i] = Convert.ChangeType(a[i], t, CultureInfo.InvariantCulture);
                    else return false;
                }
                catch (Exception) { return false; }
            }
            values = result;
            return true;
        }

        // set / gui -------------------------------------------------------------------------------
        // set Path/To/Slider value: the player drags the slider to that value.
        // gui TEXT: the next OnGUI pass answers true for the GUI button drawn with that text; gui alone lists those drawn.
        void Set(string rest)
        {
            int cut = rest.LastIndexOf(' ');
            GameObject go = cut < 0 ? null : FindByPath(rest.Substring(0, cut));
            var slider = go != null ? go.GetComponent<UnityEngine.UI.Slider>() : null;
            if (slider == null) Print("set: no active Slider at '" + rest + "'");
            else slider.value = float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture);
        }

        void Gui(string rest)
        {
            if (rest.Length == 0) { foreach (string text in EngineRuntime.GUIButtons) Print("[GUI.Button] \"" + text + "\""); return; }
            EngineRuntime.PressGUIButton(rest);
            EngineRuntime.Frame();
            if (!EngineRuntime.GUIPressAnswered) Print("gui: no GUI button '" + rest + "' was drawn");
        }

        // tap / drag / twist / pinch: fingers on the screen, frame by frame ---------------------------

        /// <summary>Runs a gesture: each frame the fingers' positions (the last frame lifts them).</summary>
        static void Fingers(List<Vector2[]> frames)
        {
            EngineRuntime.Touch(frames);
            EngineRuntime.Frames(frames.Count);
        }

        static float[] Numbers(string rest, int min, int max)
        {
            string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i])) return null;
            return parts.Length >= min && parts.Length <= max ? values : null;
        }

        // tap X Y: one finger down and up at that screen point; tap Path/To/Object: at the object's point on screen
        // (its collider's centre, else its position) as the main camera shows it.
        void Tap(string rest)
        {
            float[] xy = Numbers(rest, 2, 2);
            Vector2 point;
            if (xy != null) point = new Vector2(xy[0], xy[1]);
            else
            {
                GameObject go = FindByPath(rest);
                if (go == null) { Print("tap: no active object at '" + rest + "' (or expected tap X Y)"); return; }
                Camera cam = Camera.main;
                if (cam == null) { Print("tap: no main camera"); return; }
                Collider col = go.GetComponent<Collider>();
                Vector3 centre = col is BoxCollider b ? b.center : col is SphereCollider sc ? sc.center : col is CapsuleCollider cc ? cc.center : Vector3.zero;
                Vector3 screen = cam.WorldToScreenPoint(go.transform.TransformPoint(centre));
                if (screen.z <= 0f || screen.x < 0f || screen.y < 0f || screen.x > Screen.width || screen.y > Screen.height)
                {
                    Print("tap: '" + rest + "' is out of the camera's view (screen point " + screen + ")");
                    return;
                }
                point = screen;
                Print("tap: " + rest + " at " + point);
            }
            Fingers(new List<Vector2[]> { new[] { point }, new[] { point } });
        }

        // drag X Y DX DY: one finger down at (X, Y), moved by (DX, DY) over the gesture's frames, then lifted.
        void Drag(string rest)
        {
            float[] a = Numbers(rest, 4, 4);
            if (a == null) { Print("drag: expected drag X Y DX DY"); return; }
            var frames = new List<Vector2[]>();
            for (int i = 0; i <= GestureFrames; i++) frames.Add(new[] { new Vector2(a[0] + a[2] * i / GestureFrames, a[1] + a[3] * i / GestureFrames) });
            frames.Add(frames[frames.Count - 1]);
            Fingers(frames);
        }

        static Vector2 Rotate(Vector2 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        // twist DEGREES [X Y] / pinch FACTOR [X Y]: two fingers on either side of the point (the screen's centre by
        // default), turned by the angle (counter-clockwise) or moved apart by the factor over the gesture's frames.
        // offsetAt(value, f): the second finger's offset from the point when the fraction f (0..1) of the gesture is done.
        void TwoFingers(string rest, string usage, Func<float, float, Vector2> offsetAt)
        {
            float[] a = Numbers(rest, 1, 3);
            if (a == null || a.Length == 2) { Print(usage.Substring(0, usage.IndexOf(' ')) + ": expected " + usage); return; }
            Vector2 centre = a.Length == 3 ? new Vector2(a[1], a[2]) : new Vector2(Screen.width / 2f, Screen.height / 2f);
            var frames = new List<Vector2[]>();
            for (int i = 0; i <= GestureFrames; i++)
            {
                Vector2 off = offsetAt(a[0], i / (float)GestureFrames);
                frames.Add(new[] { centre - off, centre + off });
            }
            frames.Add(frames[frames.Count - 1]);
            Fingers(frames);
        }

        // drop From/Path > To/Path: one finger drags that UI object onto the other: its begin-drag and drag handlers, the
        // drop handler found upwards from the target, then its end-drag handlers.
        void Drop(string rest)
        {
            string[] paths = rest.Split(" > ");
            GameObject from = paths.Length == 2 ? FindByPath(paths[0]) : null, to = paths.Length == 2 ? FindByPath(paths[1]) : null;
            if (from == null || to == null) { Print("drop: expected drop From/Path > To/Path, both active"); return; }
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)
                { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left, pointerEnter = to, dragging = true };
            foreach (var h in from.GetComponents<UnityEngine.EventSystems.IBeginDragHandler>()) h.OnBeginDrag(data);
            foreach (var h in from.GetComponents<UnityEngine.EventSystems.IDragHandler>()) h.OnDrag(data);
            var drop = to.GetComponentInParent<UnityEngine.EventSystems.IDropHandler>();
            if (drop == null) Print("drop: nothing takes a drop on '" + paths[1] + "'"); else drop.OnDrop(data);
            foreach (var h in from.GetComponents<UnityEngine.EventSystems.IEndDragHandler>()) h.OnEndDrag(data);
        }

        // click / show ----------------------------------------------------------------------------
        public static GameObject FindByPath(string path)
        {
            string[] parts = path.Trim().Trim('/').Split('/');
            foreach (GameObject root in EngineRuntime.Roots())
            {
                if (!root.activeInHierarchy || root.name != parts[0]) continue;
                GameObject found = Descend(root, parts, 1);
                if (found != null) return found;
            }
            return null;
        }
        // A part "Name[n]" is the n-th (from 0) active child of that name, e.g. the fourth of a list's boxes: "Box(Clone)[3]".
        static GameObject Descend(GameObject go, string[] parts, int i)
        {
            if (i == parts.Length) return go;
            int bracket = parts[i].EndsWith("]") ? parts[i].LastIndexOf('[') : -1, n = bracket < 0 ? -1 : int.Parse(parts[i].Substring(bracket + 1).TrimEnd(']'));
            foreach (Transform c in go.transform)
                if (c.gameObject.activeInHierarchy && (bracket < 0 ? c.name == parts[i] : c.name == parts[i].Substring(0, bracket) && n-- == 0))
                {
                    GameObject found = Descend(c.gameObject, parts, i + 1);
                    if (found != null) return found;
                }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        void Show()
        {
            foreach (GameObject root in EngineRuntime.Roots())
                if (root.activeInHierarchy) ShowTree(root);
        }
        void ShowTree(GameObject go)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                if (!(c is Behaviour b) || !b.isActiveAndEnabled) continue;
                string kind = KindOf(c.GetType());
                if (kind == null) continue;
                string line = PathOf(go) + " [" + kind + "]";
                if (kind == "Text" || kind == "InputField") line += " \"" + Prop(c, "text") + "\"";
                if (kind == "Toggle") line += " " + (Equals(Prop(c, "isOn"), true) ? "on" : "off");
                if (kind == "Slider") line += " " + Convert.ToString(Prop(c, "value"), CultureInfo.InvariantCulture);
                if (kind != "Text" && Equals(Prop(c, "interactable"), false)) line += " (not interactable)";
                Print(line);
            }
            foreach (Transform t in go.transform)
                if (t.gameObject.activeInHierarchy) ShowTree(t.gameObject);
        }
        static string KindOf(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.UI.Text" || t.FullName == "UnityEngine.UI.Button" || t.FullName == "UnityEngine.UI.Toggle" || t.FullName == "UnityEngine.UI.InputField" || t.FullName == "UnityEngine.UI.Slider") return t.Name;
            return null;
        }
        static object Prop(object o, string name) =>
            o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(o)
            ?? o.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(o);
    }
}
