// The engine's player loop, stood in for (engine): keeps the live objects, delivers the messages by name,
// runs coroutines, Invoke, Destroy and scene loads, and advances Time by a fixed step each frame.
//
// Driver API for the host and tests (UnityEngine.Internal.EngineRuntime):
//   Frame()                    run one frame (Start, FixedUpdate, the 2D physics step, Update, Invoke, coroutines, LateUpdate,
//                              end of frame, destroys, async operations and scene loads)
//   Frames(n), RunSeconds(s)   run n frames / enough frames for s seconds at FrameStep
//   FrameStep                  seconds per frame (default 1/30), scaled by Time.timeScale
//   Reset()                    forget every object, coroutine, invoke, scene, input, cache (for tests)
//   SceneBuilder               Func<string,bool>: builds the named scene's objects (false: unknown scene)
//   BuildScenes                scene names in build order (Scene.buildIndex); empty list = accept any name
//   PrefabBuilder              Func<string,Object>: what Resources.Load(path) gives when the host knows it
//   CreateAsset(name, build)   a prefab-like GameObject outside the scene (no messages) built by `build`
//   PressKey(name)             hold a KeyCode (by name) or an input button/axis name down for the next frame
//   Touch(frames)              the fingers on the screen in the next frames: one array of finger positions a
//                              frame (Began on a finger's first frame, Ended on its last, Moved or Stationary)
//   BindButton(name, keys)     the project's input settings: the button is down while one of its keys is
//   Click(go)                  pointer down, up and click on go through ExecuteEvents (true if handled)
//   PressGUIButton(text)       the next OnGUI pass answers true for the GUI button drawn with that text;
//                              GUIButtons: the texts drawn in the last pass; GUIPressAnswered: whether it was drawn
//   AddPersistentCall(e, target, method, args)  wire a call on a UnityEvent as the editor does (kept by copies)
//   Output                     where Debug.* prints (default Console.Out)
//   QuitRequested, Quit()      Application.Quit was called / send OnApplicationQuit
//   FindType(name)             a type by (full) name from Assembly-CSharp, then UnityEngine
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine.Internal
{
    public static class EngineRuntime
    {
        public const string DontDestroyScene = "DontDestroyOnLoad";
        /// <summary>
        /// Each frame advances Time by this fixed value, scaled by Time.timeScale. Unity measures
        /// the real time between frames instead.
        /// </summary>
        public static float FrameStep = 1f / 30f;
        public static Func<string, bool> SceneBuilder;
        public static List<string> BuildScenes = new List<string>();
        public static Func<string, Object> PrefabBuilder;
        public static TextWriter Output = Console.Out;
        public static bool QuitRequested;

        static readonly List<GameObject> s_Live = new List<GameObject>();
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<AsyncOperation, int>> s_AsyncOps = new List<KeyValuePair<AsyncOperation, int>>();
        static readonly List<Action> s_PendingLoads = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int s_BuildingAsset;
        static bool s_InFrame;
        internal static string s_ActiveScene = "";
        internal static float s_LevelLoadTime;

        class InvokeEntry { public MonoBehaviour mb; public string name; public float time, repeat; }

        public static void Reset()
        {
            // As leaving play mode does: every live behaviour gets OnDisable and OnDestroy, so static events
            // and singletons the code clears there do not reach the next run.
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.m_GameObject != null && !b.m_GameObject.m_IsAsset)
                {
                    DisableBehaviour(b);
                    if (b.m_Awoken) { b.m_Awoken = false; SendMessageTo(b, "OnDestroy"); }
                }
            foreach (GameObject g in s_Live) { g.m_Destroyed = true; foreach (Component c in g.m_Components) c.m_Destroyed = true; }
            s_Live.Clear(); s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_Destroys.Clear(); s_AsyncOps.Clear(); s_PendingLoads.Clear();
            s_ActiveScene = ""; s_LevelLoadTime = 0; s_InFrame = false; QuitRequested = false;
            Time.Reset(); Input.Reset(); SceneManager.ClearEvents(); Resources.ClearCache(); PlayerPrefs.ClearCache();
            GUI.Reset(); Screen.SetResolution(1920, 1080, true);
        }

        // Registration ------------------------------------------------------------------------
        internal static void Register(GameObject go)
        {
            if (s_BuildingAsset > 0) { go.m_IsAsset = true; return; }
            go.m_Scene = s_ActiveScene;
            s_Live.Add(go); s_Roots.Add(go);
        }
        internal static void RootChanged(GameObject go, bool isRoot)
        {
            if (go.m_IsAsset) return;
            // An object that becomes a root takes the active scene here. In Unity it stays in the
            // scene it already belonged to.
            if (isRoot) { s_Roots.Add(go); go.m_Scene = s_ActiveScene; } else s_Roots.Remove(go);
        }
        internal static int RootIndex(GameObject go) => s_Roots.IndexOf(go);
        public static IEnumerable<GameObject> Roots() => s_Roots.Where(g => !g.m_Destroyed).ToArray();
        public static IEnumerable<GameObject> LiveObjects() => s_Live.Where(g => !g.m_Destroyed).ToArray();

        public static GameObject CreateAsset(string name, Action<GameObject> build)
        {
            s_BuildingAsset++;
            try { var go = new GameObject(name); build?.Invoke(go); return go; }
            finally { s_BuildingAsset--; }
        }

        public static Type FindType(string name)
        {
            foreach (string asm in new[] { "Assembly-CSharp", "UnityEngine" })
            {
                Assembly a;
                try { a = Assembly.Load(asm); } catch { continue; }
                Type t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name);
                if (t != null) return t;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            bool objects = type == typeof(GameObject) || type == typeof(Object);
            foreach (GameObject g in LiveObjects())
            {
                // the type is checked before the (parent-walking) activity, which only matters for a match
                if (!objects && !g.m_Components.Exists(c => !c.m_Destroyed && type.IsInstanceOfType(c))) continue;
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (objects) { yield return g; if (type == typeof(GameObject)) continue; }
                foreach (Component c in g.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // Components and activation -----------------------------------------------------------
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform)) ReplaceTransform(go);
                return go.m_Transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && go.GetComponent(t) == null && (!t.IsAbstract || typeof(Transform).IsAssignableFrom(t))) AddComponent(go, t);
            if (typeof(UIBehaviour).IsAssignableFrom(type) && !(go.m_Transform is RectTransform)) ReplaceTransform(go);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.m_GameObject = go;
            go.m_Components.Add(comp);
            if (!go.m_IsAsset && comp is Behaviour b)
            {
                s_Behaviours.Add(b);
                if (go.activeInHierarchy) ActivateBehaviour(b);
            }
            return comp;
        }

        internal static Component AddComponentRaw(GameObject go, Type type)
        {
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.m_GameObject = go;
            go.m_Components.Add(comp);
            if (!go.m_IsAsset && comp is Behaviour b) s_Behaviours.Add(b);
            return comp;
        }

        internal static void ReplaceTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            var rt = new RectTransform
            {
                m_GameObject = go, m_Parent = old.m_Parent, m_Children = old.m_Children,
                m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale
            };
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform c in rt.m_Children) c.m_Parent = rt;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
        }

        static void ActivateBehaviour(Behaviour b)
        {
            if (!b.m_Awoken) { b.m_Awoken = true; SendMessageTo(b, "Awake"); }
            if (b.m_Enabled && !b.m_OnEnableCalled && b.IsAlive && b.m_GameObject.activeInHierarchy)
            {
                b.m_OnEnableCalled = true;
                SendMessageTo(b, "OnEnable");
            }
        }
        static void DisableBehaviour(Behaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            SendMessageTo(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.IsAlive || b.m_GameObject.m_IsAsset || !b.m_GameObject.activeInHierarchy || !b.m_Awoken) return;
            if (b.m_Enabled) ActivateBehaviour(b); else DisableBehaviour(b);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool before)
        {
            if (go.m_IsAsset || go.m_Destroyed) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            if (after) ActivateTree(go); else DeactivateTree(go);
        }
        static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && !b.m_Destroyed && go.activeInHierarchy) ActivateBehaviour(b);
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) if (t.m_GameObject.m_ActiveSelf) ActivateTree(t.m_GameObject);
        }
        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && !b.m_Destroyed)
                {
                    DisableBehaviour(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) if (t.m_GameObject.m_ActiveSelf) DeactivateTree(t.m_GameObject);
        }

        // Messages ----------------------------------------------------------------------------
        public static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args) { found = m; break; }
            return s_Methods[key] = found;
        }

        public static bool SendMessageTo(Object target, string name, object arg = null)
        {
            MethodInfo m = arg != null ? FindMethod(target.GetType(), name, 1) ?? FindMethod(target.GetType(), name, 0) : FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        internal static void SendMessage(GameObject[] gos, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in gos)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed) any |= SendMessageTo(c, name, value);
            if (!any && options == SendMessageOptions.RequireReceiver && gos.Length > 0)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Broadcast(string message, Func<Behaviour, bool> filter = null)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
                if (b.m_Enabled && b.m_Awoken && (filter == null || filter(b)) && FindMethod(b.GetType(), message, 0) != null && b.IsAlive && b.m_GameObject.activeInHierarchy)
                    SendMessageTo(b, message);
        }

        // Coroutines --------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!mb.IsAlive || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = mb, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)mb && match(c)) { c.m_Done = true; s_Coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            c.m_WaitFrame = Time.frameCount;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { Finish(c); return; }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (!moved) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                if (y is Coroutine other && other.m_Done) continue;
                c.m_Wait = y;
                if (y is WaitForSeconds ws) c.m_WaitUntil = Time.time + ws.m_Seconds;
                return;
            }
        }
        static void Finish(Coroutine c) { c.m_Done = true; s_Coroutines.Remove(c); }

        static void RunCoroutines(int phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner.IsAlive || !c.m_Owner.m_GameObject.activeInHierarchy) { Finish(c); continue; }
                object w = c.m_Wait;
                bool resume = phase switch
                {
                    0 => w is WaitForFixedUpdate,
                    2 => w is WaitForEndOfFrame,
                    _ => c.m_WaitFrame < Time.frameCount && (w is WaitForSeconds ? Time.time >= c.m_WaitUntil
                        : w is Coroutine o ? o.m_Done : w is AsyncOperation op ? op.isDone
                        : !(w is WaitForFixedUpdate || w is WaitForEndOfFrame))
                };
                if (resume) Step(c);
            }
        }

        // Invoke ------------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) =>
            s_Invokes.Add(new InvokeEntry { mb = mb, name = name, time = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            s_Invokes.RemoveAll(e => e.mb == (object)mb && (name == null || e.name == name));
        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            s_Invokes.Any(e => e.mb == (object)mb && (name == null || e.name == name));
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || Time.time < e.time) continue;
                if (!e.mb.IsAlive) { s_Invokes.Remove(e); continue; }
                if (e.repeat > 0) e.time += e.repeat; else s_Invokes.Remove(e);
                if (FindMethod(e.mb.GetType(), e.name, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
                else SendMessageTo(e.mb, e.name);
            }
        }

        // Destroy -----------------------------------------------------------------------------
        // Whether the object (or one above it) is to be destroyed at the end of this frame.
        internal static bool Destroying(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (s_Destroys.Any(kv => ReferenceEquals(kv.Key, t.gameObject) && kv.Value <= Time.time)) return true;
            return false;
        }
        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add(new KeyValuePair<Object, float>(obj, t <= 0 ? float.MinValue : Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (!go.m_IsAsset && go.activeInHierarchy) DeactivateTree(go);
                var all = go.SelfAndDescendants(true).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) { b.m_Awoken = false; SendMessageTo(b, "OnDestroy"); }
                foreach (GameObject g in all) Forget(g);
                Transform tr = go.m_Transform;
                if (tr.m_Parent != null) tr.m_Parent.m_Children.Remove(tr);
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp is Behaviour b)
                {
                    if (b.IsAlive && b.m_GameObject.activeInHierarchy) DisableBehaviour(b);
                    if (b.m_Awoken) { b.m_Awoken = false; SendMessageTo(b, "OnDestroy"); }
                    s_Behaviours.Remove(b);
                    if (b is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
                }
                comp.m_Destroyed = true;
                comp.m_GameObject?.m_Components.Remove(comp);
                return;
            }
            if (obj is ScriptableObject) SendMessageTo(obj, "OnDestroy");
            obj.m_Destroyed = true;
        }
        static void Forget(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (Component c in g.m_Components)
            {
                c.m_Destroyed = true;
                if (c is Behaviour b) s_Behaviours.Remove(b);
                if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
            }
            s_Live.Remove(g); s_Roots.Remove(g);
        }
        static void RunDestroys()
        {
            foreach (var kv in s_Destroys.ToArray())
                if (kv.Value <= Time.time) { s_Destroys.Remove(kv); DestroyNow(kv.Key); }
        }

        // Scenes ------------------------------------------------------------------------------
        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (s_InFrame) s_PendingLoads.Add(() => DoLoadScene(name, mode));
            else DoLoadScene(name, mode);
        }
        internal static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            // The operation reports 0.9 progress at once. Once allowSceneActivation is set, it
            // completes in the first frame after the one that started it. In Unity, progress
            // climbs from 0 and the load takes as many frames as the scene needs.
            var op = new AsyncOperation { m_Progress = 0.9f };
            op.m_OnDone = () => DoLoadScene(name, mode);
            s_AsyncOps.Add(new KeyValuePair<AsyncOperation, int>(op, Time.frameCount));
            return op;
        }
        internal static void AddAsync(AsyncOperation op) => s_AsyncOps.Add(new KeyValuePair<AsyncOperation, int>(op, Time.frameCount));
        internal static bool SceneKnown(string name) => BuildScenes.Count == 0 || BuildScenes.Contains(name);

        static void DoLoadScene(string name, LoadSceneMode mode)
        {
            if (!SceneKnown(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (GameObject root in Roots())
                    if (root.m_Scene != DontDestroyScene) DestroyNow(root);
            s_ActiveScene = name;
            s_LevelLoadTime = Time.time;
            if (SceneBuilder != null && !SceneBuilder(name)) Debug.LogWarning("Scene '" + name + "' has no entry in the scene table: it is empty.");
            SceneManager.RaiseSceneLoaded(new Scene(name), mode);
        }

        static void RunAsyncOps()
        {
            foreach (var kv in s_AsyncOps.ToArray())
                if (kv.Value < Time.frameCount && kv.Key.allowSceneActivation) { s_AsyncOps.Remove(kv); kv.Key.Complete(); }
        }

        // Frames ------------------------------------------------------------------------------
        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.Advance(FrameStep);
                Input.BeginFrame();
                foreach (Behaviour b in s_Behaviours.ToArray())
                    if (!b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; SendMessageTo(b, "Start"); }
                if (Time.timeScale > 0)
                {
                    // FixedUpdate and the 2D physics step run exactly once per frame here, using
                    // the frame's deltaTime. Unity runs them zero or more times a frame, in steps
                    // of Time.fixedDeltaTime.
                    Broadcast("FixedUpdate", b => b.m_Started);
                    Physics2D.Step(Time.deltaTime);
                    RunCoroutines(0);
                }
                Broadcast("Update", b => b.m_Started);
                RunInvokes();
                RunCoroutines(1);
                Broadcast("LateUpdate", b => b.m_Started);
                // OnGUI is sent once per frame here. Unity calls it several times a frame, once
                // for each GUI event such as layout and repaint.
                Broadcast("OnGUI", b => b.m_Started);
                GUI.EndPass();
                RunCoroutines(2);
                RunDestroys();
                RunAsyncOps();
            }
            finally { s_InFrame = false; }
            var loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (Action load in loads) load();
        }
        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        public static void RunSeconds(float seconds) => Frames(Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4)));

        public static void Quit() => Broadcast("OnApplicationQuit");

        // Input and clicks --------------------------------------------------------------------
        public static void PressKey(string name) => Input.Feed(name);
        public static void Touch(IEnumerable<Vector2[]> frames) => Input.FeedTouches(frames);
        public static void BindButton(string name, params string[] keys) => Input.s_Buttons[name] = keys;

        public static void AddPersistentCall(UnityEngine.Events.UnityEventBase e, Object target, MethodInfo method, object[] args) =>
            e.m_PersistentCalls.Add(new UnityEngine.Events.PersistentCall { m_Target = target, m_Method = method, m_Arguments = args });

        public static void PressGUIButton(string text) => GUI.Press(text);
        public static IEnumerable<string> GUIButtons => GUI.s_Drawn;
        public static bool GUIPressAnswered => GUI.s_Unanswered == null;

        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerPress = go, pointerEnter = go, rawPointerPress = go };
            // A handler may destroy the object it was clicked on (a list rebuilt): it still handled the click.
            bool any = (object)ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) != null;
            any |= (object)ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler) != null;
            any |= (object)ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler) != null;
            return any;
        }
    }
}
