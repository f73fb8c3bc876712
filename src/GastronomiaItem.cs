using UnityEngine;
using UnityEngine.UI;

// Missing project class: GastronomiaItem, one cuisine box of the recipe creator (UICrearReceta);
// a cuisine whose course is not owned is shown locked.
public class GastronomiaItem : MonoBehaviour
{
    public Toggle toggle;
    public GameObject lockedGO;

    public void Active()
    {
        toggle.interactable = true;
        lockedGO.SetActive(false);
    }

    public void DesActive()
    {
        toggle.interactable = false;
        lockedGO.SetActive(true);
    }
}
