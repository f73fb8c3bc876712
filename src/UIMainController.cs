/*
 * Owns the title menu's screens and the order in which the menu starts. Start begins the
 * PlayerPrefsCustom setup and shows the loading overlay. Once the overlay is up, Google Play
 * sign-in is tried once per run, and cLoad waits for preferences, loads and applies settings,
 * pre-initialises the load and main screens and switches to the main screen. ChangeScreen swaps
 * screens by running the new screen's Init, playing the old screen's out animation and starting
 * the new screen's in animation from that animation's completion callback. Other scripts reach the
 * controller through the static instance property.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;




using UnityEngine.UI;


public class UIMainController : MonoBehaviour
{

	/// <summary>
	/// NONE and OPTIONS_MAIN have no case in ChangeScreen, so asking for them does not replace
	/// currentScreen.
	/// </summary>
	public enum MAIN_SCREEN
	{
		NONE = 0,
		MAIN,
		LOAD,
		OPTIONS_MAIN,
		OPTIONS_GAME
	}

	public UIMainScreen uiMain;
	public UIMainScreen uiLoad;
	public UIMainScreen uiOptionsGame;
	public UIMenuConfirmation uiMenuConfirmation;
	public Text version_text;
    public CanvasScaler canvasScalerMainMenu; 

    /// <summary>
    /// Static, so it stays false after the first sign-in attempt even when the menu scene is loaded
    /// again.
    /// </summary>
    static bool sAutoAuthenticate = true;

	//---------------------

	private static UIMainController _instance;
	/// <summary>
	/// currentScreen is the screen shown now and lastScreen is the one being animated out; Start
	/// sets both to null.
	/// </summary>
	private MAIN_SCREEN currentScreenEnum;
	private UIMainScreen currentScreen;
	private UIMainScreen lastScreen;
    public Text infoButtonGoogle;
    #region PROPERTIES


    /// <summary>
    /// Finds the controller in the scene on first use and caches it; stays null when the scene has
    /// none.
    /// </summary>
    public static UIMainController instance
	{
		get
		{
			if (_instance == null)
			{
 				_instance = FindObjectOfType(typeof(UIMainController)) as UIMainController;
				
			}
			return _instance;
		}
	}

	#endregion

	void Awake()
	{

		version_text.text="v"+Application.version;
	}

	// Use this for initialization	
	void Start ()
	{
		// The callback configures input on the first run; cLoad separately polls the parameterless
		// Initialize until it returns true.
		PlayerPrefsCustom.Initialize(delegate ()
		{
			InputEventManager.ConfigureInputFirstExecution();
		});


		currentScreenEnum = MAIN_SCREEN.NONE;
		currentScreen = null;
		lastScreen = null;

		// Everything after this waits until the loading overlay has been shown and calls back.
		UILoading.instance.ShowLoading(delegate()
		{
			if (sAutoAuthenticate)
			{
				GooglePlayGamesManager.Instance.Authenticate();

				sAutoAuthenticate = false;
			}

			StartCoroutine( cLoad());
		});

		AnalyticsTracker.TrackEvent("Settings", "Language", LocaleManager.currentLanguage);
	}

	public void showPopupConfirmation(string title, string acceptBut, string cancelBut, UIMenuConfirmation.delegate_Result callback)
	{
		uiMenuConfirmation.In(LocaleManager.getLiteral (title),
			LocaleManager.getLiteral (acceptBut),
			LocaleManager.getLiteral (cancelBut), callback);
	}

	IEnumerator cLoad()
	{
        // Waits frame by frame until preferences are ready, since the settings below are read from
        // them.
        while (PlayerPrefsCustom.Initialize()==false)
		{
			yield return null;
		}		

		GameSettings.LoadSavedSettings ();

		StartCoroutine ( GameSettings.ApplyGraphicsSettings ());

		yield return null;

		// uiLoad builds its slot rows here, once per menu load, before any screen is shown.
		uiLoad.PreInit ();
		uiMain.PreInit ();

		yield return null;


        UILoading.instance.SetPercent(1f);
		// The bar stays at 100% for one scaled second before the menu appears.
		yield return new WaitForSeconds (1);

		// lastScreen is null and currentScreen is still null from Start, so the ChangeScreen below
		// takes its first-show path: it hides all three screens and plays the main screen's in
		// animation at once.
		lastScreen = null;

		ChangeScreen (MAIN_SCREEN.MAIN);

		UILoading.instance.HideLoading();
        // Input is unblocked only after the main screen has been asked to show.
        InputEventManager.blockInput = false;
	}



	public void SetCurrentScreen (UIMainScreen current)
	{
		currentScreen = current;
	}

	public void ChangeScreen (MAIN_SCREEN newScreen)
	{
		if(GamepadGUIController.instance!=null)
        {
			// The switch is dropped whenever GamepadGUIController reports InItem for this object.
			if (GamepadGUIController.instance.InItem(gameObject)) return;
        }
		currentScreenEnum = newScreen;

		lastScreen = currentScreen;

		// All screens are hidden up front only on a first show; later swaps rely on the old
		// screen's out animation.
		if (lastScreen == null)
		{
			uiMain.gameObject.SetActive (false);
			uiLoad.gameObject.SetActive (false);
			uiOptionsGame.gameObject.SetActive (false);
		}


		switch (currentScreenEnum)
		{
		case MAIN_SCREEN.MAIN:
			// Init runs before the old screen has finished animating out.
			uiMain.Init ();
			currentScreen = uiMain;
			break;

		case MAIN_SCREEN.LOAD:
			uiLoad.Init ();
			currentScreen = uiLoad;
			break;

		case MAIN_SCREEN.OPTIONS_GAME:
			uiOptionsGame.Init ();
			currentScreen = uiOptionsGame;
			break;
		}

		if (lastScreen == null)
		{
			currentScreen.In (null);
		}
		else
		{
			// The next screen's in animation starts only from the out callback, so the swap
			// completes only once the old screen reports that its out animation has finished.
			lastScreen.Out (delegate()
			{
				if (currentScreen != null)
				{
					currentScreen.In (null);
				}
			});
		}
	}


	public void OnSignIn()
	{
		// Presses made during an authentication attempt are ignored.
		if (GooglePlayGamesManager.Instance.Authenticating)
		{
			
			return;
		}
		if (GooglePlayGamesManager.Instance.Authenticated)
		{
			GooglePlayGamesManager.Instance.SignOut();
            
            // The label is reset to the sign-in text only here, after a sign-out.
            infoButtonGoogle.text = "Sign in with Google";
		}
		else
		{
			GooglePlayGamesManager.Instance.Authenticate();
		}
	}

	public void OnAchievements()
	{
		// Without a sign-in, the first press only starts authentication; opening the achievements
		// UI needs a later press.
		if (GooglePlayGamesManager.Instance.Authenticated)
		{
			
			GooglePlayGamesManager.Instance.ShowAchievementsUI();
		}
		else
		{
			GooglePlayGamesManager.Instance.Authenticate();
		}
	}

	public UIMainScreen GetCurrentScreen()
	{
		return currentScreen;
	}

	public MAIN_SCREEN GetCurrentScreenEnum()
	{
		return currentScreenEnum;
	}
}
