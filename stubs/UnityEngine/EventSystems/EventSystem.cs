// Stand-in for UnityEngine.EventSystems.UIBehaviour, EventSystem, input modules and raycasters (engine UI
// event system): keeps the current selection, and answers which UI lies under a screen point: the active
// graphics that take raycasts, by their rects laid out on the screen from their anchors, pivot, anchored
// position, size and scale under a screen-space canvas that covers the screen, topmost first.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
        public bool IsDestroyed() => this == null;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        GameObject m_Selected;
        bool m_SelectionGuard;

        public static EventSystem current
        {
            get { s_Systems.RemoveAll(s => s == null); return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set { s_Systems.Remove(value); s_Systems.Insert(0, value); }
        }
        public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
        public GameObject currentSelectedGameObject => m_Selected;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard || selected == m_Selected) return;
            m_SelectionGuard = true;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
            m_Selected = selected;
            ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 p = eventData.position;
            var hits = new List<(Graphic g, Canvas root, int[] depth)>();
            foreach (Graphic g in FindObjectsOfType<Graphic>())
            {
                if (!g.isActiveAndEnabled || !g.raycastTarget || !BlocksRaycasts(g.transform)) continue;
                Canvas canvas = g.canvas;
                if (canvas == null || !canvas.isActiveAndEnabled) continue;
                Canvas root = canvas.rootCanvas;
                if (root.renderMode == RenderMode.WorldSpace || !(ScreenRect(g.transform, root.transform, out Vector2 o, out Vector2 k) is Rect local)) continue;
                if (p.x >= o.x + k.x * local.xMin && p.x <= o.x + k.x * local.xMax && p.y >= o.y + k.y * local.yMin && p.y <= o.y + k.y * local.yMax)
                    hits.Add((g, root, Depth(g.transform, root.transform)));
            }
            // Topmost first: the canvas sorted last, then what is drawn last (later in the hierarchy).
            hits.Sort((a, b) => a.root.sortingOrder != b.root.sortingOrder ? b.root.sortingOrder.CompareTo(a.root.sortingOrder) : -Compare(a.depth, b.depth));
            for (int i = 0; i < hits.Count; i++)
                raycastResults.Add(new RaycastResult { gameObject = hits[i].g.gameObject, index = i, depth = hits[i].depth.Length, sortingOrder = hits[i].root.sortingOrder, worldPosition = p });
        }
        // Whether the pointer (the mouse, or on a touch screen the first finger) is over UI.
        public bool IsPointerOverGameObject()
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        // The rect in its own units (pivot at 0) and its mapping to the screen (origin of the pivot, scale), the root
        // canvas covering the screen (an object without a RectTransform lays out as a default one); null when it is
        // not under the canvas.
        static Rect? ScreenRect(Transform t, Transform root, out Vector2 origin, out Vector2 scale)
        {
            origin = scale = Vector2.one;
            if (t == null) return null;
            if (t == root)
            {
                origin = new Vector2(Screen.width / 2f, Screen.height / 2f);
                return new Rect(-origin.x, -origin.y, Screen.width, Screen.height);
            }
            if (!(ScreenRect(t.parent, root, out Vector2 po, out Vector2 pk) is Rect pr)) return null;
            RectTransform rt = t as RectTransform;
            Vector2 half = new Vector2(0.5f, 0.5f), anchorMin = rt != null ? rt.anchorMin : half, anchorMax = rt != null ? rt.anchorMax : half;
            Vector2 pivot = rt != null ? rt.pivot : half, sizeDelta = rt != null ? rt.sizeDelta : new Vector2(100f, 100f);
            Vector2 amin = pr.min + Vector2.Scale(pr.size, anchorMin), amax = pr.min + Vector2.Scale(pr.size, anchorMax);
            Vector2 size = sizeDelta + (amax - amin);
            Vector2 at = amin + Vector2.Scale(amax - amin, pivot) + (Vector2)t.localPosition;
            origin = po + Vector2.Scale(pk, at);
            scale = Vector2.Scale(pk, t.localScale);
            return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
        }
        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.blocksRaycasts) return false;
                if (g != null && g.enabled && g.ignoreParentGroups) return true;
            }
            return true;
        }
        static int[] Depth(Transform t, Transform root)
        {
            var path = new List<int>();
            for (; t != null && t != root; t = t.parent) path.Insert(0, t.GetSiblingIndex());
            return path.ToArray();
        }
        static int Compare(int[] a, int[] b)
        {
            for (int i = 0; i < a.Length && i < b.Length; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Length.CompareTo(b.Length);
        }

        protected override void OnEnable() { base.OnEnable(); s_Systems.Remove(this); s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); base.OnDisable(); }
        protected virtual void Update() { }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    public class StandaloneInputModule : PointerInputModule
    {
        public bool forceModuleActive { get; set; }
        public string cancelButton { get; set; } = "Cancel";
        public override void Process() { }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }
}
