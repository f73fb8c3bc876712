/*
 * Picks the on-screen cursor each frame from whatever lies under the gamepad cursor pad. Input
 * events only set the fire, rotate and zoom flags. While the game is loaded and no ActiveCamera is
 * set, Update casts a ray from the main camera through the pad's screen position and consumes
 * those flags. Over an action object or player, it shows the click cursor and fires the Click or
 * Enter animator triggers; over the floor or anything else, it falls back to the normal cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class GameCursorController : MonoBehaviour {

    /// <summary>
    /// Set by the action event and cleared only when Update handles it over an action object or
    /// player, so a press made elsewhere stays pending. rotate and zoom are likewise cleared only
    /// on a frame whose ray hits something.
    /// </summary>
    private bool fire;
    private bool rotate;
    private bool zoom;

    private UIBoxCursorPad cursorPad;
    public static GameCursorController instance;

	void Awake()
    {

        instance = this;
        
    }

    private void OnEnable()
    {
        InputEventManager.OnAction += OnAction;
        InputEventManager.OnCameraRotate += OnRotate;
        InputEventManager.OnCameraZoom += OnZoom;
        InputEventManager.OnContinuosTabRight += OnPressRotate;
        // If this is still null here, Update fetches it again before use.
        this.cursorPad = UIBoxCursorPad.instance;

    }

    private void OnDisable()
    {
        InputEventManager.OnAction -= OnAction;
        InputEventManager.OnCameraRotate -= OnRotate;
        InputEventManager.OnCameraZoom -= OnZoom;
        InputEventManager.OnContinuosTabRight -= OnPressRotate;
    }
    private void OnPressRotate()
    {
       setRotate(true);
    }
    private void OnRotate(float x, float y)
    {
        setRotate(true);
    }

    private void OnZoom(float z)
    {
        setZoom(true);
    }

    private void OnAction()
    {
        fire = true;
    }
    

    public void setRotate(bool b)
    {
        rotate = b;
    }

    public void setZoom(bool b)
    {
        zoom = b;
    }

    void Update(){
        
        // No cursor work happens while the game is unloaded, the cameras are missing, or any
        // ActiveCamera is set.
        if (Game.instance == null || !Game.instance.loaded || Game.instance.cameras == null || Game.instance.cameras.ActiveCamera != null)
            return;

        if (this.cursorPad == null)
        {
            this.cursorPad = UIBoxCursorPad.instance;
        }

        Ray r = Game.instance.cameras.mainCamera.ScreenPointToRay(this.cursorPad.ScreenPosition());
        RaycastHit hit;
        // A pointer over UI, or no collider within 1000 units, both lead to the normal cursor in
        // the final else.
        if (!EventSystem.current.IsPointerOverGameObject() && Physics.Raycast(r, out hit, 1000))
        {
            TActionObject ao = hit.transform.GetComponent<TActionObject>();
            PlayerStateManager psm = hit.transform.GetComponent<PlayerStateManager>();
            // Rotate and zoom take priority over hovering. Rotate wins if both are set, and both
            // flags reset after one frame with a hit.
            if (rotate || zoom)
            {
                if (rotate) GameCursor.instance.SetCursor(GameCursor.CursorType.ROTATE);
                else GameCursor.instance.SetCursor(GameCursor.CursorType.ZOOM);

                rotate = false;
                zoom = false;
            }
            else
            {
                //Start actions
                if (ao != null || psm != null)
                {
                    if(fire)
                    {
                        // A floor hit with fire pending only plays the click animation and leaves
                        // the cursor type unchanged.
                        if(hit.transform.GetComponent<TFloor>() == null)
                        { 
                            // The cursor is set to CLICK before the check below reads the current
                            // cursor back.
                            GameCursor.instance.SetCursor(GameCursor.CursorType.CLICK);
                            if(GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.CLICK)
                                this.cursorPad.GetComponent<Animator>().SetTrigger("Click");
                            fire = false;
                        } else {

                            if (GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.CLICK)
                                this.cursorPad.GetComponent<Animator>().SetTrigger("Click");
                            fire = false;
                        }


                    }
                    else
                    {
                        // Without a pending click, hovering a non-floor object fires Enter only
                        // when the cursor is not already CLICK.
                        if (hit.transform.GetComponent<TFloor>() == null)
                        {
                            if (GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.CLICK)
                                this.cursorPad.GetComponent<Animator>().SetTrigger("Enter");
                            GameCursor.instance.SetCursor(GameCursor.CursorType.CLICK);

                        } else {
                            // The Normal trigger is skipped when the cursor is already NORMAL or
                            // LOAD; the cursor is then set to NORMAL in every case, including from
                            // LOAD.
                            if (GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.NORMAL && GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.LOAD)
                                this.cursorPad.GetComponent<Animator>().SetTrigger("Normal");
                            GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL);
                        }
                    }
                }
                //If its not an actionobject normalcursor
                else
                {
                    if (GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.NORMAL && GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.LOAD)
                        this.cursorPad.GetComponent<Animator>().SetTrigger("Normal");
                    GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL);
                }
            }

        }
        else
        {
            if (GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.NORMAL && GameCursor.instance.getCurrentCursor() != GameCursor.CursorType.LOAD)
                this.cursorPad.GetComponent<Animator>().SetTrigger("Normal");
            GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL);
        }


    }

}
