/*
 * While enabled, a cancel input hides the level-up popup, and CheckAnimHasToEnd passes a box
 * number to the popup's exit check.
 */
using UnityEngine;

public class LevelUpEventListener : MonoBehaviour
{
    public UIGenericPopupLevelup uiLevelup = null;

    private void OnEnable()
    {
        InputEventManager.OnCancel += CallLevelUpEnded;
    }
    private void OnDisable()
    {
        InputEventManager.OnCancel -= CallLevelUpEnded;
    }

    public void CallLevelUpEnded()
    {
        uiLevelup.MakeInvisible();
    }
    public void CheckAnimHasToEnd(int numBox)
    {
        uiLevelup.CheckIfOut(numBox);
    }

}
