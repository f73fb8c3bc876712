// Builds the scenes and prefabs of the scene table the way the engine's loader does: objects are created
// inactive, components added, serialized fields filled, then the roots are activated (Awake, OnEnable).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Internal;
using Object = UnityEngine.Object;

namespace Host
{
    public static class SceneBuilder
    {
        const int MaxDepth = 2;
        static readonly HashSet<string> s_Reported = new HashSet<string>();
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        /// <summary>Fields the table sets (to a value or to None): the filling leaves them as set.</summary>
        static readonly HashSet<(Component, string)> s_Set = new HashSet<(Component, string)>();

        /// <summary>Hooks the table into the engine stand-in: scene builder, build order, prefab builder.</summary>
        public static void Register()
        {
            EngineRuntime.BuildScenes = new List<string>(Scenes.BuildOrder.Union(Scenes.Table.Keys));
            EngineRuntime.SceneBuilder = BuildScene;
            EngineRuntime.PrefabBuilder = BuildPrefab;
        }

        /// <summary>A type by (full) name: Assembly-CSharp, then UnityEngine, then any loaded assembly (tests).</summary>
        public static Type FindType(string typeName) => EngineRuntime.FindType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => a.GetType(typeName)).FirstOrDefault(x => x != null);

        public static Type Resolve(string typeName)
        {
            Type t = FindType(typeName);
            if (t == null && s_Reported.Add(typeName)) Debug.LogWarning("Scene table: type '" + typeName + "' not found, skipped.");
            return t;
        }

        public static bool BuildScene(string name)
        {
            if (!Scenes.Table.TryGetValue(name, out Obj[] roots)) return false;
            var made = new List<GameObject>();
            s_Depth++;
            var rootObjects = roots.Select(r => Create(r, null, made)).ToList();
            Built();
            Fill(made);
            for (int i = 0; i < roots.Length; i++) rootObjects[i].SetActive(roots[i].Active);
            return true;
        }

        static Object BuildPrefab(string path) => Scenes.Prefabs.TryGetValue(path, out Obj spec) ? (Object)AssetFor(spec, typeof(GameObject))
            : Scenes.Assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>A prefab that a scene field points at (not loaded through Resources): the root object or its component of that type.</summary>
        static object AssetFor(Obj spec, Type fieldType)
        {
            GameObject go = EngineRuntime.CreateAsset(spec.Name, g =>
            {
                var made = new List<GameObject> { g };
                s_Depth++;
                Populate(g, spec, made);
                Built();
                Fill(made);
                g.SetActive(spec.Active);
            });
            return As(go, fieldType);
        }

        // What a field of that type gets from go (the object itself or its component); which scene object fits a field by name.
        static object As(GameObject go, Type type) => go == null ? null : type == typeof(GameObject) || type == typeof(Object) ? go : (object)go.GetComponent(type);
        static bool Fits(GameObject g, string name, Type type) => g.name == name && (type == typeof(GameObject) || g.GetComponent(type) != null);

        /// <summary>An array (or List) field set to objects of the scene: each is made a child of go; the array holds them (or their component of the element type).</summary>
        static object Children(Obj[] specs, GameObject go, Type arrayType, List<GameObject> made)
        {
            Type e = arrayType.IsArray ? arrayType.GetElementType() : arrayType.GetGenericArguments()[0];
            Array a = Array.CreateInstance(e, specs.Length);
            for (int i = 0; i < specs.Length; i++)
            {
                GameObject child = Create(specs[i], go.transform, made);
                a.SetValue(typeof(Object).IsAssignableFrom(e) ? As(child, e) : Element(e, specs[i], child, made), i);
            }
            return arrayType.IsArray ? a : Activator.CreateInstance(arrayType, a);
        }

        /// <summary>An element of a serializable struct or class (a row of a screen): its fields get the row's own values (an array
        /// of objects, made below the child), else the objects of their names below the child.</summary>
        static object Element(Type e, Obj spec, GameObject child, List<GameObject> made)
        {
            object o = Activator.CreateInstance(e);
            foreach (KeyValuePair<string, object> v in spec.Values)
                if (v.Value is Obj[] many && e.GetField(v.Key) is FieldInfo f) f.SetValue(o, Children(many, child, f.FieldType, made));
            FillObject(o, child, made, made.SelectMany(g => g.GetComponents<Component>()).ToList(), 0);
            return o;
        }

        static GameObject Create(Obj spec, Transform parent, List<GameObject> made)
        {
            var go = new GameObject(spec.Name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            made.Add(go);
            Populate(go, spec, made);
            if (parent != null) go.SetActive(spec.Active);
            return go;
        }

        static void Populate(GameObject go, Obj spec, List<GameObject> made)
        {
            if (spec.Tag != null) go.tag = spec.Tag;
            var settings = new List<KeyValuePair<Component, string>>();
            foreach (string c in spec.Components)
            {
                int paren = c.IndexOf('(');
                Type t = Resolve(paren < 0 ? c : c.Substring(0, paren));
                Component added = t != null ? go.AddComponent(t) : null;
                if (added != null && paren >= 0) settings.Add(new KeyValuePair<Component, string>(added, c.Substring(paren + 1).TrimEnd(')')));
            }
            foreach (KeyValuePair<string, object> v in spec.Values)
                foreach (Component c in go.GetComponents<Component>())
                {
                    FieldInfo f = null;   // a private field of a base class too (Renderer.m_Shared on a MeshRenderer)
                    for (Type t = c.GetType(); f == null && t != null; t = t.BaseType) f = t.GetField(v.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f == null) continue;
                    s_Set.Add((c, v.Key));
                    f.SetValue(c, v.Value is Obj asset ? AssetFor(asset, f.FieldType) : v.Value is Obj[] many ? Children(many, go, f.FieldType, made)
                        : v.Value is Func<object> make ? make() : v.Value);   // made when built: a value holding loaded assets
                }
            foreach (Obj child in spec.Children) Create(child, go.transform, made);
            foreach (var s in settings)
                foreach (string assignment in s.Value.Split(','))
                {
                    int eq = assignment.IndexOf('=');
                    Assign(s.Key, assignment.Substring(0, eq).Trim(), assignment.Substring(eq + 1).Trim());
                }
        }

        /// <summary>
        /// A value the scene gives a field (as the editor's inspector does): "@" the object itself (or its component of
        /// the field's type), "@Path/From/Here" an object below, each "../" a step up (an array: "@A|@B"), "*" every component of the element type below (arrays,
        /// lists), "Type.Method[:arg]" a listener on a UnityEvent (the nearest such component upwards, else the first under
        /// the same root; an arg "@..." is that object, from the event's owner), else a plain value.
        /// </summary>
        static void Assign(Component c, string field, string value)
        {
            FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) { Debug.LogWarning("Scene table: no field " + c.GetType().Name + "." + field); return; }
            Type type = f.FieldType;
            if (typeof(UnityEventBase).IsAssignableFrom(type)) { AddListener(f.GetValue(c), c.transform, value); return; }
            if (value == "*" || value.StartsWith("@") && (type.IsArray || type.IsGenericType))   // "@A|@B": those objects below, in order
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] all = value == "*" ? c.GetComponentsInChildren(element, true)
                    : value.Split('|').Select(p => As(c.transform.Find(p.Substring(1))?.gameObject, element)).ToArray();
                Array arr = Array.CreateInstance(element, all.Length);
                Array.Copy(all, arr, all.Length);
                f.SetValue(c, type.IsArray ? arr : Activator.CreateInstance(type, arr));
                return;
            }
            if (value.StartsWith("@"))
            {
                Transform tr = Below(c.transform, value.Substring(1));
                f.SetValue(c, As(tr == null ? null : tr.gameObject, type));
                return;
            }
            f.SetValue(c, Convert(value, type));
        }

        /// <summary>The object at that path from t (itself for ""), each leading "../" a step up.</summary>
        static Transform Below(Transform t, string path) => path.StartsWith("../") ? Below(t.parent, path.Substring(3)) : path.Length == 0 ? t : t.Find(path);

        static object Convert(string value, Type type) =>
            type == typeof(RuntimeAnimatorController) ? Controller(value)
            : type.IsEnum ? Enum.Parse(type, value, true) : type == typeof(string) ? value
            : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>"state>Function;...": an animator controller whose states' clips (1 s) end with an animation
        /// event calling that function, as the editor's clips do; "state<trigger": the trigger leads to that state;
        /// "state=>next": once its clip has played, the state leads to the next.</summary>
        public static RuntimeAnimatorController Controller(string value) => new RuntimeAnimatorController
        {
            animationClips = value.Split(';').Where(x => !x.Contains('<')).Select(x => x.Split(new[] { "=>" }, StringSplitOptions.None)[0].Split('>'))
                .Select(x => new AnimationClip
            {
                name = x[0],
                events = x.Length > 1 ? new[] { new AnimationEvent { functionName = x[1], time = 1f } } : new AnimationEvent[0],
            }).ToArray(),
            transitions = value.Split(';').Where(x => x.Contains('<')).Select(x => x.Split('<')).ToDictionary(x => x[1], x => x[0]),
            exits = value.Split(';').Where(x => x.Contains("=>")).Select(x => x.Split(new[] { "=>" }, StringSplitOptions.None)).ToDictionary(x => x[0], x => x[1]),
        };

        // A listener whose target is not above its event's owner targets that component elsewhere under the same root (as the
        // editor may wire any object of the scene or prefab): it is wired once the outermost scene or prefab is built.
        static int s_Depth;
        static readonly List<Action> s_Late = new List<Action>();
        static void Built()
        {
            if (--s_Depth > 0) return;
            List<Action> late = new List<Action>(s_Late);
            s_Late.Clear();
            foreach (Action a in late) a();
        }

        static void AddListener(object unityEvent, Transform from, string value)
        {
            string[] parts = value.Split(':');
            int dot = parts[0].LastIndexOf('.');
            Type targetType = Resolve(parts[0].Substring(0, dot));
            Component target = null;
            for (Transform t = from; t != null && target == null; t = t.parent) target = t.GetComponent(targetType);
            if (target == null && s_Depth > 0) { s_Late.Add(() => AddListener(unityEvent, from, value)); return; }
            if (target == null) target = from.root.GetComponentInChildren(targetType, true);
            MethodInfo m = targetType.GetMethods().First(x => x.Name == parts[0].Substring(dot + 1) && x.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
            Type arg = parts.Length > 1 ? m.GetParameters()[0].ParameterType : null;
            object[] args = parts.Length > 1 ? new[] { parts[1].StartsWith("@") ? As(Below(from, parts[1].Substring(1)).gameObject, arg) : Convert(parts[1], arg) } : new object[0];
            EngineRuntime.AddPersistentCall((UnityEventBase)unityEvent, target, m, args);
        }

        /// <summary>Fills the unassigned serialized fields of the project's components on these objects.</summary>
        public static void Fill(List<GameObject> scene)
        {
            var comps = scene.SelectMany(g => g.GetComponents<Component>()).ToList();
            foreach (Component c in comps)
                if (IsProject(c.GetType())) FillObject(c, c.gameObject, scene, comps, 0); else FillByName(c, scene);
        }

        /// <summary>Engine components (ScrollRect.content...): an unassigned reference gets the scene object of the field's name.</summary>
        static void FillByName(Component c, List<GameObject> scene)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = f.FieldType;
                if (!(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) || f.GetValue(c) is Object uo && uo != null) continue;
                GameObject named = scene.FirstOrDefault(g => Fits(g, f.Name, type));
                if (named != null) f.SetValue(c, As(named, type));
            }
        }

        static bool IsProject(Type t) => t.Assembly != s_Engine && !t.Assembly.GetName().Name.StartsWith("System");

        static void FillObject(object target, GameObject owner, List<GameObject> scene, List<Component> comps, int depth)
        {
            for (Type t = target.GetType(); t != null && IsProject(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerializedField(f) || (target is Component sc && s_Set.Contains((sc, f.Name)))) continue;
                    object v = f.GetValue(target);
                    if (v is Object uo ? uo != null : v != null)
                    {
                        if (depth < 4 && v != null && !(v is Object) && !(v is string) && !(v is IEnumerable) && !f.FieldType.IsEnum && IsProject(f.FieldType))
                        {
                            FillObject(v, owner, scene, comps, depth + 1);
                            if (f.FieldType.IsValueType) f.SetValue(target, v);   // a serializable struct is filled in its boxed copy
                        }
                        continue;
                    }
                    object filled = Make(f.FieldType, f.Name, owner, scene, comps, depth);
                    if (filled != null) f.SetValue(target, filled);
                }
        }

        static object Make(Type type, string fieldName, GameObject owner, List<GameObject> scene, List<Component> comps, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return type.IsAbstract ? null : Activator.CreateInstance(type, true);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                bool isTransform = typeof(Transform).IsAssignableFrom(type);
                GameObject named = scene.Where(g => Fits(g, fieldName, type))
                    .OrderBy(g => g.transform.IsChildOf(owner.transform) ? 0 : 1).FirstOrDefault();   // the owner's own child first
                if (named != null) return As(named, type);
                if (!isTransform && type != typeof(GameObject))
                {
                    var found = comps.Where(c => type.IsInstanceOfType(c)).ToList();
                    if (found.Count == 1) return found[0];
                }
                if (depth >= MaxDepth || (type.IsAbstract && !isTransform)) return null;
                var child = new GameObject(fieldName);
                child.transform.SetParent(owner.transform, false);
                if (type == typeof(RectTransform)) child.AddComponent<RectTransform>();
                if (type == typeof(GameObject)) return child;
                Component comp = isTransform ? child.transform : child.GetComponent(type) ?? child.AddComponent(type);
                if (IsProject(type)) FillObject(comp, child, scene, comps, depth + 1);
                return comp;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.IsAbstract ? null : ScriptableObject.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type)) return type.IsAbstract ? null : Resources.Placeholder(fieldName, type);
            if (!type.IsValueType && !type.IsAbstract && Cloner.IsSerializableType(type))
            {
                object o;
                try { o = Activator.CreateInstance(type, true); } catch (MissingMethodException) { return null; }
                if (depth < 4) FillObject(o, owner, scene, comps, depth + 1);
                return o;
            }
            return null;
        }
    }
}
