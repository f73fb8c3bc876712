/*
 * Shows or hides everything under an object depending on whether its floor is the active one. It
 * registers with Game.instance.floorObjects in Start and reacts to Game.eventSceneChangeFloor. It
 * does nothing until CollectChildcomponents has cached its child renderers, colliders and TObject
 * components.
 */
using UnityEngine;

public class ObjectFloor : MonoBehaviour {

	public int floor;
	public bool disableTObject;
	Renderer[] renderers;
	Collider[] colliders;
	TObject[] objectsFloor;
	bool init = false;
	TObject tbj;
	bool visible=true;

    public void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so a destroyed object stops receiving
        // floor changes.
        Game.eventSceneChangeFloor += UpdateFloorVisibility;
    }

    public void OnDestroy()
    {
        Game.eventSceneChangeFloor -= UpdateFloorVisibility;
    }

	// Use this for initialization
	void Start () {
		init = false;
		if (Game.instance == null) 
			return;
		Game.instance.floorObjects.Add(this);
		tbj = GetComponent<TObject> ();
	}

	public void CollectChildcomponents(){

		if (this == null || gameObject == null) {
			renderers = null;
			colliders = null;
			objectsFloor = null;
		} else {
			renderers = GetComponentsInChildren<Renderer>(true);
			colliders = GetComponentsInChildren<Collider>(true);
			objectsFloor = GetComponentsInChildren<TObject>(true);
		}

		init = true;
	}
	public void UpdateFloorVisibility(){
		_UpdateFloorVisibility ();
	}
	public void _UpdateFloorVisibility(bool force = false){

		// Ignored until the child components are cached and the game has loaded.
		if (init == false)
			return;

		if (Game.instance.loaded == false)
			return;

		if (Game.instance.currentActiveFloor == floor) {
			SetVisible (true, force);
			return;
		} 

		bool grouped = false;

		// Off the active floor, objects stay visible only while one of these four popups is open.
		if (UIController.instance.activePopup != null) {
			if (UIController.instance.activePopup is UIVideoCardsGame || UIController.instance.activePopup is UIVideoEditor)
				grouped = true;
			else if (UIController.instance.activePopup is UIVideoCreativity || UIController.instance.activePopup is UIGamesCollection)
				grouped = true;
		}
		SetVisible (grouped, force);
	}
	public void SetVisible(bool value, bool force = false){

		// Skips work when the state is unchanged; force reapplies it anyway.
		if (force==false && visible == value)
			return;

		if (disableTObject && tbj != null) {
			tbj.enabled = value;
		}

		for (int i=0; colliders!=null && i<colliders.Length; i++) {
			// Destroyed components are skipped.
			if (colliders [i] == null)
				continue;

			colliders [i].enabled = value;
		}

		for (int i=0; renderers !=null && i<renderers.Length; i++) {
			if (renderers [i] == null)
				continue;

			renderers [i].enabled = value;
		}

		for (int i=0; objectsFloor!=null && i<objectsFloor.Length; i++) {
			if (objectsFloor [i] == null)
				continue;

			objectsFloor [i].SetStatusByFloor(value);
		}
		visible = value;
	}
}
