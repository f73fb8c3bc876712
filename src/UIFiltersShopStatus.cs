/*
 * Disables only the button for the active section and enables every other one.
 */
using UnityEngine;

public class UIFiltersShopStatus : MonoBehaviour 
{
    public UnityEngine.UI.Button[] buttonsGo;


    /// <summary>
    /// With e = 2, buttons 0, 1 and 3 stay interactable; an out-of-range e enables all of them.
    /// </summary>
    public void SectionActive (int e)
    {
        for(int i = 0; i < buttonsGo.Length; i++ )
        {
            buttonsGo[i].interactable = true;
            if(i == e)
            {
                buttonsGo[i].interactable = false;   
            }
        }
    }

}
