using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Base shelf: fills its boxes with owned items and zooms a dedicated camera onto the shelf before
/// opening the collection screen.
/// </summary>
public class GameShelf : MonoBehaviour {

	public Transform endFirstCameraTransform;
	public Transform endSecondCameraTransform;

	public Camera movingCamera; 

	public Transform boxesShelfParent;
	public List<GameObject> boxesList;

	protected int boxNumber;

	public Collider colliderFirstShelves;
	public Collider colliderSecondShelves;

	protected virtual void Awake(){
		boxesList = new List<GameObject>();
		// Box order follows the child order under boxesShelfParent; subclasses fill boxes by index
		// in that order.
		foreach(Transform child in boxesShelfParent){
			boxesList.Add(child.gameObject);
		}
	}
		
	/// <summary>
	/// Inits the shelves.
	/// </summary>
	public void InitShelves(){
		SetBoxes();
	}

	/// <summary>
	/// Sets the boxes with games or consoles.
	/// </summary>
	public void SetBoxes(){
		StartCoroutine(cSetBoxes());
	}

	protected virtual IEnumerator cSetBoxes(){yield return null;}
	public virtual int FreeGameSpaces(){ return 0; }

	public bool CanPurchaseItem(){
		// Free space is defined per subclass; the base returns 0, so a plain shelf never allows
		// purchases.
		return FreeGameSpaces () > 0;
	}

	/// <summary>
	/// Gets the initialized game boxes number.
	/// </summary>
	/// <returns>The initialized game boxes number.</returns>
	public int GetInitializedGameBoxesNumber(){
		return boxNumber;
	}

	/// <summary>
	/// Moves the camera to the first shelves and opens the games screen.
	/// </summary>
	public void StartFirstCameraTransition(){
		
		// Disabled so the shelf cannot be clicked again during the zoom;
		// StartCloseCameraTransition re-enables it.
		colliderFirstShelves.enabled = false;

		// Convert starts values of camera
		Transform startTransform = Game.instance.cameras.mainCamera.transform;
		
		// The moving camera starts exactly where the main camera is so the switch has no visible
		// jump.
		movingCamera.transform.position = startTransform.position;
		movingCamera.transform.rotation = startTransform.rotation;

		// Activate camera
		Game.instance.cameras.SetCamera(movingCamera);

		// Start animation
		Game.instance.cameras.MoveCameraTo(movingCamera, endFirstCameraTransform.position, endFirstCameraTransform.rotation.eulerAngles, 
			2.0f, ShowScreenGames);
		
		// Play sound
		SoundManager.playSound("tutorial_zoom");
	}

	void ShowScreenGames(){
		UIController.instance.ShowScreen (UIController.EPopup.CollectionGames);
	}

	/// <summary>
	/// Moves the camera to the second shelves and opens the consoles screen.
	/// </summary>
	public void StartSecondCameraTransition(){
		
		colliderSecondShelves.enabled = false;

		// Convert starts values of camera
		Transform startTransform = Game.instance.cameras.mainCamera.transform;
		
		movingCamera.transform.position = startTransform.position;
		movingCamera.transform.rotation = startTransform.rotation;

		// Activate camera
		Game.instance.cameras.SetCamera(movingCamera);

		// Start animation
		Game.instance.cameras.MoveCameraTo(movingCamera, endSecondCameraTransform.position, endSecondCameraTransform.rotation.eulerAngles, 
			2.0f, ShowScreenConsoles);

		// Play sound
		SoundManager.playSound("tutorial_zoom");
	}

	void ShowScreenConsoles(){
		UIController.instance.ShowScreen (UIController.EPopup.CollectionConsoles);
	}

	/// <summary>
	/// Starts the close camera transition.
	/// </summary>
	public void StartCloseCameraTransition(){
		// Only the second collider is null-checked, so both colliders are expected to be assigned
		// together.
		if (colliderSecondShelves != null) {
			colliderSecondShelves.enabled = true;
			colliderFirstShelves.enabled = true;
		}
		if (movingCamera != null && movingCamera.gameObject!=null)
			movingCamera.gameObject.SetActive (false);
	
		if(Game.instance!=null && Game.instance.cameras!=null)
			Game.instance.cameras.SetMainCamera ();
	}

	/// <summary>
	/// Cancells all transitions.
	/// </summary>
	public void CancellAllTransitions(){
		// Only stops Invoke calls; the fill coroutine and camera moves are not cancelled here.
		CancelInvoke ();
	}

}
