// Stand-in for the project's missing DebugInfoManager: the debug overlay whose button is shown
// only for the debug save (Game.CheckDebug); the button shows or hides Game's debug panel (as
// Ctrl+F12 does on a keyboard).
using UnityEngine;

public class DebugInfoManager : MonoBehaviour
{
    public GameObject debugButton;

    public void ShowDebugButton()
    {
        debugButton.SetActive(true);
    }

    public void OnDebugButton()
    {
        Game.instance.DebugVisible = !Game.instance.DebugVisible;
    }
}
