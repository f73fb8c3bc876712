/*
 * Shows or hides a computer's objects by floor, recomputing on each scene floor change; it
 * subscribes to that event in Awake and unsubscribes in OnDestroy. A computer still held under
 * ghostAnchor switches its whole GameObject by narrative access and floor. Otherwise
 * objectsContainer is shown when the current floor is not below this one, or while a video card,
 * editor or creativity popup is open in a loaded game.
 */
using UnityEngine;

public class ObjectsLoaderComputer : MonoBehaviour {

	public int group;
	public int floor;

	public GameObject objectsContainer;

	public Transform caseAnchor;
	public Transform monitorAnchor;
	public Transform keyboardAnchor;
	public Transform mouseAnchor;
	public Transform webcamAnchor;
	public Transform microAnchor;
	public Transform headsetsAnchor;
	public Transform ghostAnchor;

	TComputer mycomputer;

	public void Awake()
	{
		mycomputer = GetComponent<TComputer> ();
		Game.eventSceneChangeFloor += UpdateFloorVisibility;

	}

	public void OnDestroy(){
		Game.eventSceneChangeFloor -= UpdateFloorVisibility;
	}

	public void UpdateFloorVisibility()
	{
		_UpdateFloorVisibility(false);
	}

	public void _UpdateFloorVisibility(bool forced)
	{
		bool showActive = true;

		// In this branch showActive stays true, so the container stays shown and TComputer is told
		// it is enabled.
		if (ghostAnchor.childCount > 0) {				//pc just ordered but not visualized onscreen

			if (forced) {
				//just need this dirty change to have the destiny and triger the ghost.
				gameObject.SetActive(true);
			}

			if (Engine.Get ().narrativa.CanAccessNewPC ()) {

				if (Loader.ActualScene == Loader.Escenario.Casa3 || Game.instance.currentActiveFloor >= floor) {
					gameObject.SetActive (true);
				} else {
					gameObject.SetActive (false);
				}
			} else {
				gameObject.SetActive (false);
			}
		} else {
			if (Game.instance.currentActiveFloor < floor)
			{
				if (UIController.instance.activePopup != null && Game.instance.loaded) {
					if (UIController.instance.activePopup is UIVideoCardsGame|| UIController.instance.activePopup is UIVideoEditor || UIController.instance.activePopup is UIVideoCreativity) {
						showActive = true;
					} else {
						showActive = false;
					}
				}
				else
				{
					showActive = false;
				}
			}
			else
			{
				showActive = true;
			}
		}

		// The container is switched only when its state changes, unless forced.
		if (objectsContainer.activeSelf != showActive || forced) {
			objectsContainer.SetActive (showActive);
		}

		if (showActive) {
			mycomputer.OnFloorEnable ();
		} else {
			mycomputer.OnFloorDisable ();
		}
	}
}
