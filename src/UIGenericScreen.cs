/*
 * Base class for in-game screens. In activates the screen, checks for a floor-change event,
 * removes spawned menus, registers with gamepad navigation and hides the box options. Out does the
 * reverse: it unregisters, clears the active popup, may destroy the screen, resumes paused time
 * when UIController allows it, and then runs the callback. Subclasses override In and Out and call
 * these bases.
 */
using UnityEngine;
using DAO;

/// <summary>
/// Base class for all in-game screens.
/// </summary>
public abstract class UIGenericScreen : MonoBehaviour
{
    public delegate void delegate_InFinished();
    public delegate void delegate_OutFinished();
    delegate_InFinished callbackIn;
    delegate_OutFinished callbackOut;
    public UIController.EPopup parentScreen;

    public bool StopsTime;
    /// <summary>
    /// When true, Out asks UIController to destroy the screen after clearing the active popup.
    /// </summary>
    public bool DirectDestroyOnIpad = true;

    /// <summary>
    /// Opening transition of the screen
    /// </summary>
    /// <param name="callback">called when the transition has ended.</param>
    public virtual void In(delegate_InFinished callback = null)
    {
        if (gameObject)
        {
            gameObject.SetActive(true);
        }

        Game.instance.CheckChangeFloorEvent();
        UISpawner.RemoveMenu(-1);
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.StartPanel(gameObject);
        }
        else
        {
            Debug.Log("GamepadGUIController NULL! en " + gameObject.name);
        }

        UIController.instance.uiGame.HideBoxOptions();
    }

    /// <summary>
    /// Closing transition of the screen
    /// </summary>
    /// <param name="callback">called when the transition has ended.</param>
    public virtual void Out(delegate_OutFinished callback = null)
    {
        // Unity's overloaded equality reports a destroyed component as null, so Out returns early
        // for a screen that has already been destroyed.
        if (this == null)
        {
            return;
        }
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.EndPanel(gameObject);
        }
        else
        {
            Debug.Log("GamepadGUIController NULL! en "+ gameObject.name);
        }

        // UIOptionsScreen leaves the active popup and destruction untouched.
        if (UIController.instance != null && !(this is UIOptionsScreen))
        {
            UIController.instance.activePopup = null;
            if (DirectDestroyOnIpad)
            {
                UIController.instance.DestroyGenericScreen(this, true);
            }
        }


        if (gameObject != null)
        { 
            gameObject.SetActive(false);
        }

        //RESUME GAME TIME ONLY IF IS NOT OPENING ANOTHER SCREEN
        if (Engine.Get() != null && Engine.Get().game_paused && UIController.instance.canResumeTime())
        {
            Engine.Get().resume();
        }


        if (Game.instance != null) 
        {
            Game.instance.CheckChangeFloorEvent();
        }

        // The callback runs after time has resumed and the floor check is done, just before the
        // missions box is re-evaluated.
        if (callback != null)
        {
            callback();
        }

        UIController.instance.uiGame.uiBoxMissions.EvaluateVisibility();
    }

    protected virtual void FillData()
    {
    }

    public virtual void OnDisable()
    {
        // The true argument includes inactive children, so hovers inside hidden parts are disabled
        // too.
        NewHover[] hovers = GetComponentsInChildren<NewHover>(true);
        for(int i = 0; i < hovers.Length; i ++)
        {
            hovers[i].DisableHover();
        }
    }
}
