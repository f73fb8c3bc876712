// Stand-in for the engine's object copy behind Object.Instantiate (engine): clones a GameObject tree with its
// components and their serialized field values; references into the cloned tree point at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.Internal
{
    public static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = NewInstance(original.GetType());
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.m_Name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map, 0);
            root.m_Name = src.m_Name + "(Clone)";
            if (parent != null) root.m_Transform.SetParent(parent, worldSpace && pos == null);
            if (pos.HasValue) { root.m_Transform.position = pos.Value; root.m_Transform.rotation = rot.Value; }
            root.SetActive(src.m_ActiveSelf);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = src.m_Transform is RectTransform ? new GameObject(src.m_Name, typeof(RectTransform)) : new GameObject(src.m_Name);
            map[src] = go; map[src.m_Transform] = go.m_Transform;
            if (parent == null) go.m_ActiveSelf = false;
            else go.m_Transform.SetParent(parent, false);
            CopyFields(src, go, map, 0);
            if (parent == null) go.m_ActiveSelf = false;
            CopyFields(src.m_Transform, go.m_Transform, map, 0);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = EngineRuntime.AddComponentRaw(go, c.GetType());
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in src.m_Transform.m_Children.ToArray()) CloneTree(child.m_GameObject, go.m_Transform, map, pairs);
            return go;
        }

        static Object NewInstance(Type t)
        {
            try { return (Object)Activator.CreateInstance(t, true); }
            catch (MissingMethodException)
            {
                var o = (Object)RuntimeHelpers.GetUninitializedObject(t);
                o.m_InstanceID = Object.NextId();
                return o;
            }
        }

        /// <summary>True for a field the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.</summary>
        public static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        public static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !IsCollection(t.GetElementType()) && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { Type e = t.GetGenericArguments()[0]; return !IsCollection(e) && IsSerializableType(e); }
            if (t.Assembly == s_Engine && t.IsValueType) return true;
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            return t.IsSerializable && !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }
        static bool IsCollection(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly != s_Engine && !IsSerializedField(f)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
                }
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            Type vt = v?.GetType();   // a serializable struct of the project is copied field by field (its references into the clone)
            if (v == null || v is string || vt.IsValueType && (vt.IsEnum || !vt.IsSerializable || vt.Assembly == s_Engine || vt.Namespace?.StartsWith("System") == true)) return v;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            // Past this depth the stub hands back the original instance, so the clone and its
            // source share it. Unity copies serialized plain classes by value and does not share
            // them between an original and its clone.
            if (depth > 7) return v;
            Type t = vt;
            if (v is Array arr)
            {
                Array n = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is UnityEventBase)
            {
                object e = Activator.CreateInstance(t, true);   // without the runtime listeners; the persistent calls are copied
                CopyFields(v, e, map, depth + 1);
                return e;
            }
            if (t.IsGenericType && v is IList list && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(CloneValue(e, map, depth + 1));
                return n;
            }
            if (t.IsGenericType && v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) n[e.Key] = CloneValue(e.Value, map, depth + 1);
                return n;
            }
            if (t.IsSerializable && t.Namespace?.StartsWith("System") != true && !typeof(Delegate).IsAssignableFrom(t))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); } catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
