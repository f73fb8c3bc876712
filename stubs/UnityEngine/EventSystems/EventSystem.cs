// Stand-in for UnityEngine.EventSystems.UIBehaviour, EventSystem, input modules and raycasters (engine UI
// event system): keeps the current selection, and answers which UI lies under a screen point: the active
// graphics that take raycasts, by their rects laid out on the screen from their anchors, pivot, anchored
// position, size and scale under a screen-space canvas that covers the screen, topmost first.
using System.Collections.Generic;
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
            var hits = new List<(GameObject go, int sortingOrder, int order)>();
            int order = 0;
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
                if (canvas.isActiveAndEnabled && canvas.rootCanvas == canvas && canvas.renderMode != RenderMode.WorldSpace)
                {
                    Vector2 half = new Vector2(Screen.width / 2f, Screen.height / 2f);
                    Under(canvas.transform, new Rect(-half.x, -half.y, Screen.width, Screen.height), half, Vector2.one, true, canvas.sortingOrder, eventData.position, hits, ref order);
                }
            // Topmost first: the canvas sorted last, then what is drawn last (later in the hierarchy).
            hits.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.order.CompareTo(a.order));
            for (int i = 0; i < hits.Count; i++)
                raycastResults.Add(new RaycastResult { gameObject = hits[i].go, index = i, depth = hits[i].order, sortingOrder = hits[i].sortingOrder, worldPosition = eventData.position });
        }

        // Whether the pointer (the mouse, or on a touch screen the first finger) is over UI.
        // As the engine's, the answer is the input module's for this frame: the UI is looked at once a frame and point.
        int m_OverFrame = -1;
        Vector2 m_OverPoint;
        bool m_Over;
        public bool IsPointerOverGameObject()
        {
            Vector2 point = Input.mousePosition;
            if (m_OverFrame == Time.frameCount && m_OverPoint == point) return m_Over;
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = point }, results);
            m_OverFrame = Time.frameCount; m_OverPoint = point;
            return m_Over = results.Count > 0;
        }

        // Walks the active objects under a canvas in drawing order, each laid out in its parent's rect (its rect in its
        // own units, pivot at 0, mapped to the screen by origin + scale * point; an object without a RectTransform lays
        // out as a default one), and gathers the graphics that take raycasts and hold the point.
        static void Under(Transform t, Rect rect, Vector2 origin, Vector2 scale, bool blocks, int sortingOrder, Vector2 p,
            List<(GameObject, int, int)> hits, ref int order)
        {
            List<Component> comps = t.gameObject.m_Components;
            foreach (Component c in comps)
                if (c is CanvasGroup group && !c.m_Destroyed && group.enabled) blocks = group.blocksRaycasts && (blocks || group.ignoreParentGroups);
            bool inside = p.x >= origin.x + scale.x * rect.xMin && p.x <= origin.x + scale.x * rect.xMax
                && p.y >= origin.y + scale.y * rect.yMin && p.y <= origin.y + scale.y * rect.yMax;
            order++;
            if (blocks && inside)
                foreach (Component c in comps)
                    if (c is Graphic g && !c.m_Destroyed && g.enabled && g.raycastTarget) hits.Add((t.gameObject, sortingOrder, order));
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                RectTransform rt = c as RectTransform;
                Vector2 half = new Vector2(0.5f, 0.5f), anchorMin = rt != null ? rt.anchorMin : half, anchorMax = rt != null ? rt.anchorMax : half;
                Vector2 pivot = rt != null ? rt.pivot : half, sizeDelta = rt != null ? rt.sizeDelta : new Vector2(100f, 100f);
                Vector2 amin = rect.min + Vector2.Scale(rect.size, anchorMin), amax = rect.min + Vector2.Scale(rect.size, anchorMax);
                Vector2 size = sizeDelta + (amax - amin);
                Vector2 at = amin + Vector2.Scale(amax - amin, pivot) + (Vector2)c.localPosition;
                Under(c, new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y), origin + Vector2.Scale(scale, at), Vector2.Scale(scale, c.localScale),
                    blocks, sortingOrder, p, hits, ref order);
            }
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
