// Stand-in for UnityEngine.GameObject (engine): a real object with components, tag, layer and active state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal string m_Scene;
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer in this stub, whereas Unity accepts only layers 0 to 31 and
        /// logs an error for others.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            EngineRuntime.Register(this);
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// The setter stores any string in this stub, whereas Unity throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        /// <summary>
        /// Compares plain strings in this stub, so an undefined tag simply gives false, whereas
        /// Unity logs an error for a tag it does not know.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_IsAsset && !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        public UnityEngine.SceneManagement.Scene scene => new UnityEngine.SceneManagement.Scene(m_Scene);
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            EngineRuntime.HierarchyActiveChanged(this, before);
        }

        // Components --------------------------------------------------------------------------
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => EngineRuntime.AddComponent(this, type);

        public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
        public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default; }
        public Component GetComponent(string type) { foreach (Component c in m_Components) if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                foreach (GameObject g in child.m_GameObject.SelfAndDescendants(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy) yield return t.m_GameObject;
        }
        IEnumerable<Component> Comps(IEnumerable<GameObject> gos) => gos.SelectMany(g => g.m_Components).Where(c => !c.m_Destroyed);

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => Comps(SelfAndDescendants(includeInactive)).OfType<T>().FirstOrDefault();
        public Component GetComponentInChildren(Type t) => GetComponentInChildren(t, false);
        public Component GetComponentInChildren(Type t, bool includeInactive) => Comps(SelfAndDescendants(includeInactive)).FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Comps(SelfAndDescendants(includeInactive)).OfType<T>().ToArray();
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type t) => GetComponentsInChildren(t, false);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => Comps(SelfAndDescendants(includeInactive)).Where(t.IsInstanceOfType).ToArray();
        public T GetComponentInParent<T>() => Comps(SelfAndAncestors(false)).OfType<T>().FirstOrDefault();
        public Component GetComponentInParent(Type t) => Comps(SelfAndAncestors(false)).FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => Comps(SelfAndAncestors(includeInactive)).OfType<T>().ToArray();

        // Messages ----------------------------------------------------------------------------
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => EngineRuntime.SendMessage(new[] { this }, methodName, value, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => EngineRuntime.SendMessage(SelfAndAncestors(false).ToArray(), methodName, value, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => EngineRuntime.SendMessage(SelfAndDescendants(false).ToArray(), methodName, parameter, options);

        // Finding -----------------------------------------------------------------------------
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split('/');
                foreach (GameObject root in EngineRuntime.Roots())
                {
                    if (root.m_Name != parts[0] || !root.activeInHierarchy) continue;
                    Transform t = parts.Length == 1 ? root.m_Transform : root.m_Transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            return EngineRuntime.LiveObjects().FirstOrDefault(g => g.m_Name == name && g.activeInHierarchy);
        }
        /// <summary>
        /// An undefined tag gives an empty array in this stub, whereas Unity throws for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineRuntime.LiveObjects().Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray();
    }
}
