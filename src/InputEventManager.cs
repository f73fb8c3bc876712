/*
 * Turns raw Unity input into static C# events, once per frame. Awake sets up one persistent
 * instance, picks the keyboard/mouse UI module and builds the InputInterfaceDefault backend.
 * Update then refreshes that backend and passes each value in the EInputEvent list built in Awake
 * to SendInputEvent. SendInputEvent reads stick, D-pad, button and key state and raises an event
 * only when it has subscribers. The static IsGamePadControlled flag, which ChangeGamepadControl
 * stores through PlayerPrefsCustom, decides whether the camera, pointer and UI navigation cases
 * take their gamepad or keyboard/mouse branch. The same object owns a child UIPopupAlert that
 * other code shows and hides through ShowAlert and HideAlert.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputEventManager : MonoBehaviour
{
	/// <summary>
	/// Scale factors applied to raw axis values before they reach camera handlers. For example, a
	/// full right-stick push of 1 becomes a move of 1/24 ≈ 0.042 or a rotation of 1/16 = 0.0625,
	/// and a full R2 pull becomes a zoom of 0.5.
	/// </summary>
	private static float cameraMoveFactor = 1f / 24f;
	private static float cameraRotateFactor = 1f / 16f;
	private static float cameraZoomFactor = 1f / 2f;
	private static float cameraMouseZoomFactor = 8f;

	/// <summary>
	/// Scales left-stick values for OnGamepadMove, so a half push of 0.5 is reported as 8.
	/// </summary>
	public static float mouseMoveFactor = 16f;                      // input axis multiplier

	/************* Instance ****************/
	public static InputEventManager instance;
	/// <summary>
	/// Every EInputEvent value, filled once in Awake and walked in order by Update, so list order
	/// is the order in which events fire within a frame.
	/// </summary>
	private List<EInputEvent> inputEventValues;
	/// <summary>
	/// Backend that maps logical buttons and axes to Unity input; it is null until Awake creates
	/// it.
	/// </summary>
	private InputInterface input;
	#region Events declaration
	/// <summary>
	/// Each event is raised from SendInputEvent only while it has at least one subscriber. Camera
	/// values arrive already multiplied by the factors above, and OnCameraMove is also raised by
	/// SetCameraMoveOffset.
	/// </summary>
	public static event Action<float, float> OnCameraMove ;			// horizontal, vertical
	public static event Action<float, float> OnCameraRotate ;		// horizontal, vertical
	public static event Action<float> OnCameraZoom ;				// factor

	public static event Action OnCameraCenter ;						

	public static event Action OnSpeedToggle;
	public static event Action<int> OnSpeedChange;


	public static event Action OnMouseMove ;

	public static event Action<float, float> OnGamepadMove ;		// horizontal, vertical
	public static event Action OnMouseIsStop ;

	public static event Action OnHUDMenu ;

	public static event Action<UIGame.HUDOptions> OnHUDOption ;

	public static event Action OnOK ;
	public static event Action OnOKAll ;
	public static event Action OnCancel ;
	public static event Action OnAlt1 ;
	public static event Action OnAlt2 ;

	public static event Action OnTabLeft ;
	public static event Action OnTabRight ;
	public static event Action OnContinuosTabRight ;
	/// <summary>
	/// The four floats are one axis split by sign: north and east carry the stick values, south and
	/// west their negations, so when the stick is off centre exactly one of each pair is positive.
	/// </summary>
	public static event Action<float,float,float,float> OnNavigate ;				// north, south, west, east
	public static event Action<float, float, float, float> OnNavigateUI ;        	// north, south, west, east
    public static event Action<float, float, float, float> OnNavigateUINoRetard;   // north, south, west, east
    public static event Action<float, float, float, float> OnNavigateMinigame ;	// north, south, west, east
	public static event Action OnPressMinigame ;
	public static event Action OnReleaseMinigame ;

	public static event Action OnAction ;                 							// used for both Interactions and for M&K Mode

	public static event Action OnStart ;
	public static event Action OnDebug ;
	public static event Action OnSkip ;
	public static event Action OnAnyButton ;

	public static event Action OnShowControlsInfo ;

	public static event Action OnShowMobilePhone ;

	public static event Action OnFocusActions ;
	public static event Action OnFocusVideos ;

	public static event Action OnPlayerToggle ;
	public static event Action<int> OnPlayerChange ;

	/// <summary>
	/// Raised through the two private forwarding methods that Awake hands to the backend's
	/// Initialize.
	/// </summary>
	public static event Action OnGamepadDisconected;
	public static event Action OnGamepadReconnected;

	public static event Action<GamepadPlatformType> OnGameInputChanged;

    #endregion


    /// <summary>
    /// Static and shared by all callers; set by ChangeGamepadControl and read every frame to choose
    /// between the gamepad and keyboard/mouse branches in SendInputEvent.
    /// </summary>
    public static bool IsGamePadControlled = false;					// indicates input control
	public static GamepadPlatformType currentPlatformType = GamepadPlatformType.None;




	// Para eliminar este squeleto y el retard del UI navigate
	private UnityEngine.UI.InputField previousInputField = null;

	

	/************* Block input ****************/
	public static bool blockInput = false;
       
	//alert
	private UIPopupAlert alert;


	/// <summary>
	/// Is any stick or the D-Pad being moved?
	/// </summary>
	public bool isMovingJoystick()
	{
		// Before Awake has created the backend there is nothing to read, so no movement is
		// reported.
		if (input == null)
		{
			return false;
		}

		// Any non-zero reading on either stick or on the D-pad counts; there is no dead zone
		// beyond what the Unity axis settings apply.
		return Mathf.Abs(input.GetAxis(InputInterface.InputAxis.HorizontalLeft)) > 0f ||
			Mathf.Abs(input.GetAxis(InputInterface.InputAxis.VerticalLeft)) > 0f ||
			Mathf.Abs(input.GetAxis(InputInterface.InputAxis.HorizontalRight)) > 0f ||
			Mathf.Abs(input.GetAxis(InputInterface.InputAxis.VerticalRight)) > 0f ||
			Mathf.Abs(input.GetAxis(InputInterface.InputAxis.HorizontalDPad)) > 0f ||
			Mathf.Abs(input.GetAxis(InputInterface.InputAxis.VerticalDPad)) > 0f;
	}

	/// <summary>
	/// The first instance becomes the persistent singleton. Later ones destroy their object and
	/// return before building a second backend or touching the alert.
	/// </summary>
	protected void Awake()
	{
		if (instance == null)
		{
			//if not, set instance to this
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		//If instance already exists and it's not this:
		else if (instance != this)
		{
			//Destroy this, this enforces our singleton pattern so there can only be one instance.
			Destroy(this.gameObject);
			return;
		}
		inputEventValues = EnumUtil.GetValueList<EInputEvent>() ;

		// Keyboard and mouse
		UnityEngine.EventSystems.StandaloneInputModule sim = this.GetComponentInChildren<UnityEngine.EventSystems.StandaloneInputModule>(true);
		if( sim != null )
		{
			// Keyboard and mouse is the starting mode: the standalone module is enabled and forced
			// active, and the console module below is switched off. The includeInactive search
			// also finds modules on inactive children.
			sim.enabled = true;
			sim.forceModuleActive = true;
		}
		
		// Gamepad
		UnityEngine.EventSystems.ConsoleInputModule cim = this.GetComponentInChildren<UnityEngine.EventSystems.ConsoleInputModule>(true);
		if( cim != null )
		{
			cim.enabled = false; 
			cim.forceModuleActive = false;
		}

        // The backend receives the two private callbacks, which forward gamepad connection changes
        // to the static events.
        input = new InputInterfaceDefault();        // default InputInterface element

		if(input != null)
		{
			input.Initialize(GamepadDisconnected, GamepadReconnected);
		}

		// Needs a UIPopupAlert somewhere under this object; it starts hidden.
		InitAlert();
	}

	private void GamepadDisconnected()
	{
		if (OnGamepadDisconected != null)
		{
			OnGamepadDisconected();
		}
	}

	private void GamepadReconnected()
	{
		if (OnGamepadReconnected != null)
		{
			OnGamepadReconnected();
		}
	}



	/// <summary>
	/// While the loading screen is showing or blockInput is set, no event fires and the backend is
	/// not refreshed.
	/// </summary>
	public void Update()
	{
		if ((UILoading.instance != null && UILoading.instance.IsShowing()) || blockInput) 
		{
			return;
		}

		// Refreshed first so that every case dispatched below reads this frame's state.
		input.UpdateState();

		// One physical press can raise several events in the same frame. For example, L1 raises
		// both OnPlayerToggle and OnTabLeft when both have subscribers.
		for (int i = 0; i < inputEventValues.Count; i++)
		{
			SendInputEvent(inputEventValues[i]);
		}

		// Apaño cursores:
		if( Cursor.visible )
			Cursor.visible = false ;
		
	}


    /// <summary>
    /// Lets other code push a camera move through the same event. Values are divided by a further
    /// 16 compared with stick input, so x = 16 yields 16 × (1/24) / 16 ≈ 0.042. Offsets whose two
    /// parts are both within 1e-6 of zero are dropped.
    /// </summary>
    public static void SetCameraMoveOffset(float x, float y)
	{
		if (OnCameraMove != null)
		{
			if (Mathf.Abs(x) > 0.000001f || Mathf.Abs(y) > 0.000001f)
			{
				OnCameraMove(x * cameraMoveFactor / 16f, y * cameraMoveFactor / 16f);
			}
		}	  
	}
	
	/// <summary>
	/// Change the input control and set it as configured from now on first time
	/// </summary>
	public static void SetControlFirstTime()
    {
		// Acts only until the IS_CONTROL_CONFIGURED flag is stored, so later launches keep
		// whichever mode was saved.
		if (!IsControlSetFirstTime())
		{
			// HasGamepadAvailable returns false, so this first configuration selects
			// keyboard/mouse.
			bool canUseGamepad = HasGamepadAvailable();
			ChangeGamepadControl(canUseGamepad, true);		
			// The configured flag is written after the mode itself and then flushed with its own
			// Save.
			PlayerPrefsCustom.SetInt("IS_CONTROL_CONFIGURED", 1);
			PlayerPrefsCustom.Save();
		}
    }

	/// <summary>
	/// Has the control been stablished the first time?
	/// </summary>
	/// <returns>bool</returns>
	public static bool IsControlSetFirstTime()
    {
        // A missing key reads as 0, which counts as not configured.
        return PlayerPrefsCustom.GetInt("IS_CONTROL_CONFIGURED", 0) == 1;
    }

	/// <summary>
	/// Change the control to Keyboard/Mouse or Gamepad.
	/// </summary>
	/// <param name="newState">If set to <c>true</c> then Gamepad Control</param>
	/// <param name="save">If set to <c>true</c> save.</param>
	public static void ChangeGamepadControl(bool newState, bool save = true)
	{
		// The preference and the static flag are updated even when save is false; only the flush
		// to storage waits for a later Save.
		PlayerPrefsCustom.SetInt("IS_GAMEPAD_CONTROLLED", newState ? 1 : 0);
        InputEventManager.IsGamePadControlled = newState;

        if(save)
        {
			PlayerPrefsCustom.Save();
        }
	}

	/// <summary>
	/// Gamepad control is not offered, so no gamepad is reported as available.
    /// </summary>
	/// <returns>Always <c>false</c>.</returns>
	public static bool HasGamepadAvailable()
	{
        return false;
	}


	/// <summary>
	/// Sets the input control for the first time you launch the game.
	/// </summary>
	public static void ConfigureInputFirstExecution()
	{
		InputEventManager.IsGamePadControlled = false;
		
		// Module switching needs both CommonClon.instance and this class's singleton. Without
		// CommonClon only the EventSystem reset below runs.
		if (CommonClon.instance != null)
		{
			if (IsGamePadControlled)
			{
				UnityEngine.EventSystems.StandaloneInputModule sim = instance.GetComponentInChildren<UnityEngine.EventSystems.StandaloneInputModule>(true);
				if (sim != null)
				{
					sim.enabled = false;
					sim.forceModuleActive = false;
				}
				
				UnityEngine.EventSystems.ConsoleInputModule cim = instance.GetComponentInChildren<UnityEngine.EventSystems.ConsoleInputModule>(true);
				if( cim != null )
				{
					cim.enabled = true;
					cim.forceModuleActive = true;
				}
                
				GameCursor.instance.HideCursor();
			}
			else
			{
				// Same module setup as Awake, followed by the normal game cursor.
				UnityEngine.EventSystems.StandaloneInputModule sim = instance.GetComponentInChildren<UnityEngine.EventSystems.StandaloneInputModule>(true);
				if (sim != null)
				{
					sim.enabled = true;
					sim.forceModuleActive = true;
				}
				
				UnityEngine.EventSystems.ConsoleInputModule cim = instance.GetComponentInChildren<UnityEngine.EventSystems.ConsoleInputModule>(true);
				if( cim != null )
				{
					cim.enabled = false;
					cim.forceModuleActive = false;
				}
                
				GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL, false);
			}
		}
		
		// Disabling and then re-enabling the current EventSystem makes it run its disable and
		// enable steps again with the modules as just set.
		UnityEngine.EventSystems.EventSystem es = UnityEngine.EventSystems.EventSystem.current;
		if (es != null)
		{
			es.enabled = false;
			es.enabled = true ;
		}
		
	}



	/// <summary>
	/// Gets the first joystick connected name and returns String.Emtpy when there isn't any connected joystick.
	/// </summary>
	/// <returns>The first active joystick name.</returns>
	public static string GetFirstActiveJoystickName()
	{
		// Empty entries are skipped, so ["", "Pad"] returns "Pad"; an empty or all-empty array
		// returns string.Empty.
		string[] joystickNames = Input.GetJoystickNames();
		
		if (joystickNames.Length > 0)
		{
		    for (int i = 0; i < joystickNames.Length; i++)
		    {
		        if (!string.IsNullOrEmpty(joystickNames[i]))
		        {
		            return joystickNames[i];
		        }
		    }
		}
		
		return string.Empty;
	}


	/// <summary>
	// Dispatch the corresponding input events
	/// </summary>
	/// <param name="e"></param>
	private void SendInputEvent(EInputEvent e)
	{
		//éste update na más se encarga de recibir los inputbotones que puede mandar el usuario y redireccionarlo a su evento correspondiente en el switch
		switch (e)
		{
			// Camera movement
			case EInputEvent.EE_CAMERA_MOVE:
				// Gamepad: the right stick pans the camera unless R1 is held, in which case
				// EE_CAMERA_ROTATE uses the same stick instead.
				if (OnCameraMove != null)
				{
					if (IsGamePadControlled)			// Gamepad
					{
						float hor = input.GetAxis(InputInterface.InputAxis.HorizontalRight);
						float ver = input.GetAxis(InputInterface.InputAxis.VerticalRight);

						if (hor != 0.0f || ver != 0.0f)
						{
							if (!input.GetButton(InputInterface.InputButton.R1))       // event CAMERA_ROTATE is overridden
							{
								OnCameraMove(hor * cameraMoveFactor, ver * cameraMoveFactor);
							}
						}
					}
					else                                // Keyboard and mouse
					{
						// Either Shift key doubles pan speed; for example, full Horizontal with
						// Shift gives 1 × 1/24 × 2 ≈ 0.083.
						float accl = ( Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ) ? 2f : 1f;

						if (Input.GetAxis("Horizontal") != 0.0f || Input.GetAxis("Vertical") != 0.0f)
						{
							OnCameraMove(Input.GetAxis("Horizontal") * cameraMoveFactor * accl, Input.GetAxis("Vertical") * cameraMoveFactor * accl);
						}

                        // Vamos a probar a que la cámara se mueva rápido con la derecha:
                        if( Input.GetMouseButton(1) )
						{
							// Right-mouse drag pans against the mouse delta at 1.5 times key
							// speed, so Mouse X = 2 with Shift gives -2 × 1/24 × 2 × 1.5 = -0.25.
							// This can fire in the same frame as the key pan above.
							OnCameraMove( -Input.GetAxis("Mouse X") * cameraMoveFactor * accl * 1.5f, -Input.GetAxis("Mouse Y") * cameraMoveFactor * accl * 1.5f);
						}
					}
				}
				break;

			case EInputEvent.EE_CAMERA_ROTATE:
				if (OnCameraRotate != null)
				{
					if( IsGamePadControlled )			// Gamepad
					{
						float hor = input.GetAxis(InputInterface.InputAxis.HorizontalRight);
						float ver = input.GetAxis(InputInterface.InputAxis.VerticalRight);

						if (hor != 0.0f || ver != 0.0f)
						{
							// Counterpart of the pan case: the right stick rotates only while R1
							// is held.
							if (input.GetButton(InputInterface.InputButton.R1))
							{
								OnCameraRotate(hor * cameraRotateFactor, ver * cameraRotateFactor);
							}
						}
					}
					else                                // Keyboard and mouse
					{
						// Botones:
						float hor = Convert.ToSingle(Input.GetKey(KeyCode.E)) - Convert.ToSingle(Input.GetKey(KeyCode.Q));
						// Q and E give -1, 0 or +1 horizontally. Z and X rotate vertically only
						// while Ctrl is held, and the zoom case ignores Z and X under Ctrl, so the
						// same keys do not do both.
						float ver =  ( Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) ) ? Convert.ToSingle(Input.GetKey(KeyCode.Z)) - Convert.ToSingle(Input.GetKey(KeyCode.X)) : 0f;
						
						if (hor != 0.0f || ver != 0.0f)
						{
							OnCameraRotate(hor * cameraRotateFactor, ver * cameraRotateFactor);
						}

						// Middle-mouse drag rotates, negated like the right-drag pan.
						if( Input.GetMouseButton(2) )
						{
							OnCameraRotate(-Input.GetAxis("Mouse X") * cameraRotateFactor, -Input.GetAxis("Mouse Y") * cameraRotateFactor);
						}
					}
				}
				break;

			case EInputEvent.EE_CAMERA_ZOOM:
				if (OnCameraZoom != null)
				{
					if (IsGamePadControlled)			// Gamepad
					{
						// The R2 value is halved, so a full pull of 1 zooms by 0.5.
						float zoomAmount = input.GetAxis(InputInterface.InputAxis.R2);

						if (zoomAmount != 0.0f)
						{
							OnCameraZoom(zoomAmount * cameraZoomFactor);
						}
					}
					else                     // Keyboard and mouse
					{
						// Without Ctrl, Z or keypad plus gives +1 and X or keypad minus gives -1;
						// holding both gives 0 and sends nothing. Key and scroll-wheel zoom are
						// passed unscaled.
						float zoomAmount = ( Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) ) ? 0f : Convert.ToSingle( Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.KeypadPlus) ) - 
                                                                Convert.ToSingle( Input.GetKey(KeyCode.X) || Input.GetKey(KeyCode.KeypadMinus) );
						
						if (zoomAmount != 0.0f)
						{
							OnCameraZoom(zoomAmount);
						}
						
						if (Input.mouseScrollDelta.y != 0.0f)
						{
							OnCameraZoom(Input.mouseScrollDelta.y);
						}
					}
				}
				break;

			case EInputEvent.EE_CAMERA_CENTER:
				if (OnCameraCenter != null)
				{
					// Home and R3 are read as presses, so holding them centres the camera only
					// once.
					if (Input.GetKeyDown(KeyCode.Home) || input.GetButtonDown(InputInterface.InputButton.R3))
					{
						OnCameraCenter();
					}
				}
				break;

			case EInputEvent.EE_TIME_SPEED_TOGGLE:
				// L3 toggles the speed, while Space or keypad 0, 1 and 2 send a speed index
				// directly; the keys are checked in either control mode.
				if (OnSpeedToggle != null && input.GetButtonDown(InputInterface.InputButton.L3))
				{
					OnSpeedToggle();
				}

				if( OnSpeedChange != null )
				{
					if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Keypad0))
					{
						OnSpeedChange(0);
					}
					
					if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1))
					{
						OnSpeedChange(1);
					}
					if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2))
					{
						OnSpeedChange(2);
					}
				}
				break;

			case EInputEvent.EE_MOUSE_MOVE:
				// Raised every frame in keyboard/mouse mode, whether or not the mouse moved.
				if (OnMouseMove != null && !IsGamePadControlled)
				{
					OnMouseMove();
				}
				break;

			case EInputEvent.EE_GAMEPAD_MOVE:
				// The left stick drives the pointer; for example, (0.5, -1) becomes (8, -16).
				if (OnGamepadMove != null && IsGamePadControlled)
				{
					float hor = input.GetAxis(InputInterface.InputAxis.HorizontalLeft);
					float ver = input.GetAxis(InputInterface.InputAxis.VerticalLeft);

					if (hor != 0.0f || ver != 0.0f)
					{
						OnGamepadMove(hor * mouseMoveFactor, ver * mouseMoveFactor);
					}
				}
				break;

			case EInputEvent.EE_MOUSE_IS_STOP:
				// Raised every frame in which both left-stick axes read exactly zero, in either
				// control mode.
				if (OnMouseIsStop != null)
				{
					float hor = input.GetAxis(InputInterface.InputAxis.HorizontalLeft);
					float ver = input.GetAxis(InputInterface.InputAxis.VerticalLeft);

					if (hor == 0.0f && ver == 0.0f)
					{
						OnMouseIsStop();
					}
				}
				break;

			case EInputEvent.EE_START:
				if (OnStart != null && input.GetButtonDown(InputInterface.InputButton.Start))
				{
					OnStart();
				}
				break;

			case EInputEvent.EE_HUD_MENU:
				if (OnHUDMenu != null && input.GetButtonDown(InputInterface.InputButton.Alt2))
				{
					OnHUDMenu();
				}
				break;
			// Each key is checked separately, so several keys pressed in one frame raise several
			// options.
			case EInputEvent.EE_HUD_OPTION:
				if (OnHUDMenu != null && OnHUDOption != null)
				{
					if (Input.GetKeyDown(KeyCode.P))
					{
						OnHUDOption(UIGame.HUDOptions.Profile);
					}
					if (Input.GetKeyDown(KeyCode.T))
					{
						OnHUDOption(UIGame.HUDOptions.Talents);
					}
					if (Input.GetKeyDown(KeyCode.L))
					{
						OnHUDOption(UIGame.HUDOptions.Cards);
					}
					if (Input.GetKeyDown(KeyCode.C))
					{
						OnHUDOption(UIGame.HUDOptions.Channel);
					}
					if (Input.GetKeyDown(KeyCode.K))
					{
						OnHUDOption(UIGame.HUDOptions.Money);
					}
					
					if (Input.GetKeyDown(KeyCode.J))
					{
						OnHUDOption(UIGame.HUDOptions.Missions);
					}
					if (Input.GetKeyDown(KeyCode.N))
					{
						OnHUDOption(UIGame.HUDOptions.Bussiness);
					}
				}
				break;





			case EInputEvent.EE_OK:
				if (OnOK != null && input.GetButtonDown(InputInterface.InputButton.Submit))
				{
					OnOK();
				}
				break;

			case EInputEvent.EE_OKALL:
				// Reads Unity's SubmitAll button directly rather than through the backend, so that
				// name must exist in the Input Manager.
				if (OnOKAll != null && Input.GetButtonDown("SubmitAll"))
				{
					OnOKAll();
				}
				break;

			case EInputEvent.EE_CANCEL:
				if (OnCancel != null && input.GetButtonDown(InputInterface.InputButton.Cancel))
				{
					OnCancel();
				}
				break;

			case EInputEvent.EE_CHANGE_PLAYER:
				// Al pulsar L1 manda a la siguiente pestaña:
				if (OnPlayerToggle != null && input.GetButtonDown(InputInterface.InputButton.L1))
				{
					OnPlayerToggle();
				}

				if( OnPlayerChange != null )
				{
					// F1 to F5 select players 0 to 4.
					if (Input.GetKeyDown(KeyCode.F1))
						OnPlayerChange(0);

					if (Input.GetKeyDown(KeyCode.F2))
						OnPlayerChange(1);

					if (Input.GetKeyDown(KeyCode.F3))
						OnPlayerChange(2);

					if (Input.GetKeyDown(KeyCode.F4))
						OnPlayerChange(3);

					if (Input.GetKeyDown(KeyCode.F5))
						OnPlayerChange(4);
				}
				break;

			case EInputEvent.EE_ALT_1:
				if (OnAlt1 != null && input.GetButtonDown(InputInterface.InputButton.Alt1))
				{
					OnAlt1();
				}
				break;

			case EInputEvent.EE_ALT_2:
				if (OnAlt2 != null && input.GetButtonDown(InputInterface.InputButton.Alt2))
				{
					OnAlt2();
				}
				break;

			case EInputEvent.EE_TAB_LEFT:
				if (OnTabLeft != null)
				{
					if (input.GetButtonDown(InputInterface.InputButton.L1) || Input.GetKeyDown(KeyCode.Q))
					{
						OnTabLeft();	
					}
				}
				break;

			case EInputEvent.EE_TAB_RIGHT:
				if (OnTabRight != null)
				{
					if (input.GetButtonDown(InputInterface.InputButton.R1) || Input.GetKeyDown(KeyCode.E))
					{
						OnTabRight();	
					}
				}

				// Unlike OnTabRight, this is raised every frame while R1 is held.
				if (OnContinuosTabRight != null && input.GetButton(InputInterface.InputButton.R1))
				{
					OnContinuosTabRight();
				}
				break;

			case EInputEvent.EE_NAVIGATE:
				if (OnNavigate != null)
				{
					float hor = input.GetAxis(InputInterface.InputAxis.HorizontalLeft);
					float ver = input.GetAxis(InputInterface.InputAxis.VerticalLeft);

					if (hor != 0.0f || ver != 0.0f)
					{
						// For example, the stick pushed left (hor = -1, ver = 0) gives north 0,
						// south 0, west 1, east -1.
						OnNavigate(ver, -ver, -hor, hor);
					}
				}
				break;

            case EInputEvent.EE_NAVIGATE_UI_NORETARD:
                if (OnNavigateUINoRetard != null)
                {
                    float hor = input.GetAxis(InputInterface.InputAxis.HorizontalLeft);
                    float ver = input.GetAxis(InputInterface.InputAxis.VerticalLeft);
                    float hor2 = input.GetAxis(InputInterface.InputAxis.HorizontalDPad);
                    float ver2 = input.GetAxis(InputInterface.InputAxis.VerticalDPad);

                    // The left stick wins; the D-pad is used only while the stick reads zero on
                    // both axes, and nothing is sent when both are idle.
                    if (hor != 0.0f || ver != 0.0f )
                    {
                        OnNavigateUINoRetard(ver, -ver, -hor, hor);
                    }
                    else if (hor2 != 0.0f || ver2 != 0.0f)
                    {
                        OnNavigateUINoRetard(ver2, -ver2, -hor2, hor2);
                    }
                }
                break;

            case EInputEvent.EE_NAVIGATE_UI:
				if( OnNavigateUI != null )
				{
					float hor = input.GetAxis( InputInterface.InputAxis.HorizontalLeft );
					float ver = input.GetAxis( InputInterface.InputAxis.VerticalLeft );
					float hor2 = input.GetAxis( InputInterface.InputAxis.HorizontalDPad );
					float ver2 = input.GetAxis( InputInterface.InputAxis.VerticalDPad );

					GamepadGUIController gamepadGUIController = GamepadGUIController.instance;
					InputField inputField = null;
					// Records the InputField selected in the gamepad GUI, if any; the branches
					// below use it to gate navigation and to close fields left behind.
					if( gamepadGUIController != null && gamepadGUIController.GetSelectedItem() != null && gamepadGUIController.GetSelectedItem() is InputField )
						inputField = gamepadGUIController.GetSelectedItem() as InputField;

					if( IsGamePadControlled )
					{
						// Como tenemos input field y podemos entrar en modo escritura con el teclado, vamos a probar a quitarlo para que no haya problemas:
						if( !Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D) )
						{
							// Stick and D-pad are added without clamping, so stick up 0.5 plus
							// D-pad up 1 sends north 1.5 and south -1.5.
							OnNavigateUI(ver + ver2, -ver-ver2, -hor-hor2, hor+hor2);
						}

						// When the selection moves off the field that was selected on the previous
						// pass, that field leaves edit mode.
						if( previousInputField != null && previousInputField != inputField )
						{
							previousInputField.DeactivateInputField();
						}
					}
					else 
					{
						// Vamos a probar a mover con el mando si no hay input field seleccionado:
						if( inputField == null )
						{
							// In keyboard/mouse mode, navigation is sent only while no InputField
							// is selected.
							OnNavigateUI(ver + ver2, -ver-ver2, -hor-hor2, hor+hor2);
						}
					}

					// Updated on every pass in both modes, so the comparison above always sees the
					// previous pass's selection.
					previousInputField = inputField;
				}
				break;

			case EInputEvent.EE_NAVIGATE_MINIGAME:
				if (OnNavigateMinigame != null)
				{
					float hor = input.GetAxis(InputInterface.InputAxis.HorizontalLeft);
					float ver = input.GetAxis(InputInterface.InputAxis.VerticalLeft);
						
					// Sent every frame, zeros included, so handlers also see the stick return to
					// centre.
					OnNavigateMinigame(ver, -ver, -hor, hor);
				}
				break;
				
			case EInputEvent.EE_PRESS_MINIGAME:
				if (OnPressMinigame != null)
				{
					// A Submit press or a left mouse press here pairs with the matching release in
					// EE_RELEASE_MINIGAME below.
					if (input.GetButtonDown(InputInterface.InputButton.Submit) || Input.GetMouseButtonDown(0))
					{
						OnPressMinigame();
					}
				}
				break;
				
			case EInputEvent.EE_RELEASE_MINIGAME:
				if (OnReleaseMinigame != null)
				{
					if (input.GetButtonUp(InputInterface.InputButton.Submit) || Input.GetMouseButtonUp(0))
					{
						OnReleaseMinigame();
					}
				}
				break;

			case EInputEvent.EE_ACTION:
				if (OnAction != null && input.GetButtonDown(InputInterface.InputButton.Action))
				{
					OnAction();
				}
				break;

			case EInputEvent.EE_DEBUG:
				if (OnDebug != null && input.GetButtonDown(InputInterface.InputButton.Back))
				{
					OnDebug();
				}
				break;

			case EInputEvent.EE_SKIP:
				if (OnSkip != null)
				{
					// Alt2 also raises OnHUDMenu and OnAlt2 in the same frame when those have
					// subscribers.
					if (input.GetButtonDown(InputInterface.InputButton.Alt2) || Input.GetKeyDown( KeyCode.Escape) )
					{
						OnSkip();
					}
				}
				break;

			case EInputEvent.EE_ANY_BUTTON:
				if( OnAnyButton != null)
				{
					// Input.anyKeyDown also covers mouse buttons, so a click counts as well.
					if (input.GetButtonDown(InputInterface.InputButton.Submit) || input.GetButtonDown(InputInterface.InputButton.Cancel) ||
						input.GetButtonDown(InputInterface.InputButton.Alt2) || input.GetButtonDown(InputInterface.InputButton.Alt1) || Input.anyKeyDown)
					{
						OnAnyButton();
					}
				}
				break;

			case EInputEvent.EE_SHOW_CONTROLSINFO:
				if( OnShowControlsInfo != null )
				{
					// D-pad axes are read as levels, not presses, so these D-pad cases fire every
					// frame the direction is held: down for controls info, up for the phone, left
					// for actions and right for videos.
					if (input.GetAxis(InputInterface.InputAxis.VerticalDPad) < 0.0f )
					{
						OnShowControlsInfo();	
					}
				}
				break;

			case EInputEvent.EE_SHOW_MOBILEPHONE:
				if (OnShowMobilePhone != null)
				{
					if (input.GetAxis(InputInterface.InputAxis.VerticalDPad) > 0.0f || Input.GetKeyDown(KeyCode.M) )
					{
						OnShowMobilePhone();	
					}
				}
				break;

			case EInputEvent.EE_FOCUS_ACTIONS:
				if( OnFocusActions != null )
				{
					if (input.GetAxis(InputInterface.InputAxis.HorizontalDPad) < 0.0f)
					{
						OnFocusActions();
					}
				}
				break;

			case EInputEvent.EE_FOCUS_VIDEOS:
				if( OnFocusVideos != null )
				{
					if (input.GetAxis(InputInterface.InputAxis.HorizontalDPad) > 0.0f)
					{
						OnFocusVideos();
					}
				}
				break;
		}
	}


	//handle:
	public void InitAlert()
	{
		// The search includes inactive children; if there is no popup, alert stays null and the
		// Hide call throws.
		alert = GetComponentInChildren<UIPopupAlert>(true);
		alert.Hide();
	}

	
	/// <summary>
	/// Requires InitAlert to have run, which Awake does for the singleton.
	/// </summary>
	public void ShowAlert(string text, UIPopupAlert.OnAlertAccept callback, bool hasbutton = true)
	{
		alert.showAlertMessage(text, callback, hasbutton);
	}
    
    public void HideAlert()
	{
        alert.Hide();
	}
}
