// Stand-in for UnityEngine.Resources and TextAsset (engine): files under the repository's Resources/ folder
// (UNITY_RESOURCES_PATH may point elsewhere); text files load as TextAsset, what the host's PrefabBuilder knows
// as its prefab, any other path as a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".xml", ".bytes", ".html", ".htm", ".yaml", ".fnt", ".md", ".tsv" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_Root;

        internal static void ClearCache() { s_Cache.Clear(); s_Root = null; }

        public static string RootPath
        {
            get
            {
                if (s_Root != null) return s_Root;
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                if (!string.IsNullOrEmpty(env)) return s_Root = env;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (File.Exists(Path.Combine(d.FullName, "Assembly-CSharp.csproj"))) return s_Root = Path.Combine(d.FullName, "Resources");
                return s_Root = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
            }
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(RootPath, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"));
        }
        static bool IsText(string file) => TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string key = path + "|" + type.FullName;
            if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object result = Make(path, type);
            if (result != null) s_Cache[key] = result;
            return result;
        }

        static Object Make(string path, Type type)
        {
            Object built = EngineRuntime.PrefabBuilder?.Invoke(path);
            if (built != null)
            {
                if (type.IsInstanceOfType(built)) return built;
                if (built is GameObject bg && typeof(Component).IsAssignableFrom(type)) return bg.GetComponent(type);
            }
            string name = Path.GetFileName(path);
            string file = FindFile(path);
            if (file != null && IsText(file) && (type == typeof(TextAsset) || type == typeof(Object) || type == typeof(object)))
                return new TextAsset { m_Bytes = File.ReadAllBytes(file), name = name };
            // A path that matches no prefab and no text file returns a blank placeholder of the
            // asked type in this stub, where Unity's Resources.Load returns null. Only a TextAsset
            // request comes back null here.
            if (type == typeof(TextAsset)) return null;
            return Placeholder(name, type);
        }

        /// <summary>A blank object of the asked type (a prefab-like GameObject for components), as missing art is.</summary>
        public static Object Placeholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(object) || type == typeof(GameObject))
                return EngineRuntime.CreateAsset(name, null);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                GameObject go = EngineRuntime.CreateAsset(name, g => g.AddComponent(type));
                return go.GetComponent(type);
            }
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); o.m_InstanceID = Object.NextId(); }
            }
            o.name = name;
            return o;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(RootPath, path);
            var result = new List<Object>();
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal))
                {
                    Object o = Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), systemTypeInstance);
                    if (o != null && systemTypeInstance.IsInstanceOfType(o)) result.Add(o);
                }
            else
            {
                // Not a folder: the asset at that path (a blank placeholder where its art is missing; asked untyped,
                // a texture, as what is loaded whole is an image with its sprites).
                Object single = Load(path, systemTypeInstance == typeof(Object) && FindFile(path) == null ? typeof(Texture2D) : systemTypeInstance);
                if (single != null) result.Add(single);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once inside this call, so the request already holds it when
            // returned, unlike Unity, which loads in the background and fills in the asset when
            // the operation completes.
            var req = new ResourceRequest { m_Asset = Load(path, type) };
            EngineRuntime.AddAsync(req);
            return req;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded in this stub: the cache keeps every loaded object, and only an
            // operation object is queued. Unity unloads assets no longer referenced.
            var op = new AsyncOperation();
            EngineRuntime.AddAsync(op);
            return op;
        }
    }
}
