/*
 * Lets a UI card be dragged with the mouse or, through the Imitate methods, moved by gamepad.
 * OnBeginDrag records where the item came from: its parent, and its sibling index or -1 when it
 * was not under its original parent. It then publishes the item in the static itemBeingDragged
 * that Slot reads, and turns off its raycast blocking so drop targets underneath receive events.
 * During a mouse drag the item sits under floatingParent and follows the pointer, while Update
 * pulses its width. The end-drag methods clear the shared state and either leave the item where a
 * drop put it or send it home, asking the manager to recalculate through resetClip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Shared by all instances, so only one item is dragged at a time; Slot reads it to know what
    /// is being dropped.
    /// </summary>
    public static GameObject itemBeingDragged = null;
    public RawImage video_preview;

    /// <summary>
    /// When set during a drag, OnEndDrag deactivates the item and clears the flag; OnBeginDrag also
    /// clears it.
    /// </summary>
    public static bool disableOnEndDrag = false;


    [HideInInspector]
    public Transform startParent;
    public Transform floatingParent;
    public Transform originalParent;


    public Vector3 startPosition;

    public float sens = 3;

    private Rect rectParent;

    private RectTransform rt;

    public static RectTransform m_DraggingPlane;

    /// <summary>
    /// Sibling index under originalParent at drag start, or -1 when the drag began elsewhere;
    /// resetClip hands it to VideoEditManager.removed_index.
    /// </summary>
    private int original_index;

    public bool dragging = false;
    void Start()
    {
        // originalParent is the parent at Start; resetOriginalParent can later replace it with the
        // current parent.
        originalParent = transform.parent;
       rt = GetComponent<RectTransform>();
        Canvas c = GetComponentInParent<Canvas>();
        rectParent = c.gameObject.GetComponent<RectTransform>().rect;
    }

    public void ImitateOnBeginDrag()
    {
        // Passes a null event. OnBeginDrag reads eventData only when not under gamepad control, so
        // this guard keeps the null from being dereferenced.
        if (InputEventManager.IsGamePadControlled)
            OnBeginDrag(null);

    }
    
    public void ImitateOnEndDrag(bool cancel)
    {
        if (InputEventManager.IsGamePadControlled)
        {
            rt.localScale = new Vector3(1f, 1f, 1f);
            SoundManager.playSound("editor_drop_clip");
            itemBeingDragged = null;
            dragging = false;
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            GameCursor.instance.SetCursorGUI(GameCursor.CursorType.NORMAL);

            ClipMaker cm = GetComponent<ClipMaker>();
            if (cm != null)
            {
                // With 8 or more clips the item returns to the first place under its original
                // parent at its start position, and nothing else is refreshed.
                if (cm.videoManager.GetClipCount() >= 8)
                {
                    transform.SetParent(originalParent);
                    transform.SetAsFirstSibling();
                    transform.position = startPosition;
                    return;
                }

                cm.videoManager.ui_video_editor.RefreshCanBuyClips();
            }

            // A cancel puts the clip back at its recorded index; without a cancel it stays where
            // navigation left it.
            if (cancel)
            {
                transform.SetParent(originalParent);
                transform.SetSiblingIndex(original_index);
                transform.localPosition = Vector3.zero;
                resetClip();
            }
        }
    }

    public void resetOriginalParent()
    {
        originalParent = transform.parent;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        bool validButton = true;

        if (!InputEventManager.IsGamePadControlled && eventData.button != PointerEventData.InputButton.Left)
        {
            validButton = false;
        }

        if (validButton)
        {
            SoundManager.playSound("editor_pick_clip");

            if (transform.parent == originalParent)
            {
                original_index = transform.GetSiblingIndex();
            }
            else
            {
                original_index = -1;
            }
            disableOnEndDrag = false;
            itemBeingDragged = gameObject;

            // Under gamepad control the item is not reparented and its earlier start position is
            // kept, so navigation can reorder it among its siblings.
            if (!InputEventManager.IsGamePadControlled)
                startPosition = transform.position;

            startParent = transform.parent;

            if (!InputEventManager.IsGamePadControlled)
                transform.SetParent(floatingParent);
            // Lets pointer events pass through the item to the Slot below, which can then receive
            // OnDrop.
            GetComponent<CanvasGroup>().blocksRaycasts = false;

            GameCursor.instance.SetCursorGUI(GameCursor.CursorType.GRAB);

            ClipMaker cm = transform.GetComponent<ClipMaker>();
            if (cm != null)
            {
                if (video_preview != null)
                {
                    video_preview.texture = cm.video_preview.texture;
                    video_preview.gameObject.SetActive(true);
                }

                // A gamepad drag that starts under the original parent places the card straight
                // into the clip area by calling the slot's OnDrop.
                if (original_index != -1 && InputEventManager.IsGamePadControlled)
                {
                    cm.videoManager.slotParentContentDrop.OnDrop(null);
                }
            }

            dragging = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        bool validButton = true;

        if (!InputEventManager.IsGamePadControlled && eventData.button != PointerEventData.InputButton.Left)
        {
            validButton = false;
        }

        if (validButton)
        {
            if (!InputEventManager.IsGamePadControlled)
                SetDraggedPosition(eventData);
        }
    }




    private void SetDraggedPosition(PointerEventData data)
    {
        if (InputEventManager.IsGamePadControlled == false)
        {
            // The hovered RectTransform becomes the plane the screen point is projected onto; the
            // field is static, so it keeps the last plane when nothing is hovered.
            if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
                m_DraggingPlane = data.pointerEnter.transform as RectTransform;

            var rt = GetComponent<RectTransform>();
            Vector3 globalMousePos;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
            {
                rt.position = globalMousePos;
                rt.localRotation = Quaternion.identity;
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        bool validButton = true;

        if (!InputEventManager.IsGamePadControlled && eventData.button != PointerEventData.InputButton.Left)
        {
            validButton = false;
        }


        // Mouse only; gamepad drags end through ImitateOnEndDrag.
        if (validButton && !InputEventManager.IsGamePadControlled)
        {
            rt.localScale = new Vector3(1f, 1f, 1f);
            SoundManager.playSound("editor_drop_clip");
            itemBeingDragged = null;
            dragging = false;
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL, false);

            ClipMaker cm = GetComponent<ClipMaker>();
            if (cm != null)
            {
                if (cm.videoManager.GetClipCount() >= 8)
                {
                    transform.SetParent(originalParent);
                    transform.SetAsFirstSibling();
                    return;
                }

                cm.videoManager.ui_video_editor.RefreshCanBuyClips();
                cm.videoManager.ui_video_editor.UpdatePublishButton();
            }

            // If the item is still under floatingParent, no slot took it. An item that started
            // away from its original parent is sent home, and an effect is also removed from the
            // editor; otherwise the item goes back to its start parent.
            if (transform.parent == floatingParent)
            {
                if (startParent != originalParent)
                {
                    transform.SetParent(originalParent);
                    transform.SetAsFirstSibling();
                    UIVideoEditorEffectsItem uive = transform.GetComponent<UIVideoEditorEffectsItem>();
                    if (uive != null)
                    {
                        // Remove effect from the video editor
                        uive.editor.RemoveEffect(uive);
                    }
                    resetClip();
                }
                else
                {
                    transform.SetParent(startParent, false);
                    transform.SetAsFirstSibling();
                    resetClip();
                }

            }
            else
            {
                // A slot reparented the item, so it is snapped to that parent's origin.
                transform.localPosition = Vector3.zero;
            }

            if (disableOnEndDrag)
            {
                gameObject.SetActive(false);
                disableOnEndDrag = false;
            }
        }
    }


    void Update()
    {
        if (dragging)
        {
            // Width pulses between 1.05 and 1.15 at 6 radians per second, while the height stays
            // at 1.1.
            float pulseScale = 1.1f + (0.05f * Mathf.Cos(Time.realtimeSinceStartup * 6));
            rt.localScale = new Vector3(pulseScale, 1.1f, 1.1f);
        }
    }

    /// <summary>
    /// Flags the manager to recalculate, records which index the clip left, then restores the
    /// clip's label colours.
    /// </summary>
    void resetClip()
    {
        VideoEditManager.force_recalculate = true;

        ClipMaker cm = GetComponent<ClipMaker>();
        if (cm != null)
        {
            VideoEditManager.removed_index = original_index;

            cm.resetColors();
        }
    }
}
