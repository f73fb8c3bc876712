/*
 * Drop target of the video editor. While the pointer is inside and a clip is being dragged, it
 * tells the VideoEditManager every frame where the clip would land. On a drop it hands clips or
 * effects to the manager, but only if they are available. The drop position is the pointer
 * converted into the manager's local rectangle, or zero under gamepad control.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class Slot : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public VideoEditManager videoManager;

    /// <summary>
    /// Passed to onEnter together with the hovered transform.
    /// </summary>
    public int offset_slot = 0;

    /// <summary>
    /// When true, onEnter receives this slot's parent instead of the slot itself.
    /// </summary>
    public bool has_parent = false;

    private bool mouse_inside;

    private Canvas canvasParent;

    // Use this for initialization
    void Start()
    {
        mouse_inside = false;
        canvasParent = GetComponentInParent<Canvas>();
    }

    void Update()
    {
        if (mouse_inside && videoManager != null && DragHandler.itemBeingDragged != null)
        {
            if (DragHandler.itemBeingDragged.GetComponent<ClipMaker>() != null)
            {
                videoManager.onEnter((has_parent)?transform.parent:transform, DragHandler.itemBeingDragged.GetComponent<ClipMaker>(), offset_slot, GetDropPosition(Input.mousePosition));
            }
        }
    }


    private Vector2 GetDropPosition(Vector2 position)
    {
        return GetDropPosition(videoManager.GetComponent<RectTransform>(), position);
    }

    private Vector2 GetDropPosition(RectTransform rt, Vector2 position)
    {
        Vector2 localPoint = Vector2.zero;

        // Under gamepad control there is no pointer, so the point stays Vector2.zero.
        if (!InputEventManager.IsGamePadControlled)
        {
            Vector3 v = position;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, v, canvasParent.worldCamera, out localPoint))
            {
            }
        }



        return localPoint;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (videoManager != null && DragHandler.itemBeingDragged != null)
        {
            if (DragHandler.itemBeingDragged.GetComponent<ClipMaker>() != null)
            {
                ClipMaker cm = DragHandler.itemBeingDragged.GetComponent<ClipMaker>();
                // A clip over the render budget or the clip limit is ignored without feedback.
                if (cm.isAvailable())
                    videoManager.SlotDrop(cm, GetDropPosition(Input.mousePosition));
            }
            
            else if (DragHandler.itemBeingDragged.GetComponent<UIVideoEditorEffectsItem>() != null)
            {
                UIVideoEditorEffectsItem uive = DragHandler.itemBeingDragged.GetComponent<UIVideoEditorEffectsItem>();
                if (uive.isAvailable())
                    videoManager.EffectDrop(uive);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouse_inside = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouse_inside = false;
        // Tells the manager the pointer left, pairing each exit with the per-frame onEnter calls.
        videoManager.onExit();
    }
}
