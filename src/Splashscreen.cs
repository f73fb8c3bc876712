/**
 * @class Splashscreen
 * @brief This class takes care of the splash screen and configurations launching actions.        
 */
using System.Globalization;
using System.Threading;
using UnityEngine;

public class Splashscreen : MonoBehaviour {

	/// <summary>
	/// Indicates if the player jumped.
	/// </summary>
	bool hasJumped = false;
    /// <summary>
    /// Wait before skip input is accepted, so a key still held from launch cannot skip at once.
    /// </summary>
    public UISplashScreen uiSplash;

    void OnDisable()
    {
        InputEventManager.OnOK -= OnSkipSplashScreen;
        InputEventManager.OnAnyButton -= OnSkipSplashScreen;
    }

    void Awake() {
        // On first launch the save system and player preferences load asynchronously; input setup
        // and locale text wait until both callbacks finish.
        if (SaveGameDataManager.Instance.initialized == 0)
        {
            SaveGameDataManager.Instance.PreInit();
            SaveGameDataManager.Instance.Init(() =>
            {
                PlayerPrefsCustom.Initialize(() =>
                {
                    InputEventManager.ConfigureInputFirstExecution();
                    uiSplash.CanShowLocaleDependantContent();
                    Invoke("CanJumpNow", 1.0f);
                });
            });
        } else
        {
            uiSplash.CanShowLocaleDependantContent();
            Invoke("CanJumpNow", 1.0f);
        }
    }

    // Use this for initialization
    void Start () {
        Debug.Log("start splashscreen");
		// Fixes number and date formatting to one culture, whatever the machine's settings are.
		System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-GB");
        GameCursor.instance.HideCursor();

        AnalyticsTracker.TrackEvent("Game", "GameSettings", "Start", 1);//we track initial settings
        // Mouse position when the splash screen opens.
        mouseOriginalPos = Input.mousePosition;

        if (UILoading.instance != null && UILoading.instance.IsShowing())
        {
            UILoading.instance.HideLoading();
        }
    }

    private void CanJumpNow()
    {
        Debug.Log("CanJumpNow");
        uiSplash.ShowSkip();
        // Skip handlers are added only here, after the delay, and removed in OnDisable.
        InputEventManager.OnOK += OnSkipSplashScreen;
        InputEventManager.OnAnyButton += OnSkipSplashScreen;
        if (!InputEventManager.IsGamePadControlled) GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL);
    }

    void GamepadDisconnected()
    {
        InputEventManager.ChangeGamepadControl(false, false);
        uiSplash.ChangeMessage();
        GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL);
    }

    void GamepadReconnected()
    {

    }

    void JumpToMain() {
		// Guards against loading the main scene twice when several skip events arrive in the same
		// frame.
		if (hasJumped) {
			return;
		}
		hasJumped = true;
		CancelInvoke ();
        SoundManager.setCurrentMusic("menu_music");
        Loader.LoadScene("main");
    }

    void JumpToSaveInfo() {
        CancelInvoke();
        InputEventManager.blockInput = true;
		JumpToMain ();
    }

	public float mouseThreshold = 10;
	Vector3 mouseOriginalPos;
    bool has_jumped;

    /// <summary>
    /// The first input that arrives sets the control scheme: Enter keeps the current device, a left
    /// click switches to mouse, and any other button while a gamepad is present switches to
    /// gamepad. All paths then leave the splash screen.
    /// </summary>
    void OnSkipSplashScreen() {
        if (has_jumped)
            return;

        has_jumped = true;
        if (Input.GetKey(KeyCode.Return))
        { //Si tenemos pulsado el Enter
            PlayerPrefsCustom.SetInt("IS_CONTROL_CONFIGURED", 1);
            PlayerPrefsCustom.Save();

            if (InputEventManager.IsGamePadControlled)
            {
                InputEventManager.ChangeGamepadControl(true, true);
                GameCursor.instance.HideCursor();
            }
            else
            {
                InputEventManager.ChangeGamepadControl(false, true);
            }
        }
        else if (Input.GetMouseButton(0))
        { //Si tenemos un click encima de la splash screen, cambiamos el control, pero ahora a mouse
            if (InputEventManager.IsGamePadControlled)
            { //si estábamos controlando el gamepad, configuramos el mando a mouse y cambiamos a mouse
                PlayerPrefsCustom.SetInt("IS_CONTROL_CONFIGURED", 1);
                PlayerPrefsCustom.Save();
                InputEventManager.ChangeGamepadControl(false, true);
            }
        }
        else if ((!InputEventManager.IsGamePadControlled) && (InputEventManager.HasGamepadAvailable()))
        { //Caso en el que movamos el mando y no estemos controlando el mando:
            PlayerPrefsCustom.SetInt("IS_CONTROL_CONFIGURED", 1);
            PlayerPrefsCustom.Save();
            InputEventManager.ChangeGamepadControl(true, true);
            GameCursor.instance.HideCursor();
        }
        JumpToSaveInfo();
    }
} //end of class Splashscreen
