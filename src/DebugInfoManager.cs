// Stand-in for the project's missing DebugInfoManager: the debug overlay whose button is shown
// only for the debug save (Game.CheckDebug).
using UnityEngine;

public class DebugInfoManager : MonoBehaviour
{
    public GameObject debugButton;

    public void ShowDebugButton()
    {
        debugButton.SetActive(true);
    }
}
