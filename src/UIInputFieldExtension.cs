/*
 * Shows the alt1GO legend object while the pointer hovers and hides it on exit. Enter logs an
 * error if alt1GO is unassigned, while exit just skips it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIInputFieldExtension : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

  [Header("Legend")]
  public GameObject alt1GO;

  #region IPointerEnterHandler implementation
  public void OnPointerEnter (PointerEventData data)
  {
    if(alt1GO != null) alt1GO.SetActive(true);
    else Debug.LogError("alt1GO NULL en UIInputFieldExtension");
  }
  #endregion

  #region IPointerExitHandler implementation
  public void OnPointerExit (PointerEventData data)
  {
    if(alt1GO != null) alt1GO.SetActive(false);

  }

  #endregion

}
