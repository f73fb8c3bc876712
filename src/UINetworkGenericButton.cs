/*
 * Forwards pointer enter and exit to the assigned network box's OnEntrando and OnSaliendo. Without
 * a network box assigned, both do nothing.
 */
using UnityEngine.EventSystems;

public class UINetworkGenericButton : UnityEngine.MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UIBoxNetwork network;
    [UnityEngine.HideInInspector]
    public string legendText;

    public void OnPointerEnter(PointerEventData data)
    {
        if (network != null)
            network.OnEntrando();
    }

    public void OnPointerExit(PointerEventData data)
    {
        if (network != null)
            network.OnSaliendo();
    }
}
