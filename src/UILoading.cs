/*
 * Runs a persistent loading screen with an eased progress bar. The instance getter finds or
 * instantiates the screen and cancels a pending SelfDestroy, and Awake keeps the first copy across
 * scenes and applies seasonal art. ShowLoading and SetPercent set a target that Update eases
 * towards. HideLoading hides the screen through a coroutine that resets progress and schedules
 * SelfDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UILoading : MonoBehaviour { 
	public delegate void OnAnimationFinish();
	
	static UILoading _instance;
	
	public GameObject objectLoading;
	
	public Image fillImage;
	public Text fillText;
	public Text fillLoading;

	public GameObject objectSuperAlertClose;
	public Text textSuperAlertClose;

	public static bool fullLoaded = false;

	public string[] seasonImages;
	public string[] seasonBackgrounds;
	public string[] seasonForegrounds;
	public Color[] seasonTextColors;
	public Color[] seasonBackgroundColors;

	public Image blankImage;
	public Image backgroundImage;
	
	public static UILoading instance {
		get {
			// Reading the getter revives a screen that is counting down to SelfDestroy, so a
			// screen reused within ten seconds of hiding is not destroyed.
			if(_instance == null) {
				_instance = GameObject.FindObjectOfType<UILoading>();
				if (_instance == null) {
					GameObject go = GameObject.Instantiate(Resources.Load("Prefabs/UILoading"), Vector3.zero, Quaternion.identity) as GameObject;
					_instance = go.GetComponent<UILoading>();
				} else {
					_instance.CancelInvoke("SelfDestroy");
				}
			} else {
				_instance.CancelInvoke("SelfDestroy");
			}
			return _instance;
		}
	}
	
	void Awake() {
		Debug.Log ("awake del loading");
		DontDestroyOnLoad(gameObject);
		if(_instance == null || _instance == this) {
			_instance = this;
			_instance.objectLoading.SetActive(false);
			_instance.objectSuperAlertClose.SetActive(false);
		} else {
			Destroy(gameObject);
		}

		if (SeasonCustomizer.GetCurrentSeason() != SeasonCustomizer.SeasonName.None) {
			// Season values index the season arrays from 1: idx 2 reads seasonImages[1],
			// seasonBackgrounds[1] and the matching colour entries. Sprites in that resource are
			// matched by name to the background or the fill.
			int idx = (int)SeasonCustomizer.GetCurrentSeason();
			if (seasonBackgrounds.Length >= idx) {
				Debug.Log ("loading " + seasonBackgrounds[idx-1]);
				Sprite[] sprites = Resources.LoadAll<Sprite>(seasonImages[idx-1]);
				for (int i = 0; i < sprites.Length; ++i) {
					if (sprites[i].name == seasonBackgrounds[idx-1]) {
						backgroundImage.sprite = sprites[i];
					} else if (sprites[i].name == seasonForegrounds[idx-1]) {
						fillImage.sprite = sprites[i];
					}
				}
				fillText.color = seasonTextColors[idx-1];
				fillLoading.color = seasonTextColors[idx-1];
				blankImage.color = seasonBackgroundColors[idx-1];
			}
		}
	}
	
	
	public OnAnimationFinish callback;
	
	/// <summary>
	/// If the screen is already visible, the bar jumps to full instead of restarting. In either
	/// case a given callback runs at once.
	/// </summary>
	public void ShowLoading(OnAnimationFinish _callback = null) {
		fullLoaded = false;
		GameCursor.instance.SetCursor(GameCursor.CursorType.LOAD);
		if (objectLoading.activeSelf) {
			// it's already shown, so just increase the percent to 100
			SetPercent(1f);
			
			if (_callback != null)
				_callback.Invoke();
			
		} else {
			
			SetPercent(0f);
			objectLoading.SetActive(true);
			
			if (_callback != null)
				_callback.Invoke();
		}
	}
	
	
	public void SetPercent(float zer_to_one) {
		// The bar never moves backwards except to 0. With actualPercent 0.3 and a previous target
		// of 0.5, SetPercent(0.4) raises actualPercent to 0.5 and keeps the target at 0.5. A
		// nonzero target of 0.1 or less is kept here, but Update later lifts it to actualPercent.
		actualPercent = Mathf.Max(actualPercent, desiredPercent);					// prevent jumps backwards
		desiredPercent = Mathf.Clamp(zer_to_one, 0, 1f);
		
		if (desiredPercent > 0.1f) {
			desiredPercent = Mathf.Max(actualPercent, desiredPercent);			// the loading always looks better if never goes backwards
		}
		
		if (desiredPercent >= 1f) {
			actualPercent = 1f;
			fillImage.fillAmount = 1f;
			fillText.text = string.Empty;
		} else if (desiredPercent <= 0) {
			actualPercent = 0f;
			fillImage.fillAmount = 0f;
			fillText.text = string.Empty;
		}
	}
	
	bool _processHidingStarted = false;

	public void HideLoading() {
		// The flag stops a second call from starting another hide coroutine before the first one
		// has finished.
		if (_processHidingStarted)
			return;
		_processHidingStarted = true;
			StartCoroutine(cHideLoading());
	}
	
	public IEnumerator cHideLoading() {
		
		fullLoaded = true;
		fillText.text = string.Empty;
		GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL);
		
		yield return new WaitForSeconds(0.5f);
		
		objectLoading.SetActive(false);
		_processHidingStarted = false;
		
		yield return null;
		 
		SetPercent(0);
		
		// Scheduled last so the screen lingers for reuse; reading UILoading.instance within these
		// ten seconds cancels it.
		Invoke("SelfDestroy", 10f);
		
		yield break;
	}
		
	public void SelfDestroy () {
		_instance = null;
		DestroyObject(gameObject);
	}
	
	public bool IsShowing() {
		return objectLoading.activeSelf;
	}
	

	float actualPercent = 0;
	float desiredPercent = 0;
	
	public void Update() {
		
		if (!objectLoading.activeSelf) {
			if (fillImage.fillAmount != 0)
				fillImage.fillAmount = 0;
			return;
		}
		if (actualPercent >= 1f && fillImage.fillAmount >= 1f)
			return;
		
		if (actualPercent > desiredPercent) {
			if (desiredPercent == 0) {
				desiredPercent = 0f;
				actualPercent = 0f;
			} else {
				desiredPercent = actualPercent;	
			}
		}
		
		if (actualPercent < desiredPercent) {
			// Speed is the remaining gap per second, at least 0.05. Moving from 0.2 towards 0.8
			// with deltaTime 0.02 adds 0.012, reaching 0.212, which shows as 22% after rounding
			// up.
			actualPercent += Mathf.Max (0.05f, desiredPercent - actualPercent) * Time.deltaTime;
			fillImage.fillAmount = actualPercent;
			
			int intpercent = Mathf.CeilToInt(actualPercent * 100f);
			
			if (intpercent > 100) {
				actualPercent = 1f;
				intpercent = 100;
			}
			
			if (intpercent < 100) {
				fillText.text = intpercent + "%";
			} else {
				fillText.text = string.Empty;
			}
			
		}
	}

	public void ShowSuperAlertClose(string text) {
		textSuperAlertClose.text = text;
		objectSuperAlertClose.SetActive(true);
		Invoke("SuperCloseDelayed", 20f);
	}
	public void SuperCloseDelayed() {
		Application.Quit();
		Debug.Log("Exiting app");
	}
}
