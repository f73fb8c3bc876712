/*
 * Shows one selectable item cell in the character editor and passes one stored data object to
 * whichever callbacks are registered. Fill stores the data and the click callback, resets the
 * animator and passes the data to the clothing hover. Pointer enter and exit forward the same data
 * to the handlers set through SetPointerEnter and SetPointerExit. OnButtonClicked runs the click
 * callback and then locks the button, and SetLock dims the cell for locked items.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UICCEditorBox : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Image imageBG;
    public Image image;
    public Image imageTop;
    public Animator animator;

    public UIClothHover hover;

    public GameObject goLock;
    public Image imageButton;
    public CanvasGroup canvasGroup;

    public NewHover newHover;

    public delegate void Delegate_OnPointerEnter(object data);
    public delegate void Delegate_OnPointerExit(object data);
    public delegate void OnClick(object data);

    /// <summary>
    /// Set together by Fill; callback_data is the one argument given to the click, enter and exit
    /// delegates.
    /// </summary>
    OnClick callback;
    object callback_data;

    Delegate_OnPointerEnter pointerEnter;
    Delegate_OnPointerExit pointerExit;

    public Button button;
    public GameObject selected;

    void Start() {
        button = GetComponent<Button>();
    }

    /// <summary>
    /// Clears the click callback and the enter handler, so a box that is enabled again needs Fill
    /// and SetPointerEnter called again before those fire.
    /// </summary>
    void OnDisable() {
        callback = null;
        pointerEnter = null;
        selected.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData) {
        if(newHover) {
            newHover.DisableHover();
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if(pointerEnter != null) {
            pointerEnter(callback_data);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        if(pointerExit != null) {
            pointerExit(callback_data);
        }
    }

    /// <summary>
    /// Restarts the "Normal" animator state from time 0 and clears the lock flag, so a reused cell
    /// starts unlocked. The hover gets the data through an `as` cast, so any other data type
    /// reaches it as null.
    /// </summary>
    public void Fill(object data, OnClick _callback, System.Collections.Generic.List<DAO.Cloth_item> equipped = null) {
        if(animator != null) {
            animator.Play("Normal", 0, 0);
        }
        if(animator != null) {
            animator.SetBool("IsLock", false);
        }
        callback = _callback;
        callback_data = data;
        if(hover != null) {
            hover.Fill(data as DAO.Cloth_item, equipped);

        }
    }

    public void SetPointerEnter(Delegate_OnPointerEnter _pointerEnter) {
        pointerEnter = _pointerEnter;
    }

    public void SetPointerExit(Delegate_OnPointerExit _pointerExit) {
        pointerExit = _pointerExit;
    }

    /// <summary>
    /// The button becomes non-interactable after the callback runs, so later clicks on this cell do
    /// nothing until something makes it interactable again. The button reference is taken in Start.
    /// </summary>
    public void OnButtonClicked() {
        if(callback != null) {
            callback(callback_data);
        }
        button.interactable = false;
    }

    /// <summary>
    /// For true, the group alpha becomes 0.6, the image alpha 0.5 and the button image alpha 0, and
    /// the lock object is shown. For false, all three alphas return to 1. Only alpha changes and
    /// RGB is kept.
    /// </summary>
    public void SetLock(bool value) {
        if(animator != null) {
            animator.SetBool("IsLock", value);
        }
        goLock.SetActive(value);

        if(value) {
            canvasGroup.alpha = 0.6f;
        } else {
            canvasGroup.alpha = 1;
        }

        Color c = image.color;
        c.a = value ? 0.5f : 1f;
        image.color = c;

        Color c2 = imageButton.color;
        c2.a = value ? 0f : 1f;
        imageButton.color = c2;
    }

}
