/*
 * Keeps a single persistent AudioListener that follows the player. It destroys every other
 * listener and refreshes its target after loading and scene changes, through static events. Each
 * frame it copies the player's position and rotation, or keeps searching while no player is found.
 */
using UnityEngine;

public class AudioListenerFollower : MonoBehaviour {
	public static AudioListenerFollower instance = null;
	
	private bool eventualized = false;
	private AudioListener myListener;

	private Transform myTransform;
	private Transform playerTransform;

	public void Awake() {
		if(instance == null) {
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else if(instance != this){
			// A duplicate returns before subscribing and before eventualized is set, so its
			// OnDestroy leaves the surviving instance's handlers subscribed.
			DestroyImmediate(this.gameObject);
			return;
		}

		eventualized = true;

		myTransform = this.transform;
		myListener = this.GetComponent<AudioListener>();

		Game.eventLoadingCompleted += OnLevelLoaded;
		Loader.eventLoadScene += CleanOtherListeners;
	}

	public void OnDestroy() {
		if (eventualized) {
			Game.eventLoadingCompleted -= OnLevelLoaded;
			Loader.eventLoadScene -= CleanOtherListeners;
		}
	}

	private void Start() {
		OnLevelLoaded();
	}

	public void OnLevelLoaded() {
		this.RefreshPlayerInstance();
		this.CleanOtherListeners();
	}

	private void RefreshPlayerInstance() {
		if (Loader.ActualScene == Loader.Escenario.Unknown) {
			return;
		}

		if (Loader.ActualScene == Loader.Escenario.CharacterCreation) {
			GameObject goPlayer = GameObject.Find("Player");
			if (goPlayer != null) {
				this.playerTransform = goPlayer.transform;
			}
			return;
		}

		// Outside character creation the first player is followed. With no player, the listener is
		// placed 2 units in front of the main camera, and Update retries each frame.
		if (Game.instanceLight != null && Game.instance.player != null && Game.instance.player [0] != null) {
			this.playerTransform = this.playerTransform = Game.instance.player [0].transform;
		} else if(Camera.main != null){
			Vector3 posInFrontOfCamera = Camera.main.transform.position + Camera.main.transform.forward * 2f;
			myTransform.position = posInFrontOfCamera;
		}
	}

	public void CleanOtherListeners() {
		AudioListener[] listeners = Object.FindObjectsOfType<AudioListener>();
		for (int i = 0; i < listeners.Length; i++) {
			// Child listeners, inactive ones included, are destroyed as well, leaving only this
			// component.
			AudioListener[] childListeners = listeners[i].transform.GetComponentsInChildren<AudioListener>(true);
			for(int j = 0; j < childListeners.Length; j++) {
				if (childListeners [j] != this.myListener) {
					Destroy(childListeners[j]);
				}
			}
			if (listeners [i] != this.myListener) {
				Destroy(listeners[i]);
			}
		}
	}

	private void Update() {
		if (this.playerTransform == null) {
			this.RefreshPlayerInstance();
		} else  {
			this.myTransform.position = this.playerTransform.position;
			this.myTransform.rotation = this.playerTransform.rotation;
		}
	}
}
