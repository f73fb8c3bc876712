/*
 * Tracks which UI element lies under the cursor-pad position each frame and reports changes
 * through Utils.ItemEnter and Utils.ItemExit. With no UI under the cursor and no pause or popup,
 * it raycasts the world against the mask and exits any tracked UI item. Otherwise the first UI
 * result, or null during a pause, becomes the tracked item. The old item gets ItemExit and the new
 * one ItemEnter only when the item changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MousePickerOutline : MonoBehaviour
{
    Camera cam;
    List<RaycastHit> hits;
    OutlineObject outline;
    public LayerMask mask;
    /// <summary>
    /// The UI object currently treated as hovered; it gets ItemExit when it changes or when the
    /// cursor returns to the world.
    /// </summary>
    GameObject item;

    private UIBoxCursorPad cursorPad;


    private void Start()
    {
        hits = new List<RaycastHit>();
        outline = null;
        cam = GetComponent<Camera>();
        cursorPad = UIBoxCursorPad.instance;
    }

    /// <summary>
    /// Runs after all Update calls each frame, re-checking the hover state at the cursor-pad
    /// position.
    /// </summary>
    private void LateUpdate()
    {

        if (cam != null && cam.enabled)
        {
            UnityEngine.EventSystems.PointerEventData pointerEventData = new UnityEngine.EventSystems.PointerEventData(null);
            pointerEventData.position = new Vector2(cursorPad.ScreenPosition().x,cursorPad.ScreenPosition().y);
            List<UnityEngine.EventSystems.RaycastResult> raycastResultsList = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerEventData, raycastResultsList);

            bool isInPause = UIController.instance.IsPauseActive() ||  UIController.instance.IsTherePopupVisible();
            
            // With no UI under the cursor and no pause or popup, the world is raycast and any
            // hovered UI item is exited.
            if(raycastResultsList.Count ==0 && !isInPause)
            {
                // Cast a ray into the scene as dictated by the screen point of the click.
                Ray ray = cam.ScreenPointToRay(cursorPad.ScreenPosition());
                hits.Clear();
                hits.AddRange(Physics.RaycastAll(ray, float.MaxValue, mask));

                if (hits.Count > 0)
                {
                    RaycastHit hit;
                    bool hasStairs = false;
                    bool hasFloor = false;
                    hit = hits[0];
                    float distance = 99999;
                    for (int i = 0; i < hits.Count; i++)
                    {
                        if (hasStairs == true)
                        {

                            Collider _collider = hits[i].collider;
                            if (_collider != null && _collider.GetComponent<TStairs>() != null)
                            {
                                hit = hits[i];
                                distance = hits[i].distance;
                                hasStairs = false;
                                hasFloor = true;
                                continue;
                            }

                        }                        
                        if (hasFloor == true)
                        {

                            Collider _collider = hits[i].collider;
                            if (_collider != null && _collider.GetComponent<TFloor>() != null)
                            {
                                continue;
                            }

                        }
                        if (hits[i].distance < distance)
                        {
                            distance = hits[i].distance;
                            hit = hits[i];
                            hasStairs = hasFloor = false;
                            Collider _collider = hits[i].collider;
                            if (_collider != null && _collider.GetComponent<TFloor>() != null)
                            {
                                hasStairs = true;
                            }
                            else if (_collider != null && _collider.GetComponent<TStairs>() != null)
                            {
                                hasFloor = true;
                            }
                        }
                    }
                }

                if(item != null)
                {
                    Utils.ItemExit(item);
                    item = null;
                }
                
            }
            else
            {
                // During a pause the tracked item becomes null; otherwise the first UI raycast
                // result is taken. Enter and exit fire only on a change, so resting over one
                // element sends a single ItemEnter.
                GameObject auxObject = isInPause? null: raycastResultsList[0].gameObject;
                if (item != auxObject)
                {
                    if(item != null)
                    {
                        Utils.ItemExit(item);
                    }

                    item = auxObject;
                    Utils.ItemEnter(item);
                }

            }

        }

    }

    void OnDisable()
    {
    }
}
