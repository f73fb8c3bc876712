/*
 * Picks the game cursor each frame from what lies under the cursor pad position. A raycast from
 * the main camera, skipped while the pointer is over UI, looks for an InteractableView. The fire
 * flag set by the OnAction input event turns the hover cursor into the drag cursor once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CursorController : MonoBehaviour
{
    bool fire;

    private UIBoxCursorPad cursorPad;
    void OnEnable()
    {
        InputEventManager.OnAction += OnAction;

        cursorPad = UIBoxCursorPad.instance;
    }

    void OnDisable()
    {
        InputEventManager.OnAction -= OnAction;
    }

    void OnAction()
    {
        fire = true;
    }

    void Update()
    {
        // Waits until the game has loaded and a cursor pad exists.
        if (!Game.instance.loaded || cursorPad == null) return;
        RaycastHit hit;
        Ray ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());     

        if (!EventSystem.current.IsPointerOverGameObject() && Physics.Raycast(ray, out hit, 1000))
        {          
            InteractableView iv = hit.transform.GetComponent<InteractableView>();
            if (iv != null)
            {
                // fire stays set until it is used on a hovered view, so an action elsewhere
                // carries over to the next hover. A view whose OnOver is false leaves the cursor
                // unchanged.
                if (fire && iv.OnOver)
                {
                    GameCursor.instance.SetCursor(GameCursor.CursorType.DRAG, false);
                    fire = false;
                }
                else if (iv.OnOver)
                {
                    GameCursor.instance.SetCursor(GameCursor.CursorType.GRAB_CENTERED, false);
                }
            }
            else
            {
                GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL, false);
            }
        }
        else
        {
            GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL, false);
        }
    }
}
