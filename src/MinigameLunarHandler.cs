/*
 * Maps the on-screen Up, Left and Right buttons to boolean steering flags on a
 * MiniGameLunarModule, which must first be supplied through SetMinigameLunarModule. Pressing a
 * button sets its flag and releasing it clears the flag, so the module sees the flag as true for
 * as long as the pointer is held. The Down and Fire buttons have no effect here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MinigameLunarHandler : MinigameBaseHandler
{
    private MiniGameLunarModule miniGameLunarModule;

    public void SetMinigameLunarModule(MiniGameLunarModule lunarModule)
    {
        miniGameLunarModule = lunarModule;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // Without a module, presses only log a warning.
        if (miniGameLunarModule)
        {
            switch (buttonType)
            {
                case HandlerButtonType.HBT_UP:
                    miniGameLunarModule.Up = true;
                    break;
                case HandlerButtonType.HBT_LEFT:
                    miniGameLunarModule.Left = true;
                    break;
                case HandlerButtonType.HBT_RIGHT:
                    miniGameLunarModule.Right = true;
                    break;
            }
        }
        else
        {
            Debug.LogWarning("miniGameLunarModule null in " + name+"type "+buttonType.ToString());
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (miniGameLunarModule)
        {
            // Each flag is cleared only by a release on its own button.
            if (buttonType == HandlerButtonType.HBT_UP)
            {
                miniGameLunarModule.Up = false;
            }
            if (buttonType == HandlerButtonType.HBT_LEFT)
            {
                miniGameLunarModule.Left = false;
            }
            if(buttonType == HandlerButtonType.HBT_RIGHT)
            {
                miniGameLunarModule.Right = false;
            }
        }
        else
        {
            Debug.LogWarning("miniGameLunarModule null in " + name + "type " + buttonType.ToString());
        }
    }

    /// <summary>
    /// Unity's event system sends the click after the pointer-up, so this re-sets the Left or Right
    /// flag that OnPointerUp just cleared, and a tap leaves it true; Up has no branch, so an Up tap
    /// ends with its flag false.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (miniGameLunarModule)
        {
            if (buttonType == HandlerButtonType.HBT_LEFT)
            {
                miniGameLunarModule.Left = true;
            }
            else if (buttonType == HandlerButtonType.HBT_RIGHT)
            {
                miniGameLunarModule.Right = true;
            }
        }
        else
        {
            Debug.LogWarning("miniGameLunarModule null in " + name+"type "+buttonType.ToString());
        }
    }
}
