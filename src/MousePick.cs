/*
 * Handles single-touch taps on interactable world objects. Action is attached to
 * InputEventManager.OnAction while the picker is enabled. A tap is ignored in the debug view, over
 * UI elements, or during a pause or popup. Otherwise a ray from the cursor-pad screen position is
 * cast against the mask and one hit is chosen. The chosen object receives ClickedObject and is
 * remembered; a tap that hits nothing sends NotClickedObject to the remembered object and clears
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MousePick : MonoBehaviour
{
    Camera cam;
    /// <summary>
    /// The last object that received ClickedObject; a tap on nothing sends it NotClickedObject and
    /// clears it.
    /// </summary>
    TObject currentTObject;

    List<RaycastHit> hits;
    public LayerMask mask;
    
    private UIBoxCursorPad cursorPad;

    /// <summary>
    /// Action is attached only while enabled; OnDisable detaches it, so the static event holds no
    /// handler for a disabled picker.
    /// </summary>
    void OnEnable()
    {
        InputEventManager.OnAction += Action;
    }

    void OnDisable()
    {
        if(currentTObject != null && Game.instance != null && Game.instance.GetEngine() != null  && currentTObject is IInteractable)
        {
            currentTObject = null;
        }
        InputEventManager.OnAction -= Action;
    }

    void Start()
    {
        hits = new List<RaycastHit>();
        cam = GetComponent<Camera>();
        cursorPad = UIBoxCursorPad.instance;
    }

    private void Action()
    {
        
        // Only a single touch in its Began phase counts; multi-finger touches or touches in later
        // phases return at once.
        bool isCursororTouch = Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Began;

        if (!isCursororTouch)
        {
            return;
        }

        Game g = FindObjectOfType<Game>();

        if (g != null && g.DebugVisible)
        {
            return;
        }

        if (cam != null && cam.enabled)
        {
            UnityEngine.EventSystems.PointerEventData pointerEventData = new UnityEngine.EventSystems.PointerEventData(null);
            pointerEventData.position = new Vector2(UIBoxCursorPad.instance.ScreenPosition().x, UIBoxCursorPad.instance.ScreenPosition().y);
            List<UnityEngine.EventSystems.RaycastResult> raycastResultsList = new List<UnityEngine.EventSystems.RaycastResult>();
            // Any UI element under the cursor-pad position blocks the world pick, as does an
            // active pause or popup.
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerEventData, raycastResultsList);

            bool isInPause = UIController.instance.IsPauseActive() || UIController.instance.IsTherePopupVisible();

            if (raycastResultsList.Count == 0 && !isInPause)
            {
                // Cast a ray into the scene as dictated by the screen point of the click.
                Ray ray = cam.ScreenPointToRay(this.cursorPad.ScreenPosition());
                hits.Clear();
                // RaycastAll returns hits in no guaranteed order, so the loop below chooses among
                // them itself.
                hits.AddRange(Physics.RaycastAll(ray, float.MaxValue, mask));                
                if (hits.Count > 0)
                {
                    RaycastHit hit;
                    bool hasStairs = false;
                    bool hasFloor = false;
                    hit = hits[0];
                    float distance = 99999;
                    // While a floor is the pick, a stairs hit replaces it at any distance; while
                    // stairs are the pick, floors are skipped; otherwise the nearer hit wins.
                    // Example: a floor at 3 then stairs at 7 picks the floor first and ends on the
                    // stairs at 7.
                    for (int i = 0; i < hits.Count; i++)
                    {
                        if (hasFloor == true)
                        {

                            Collider _collider = hits[i].collider;
                            if (_collider != null && _collider.GetComponent<TStairs>() != null)
                            {
                                hit = hits[i];
                                distance = hits[i].distance;
                                hasFloor = false;
                                hasStairs = true;
                                continue;
                            }

                        }
                        if (hasStairs == true)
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
                            hasFloor = hasStairs = false;
                            Collider _collider = hits[i].collider;
                            if (_collider != null && _collider.GetComponent<TFloor>() != null)
                            {
                                hasFloor = true;
                            }
                            else if (_collider != null && _collider.GetComponent<TStairs>() != null)
                            {
                                hasStairs = true;
                            }
                        }
                    }

                    TObject tObject = hit.collider.GetComponent<TObject>();
                    // Only interactable TObjects that are active for the current floor receive the
                    // click, at the hit point.
                    if (tObject != null && tObject is IInteractable && tObject.IsActiveByFloor())
                    {
                        currentTObject = tObject;
                        (tObject as IInteractable).ClickedObject(hit.point);
                    }
                }
                else
                {
                    if (currentTObject != null && currentTObject is IInteractable)
                    {
                        (currentTObject as IInteractable).NotClickedObject();
                        currentTObject = null;
                    }
                }
            }
        }
    }
}
