/*
 * Runs the character-creation wizard through its steps in enum order: editor, personality,
 * channels and name. OnButtonNext and OnButtonPrevious move one step by changing the enum's int
 * value. ChangeState hides all four panels, shows the current one and colors the step indicator.
 * Moving past the name step asks for confirmation, and StartGame then stores the new youtuber and
 * channel name in Game and loads the game scene. Cancel input goes to ShowAlert, and the name and
 * channel text are copied between panels on each transition.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UICCMain : MonoBehaviour
{
	public CharacterCreation cc;

	/// <summary>
	/// The int values set the step order, because navigation adds or subtracts 1.
	/// </summary>
	public enum STATE {
		EDITOR = 0,
		PERSONALITY,
		CHANNELS,
		NAME
	}

	public UICCEditor uiEditor;
	public UICCPersonality uiPersonality;
	public UICCCanales uiChannels;
	public UICCName uiName;

	public Color colorWhite;
	public Color colorBlack;
	public Color colorGreen;
	public Color colorOrange;

	public Image imagePasoPersonaje;
	public Image imagePasoPersonalidad;
	public Image imagePasoCanales;

	public Text[] textPasoPersonaje;
	public Text[] textPasoPersonalidad;
	public Text[] textPasoCanales;

	public InputField inputName;
	public InputField inputChannel;

	STATE state;
	/// <summary>
	/// Set by StartGame; after that, Next presses are ignored and Update no longer hides the
	/// loading screen.
	/// </summary>
	bool finish;

	void Start() {
		if(GamepadGUIController.instance != null) {
			GamepadGUIController.instance.StartPanel(gameObject);
		} else {
			Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
		}
        
        // OnDestroy removes this handler again.
        InputEventManager.OnCancel += ShowAlert;

		ChangeState(STATE.EDITOR);
		GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL, false);
	}

    private void OnDestroy () {
        if (GamepadGUIController.instance != null) {
            GamepadGUIController.instance.EndPanel(gameObject);
        } else {
            Debug.LogError ("GamepadGUIController NULL! en " + gameObject.name);
        }

        InputEventManager.OnCancel -= ShowAlert;
    }

	void Update() {
		// Hides the loading screen once character creation reports it is loaded.
		if(cc.loaded && UILoading.instance.IsShowing() && !finish) {
			UILoading.instance.HideLoading();
		}
	}

	public void generateRandomName() {
		inputName.text = YoutuberController.GetRandomName(cc.avatar.sex);
	}

	public void generateRandomChannel() {
		try {
			string channel = ChannelDAO.GetRandomChannelName();
			Debug.Log("channel=--"+channel+"--");
			inputChannel.text = channel;
		} catch(System.Exception e) {
			Debug.Log(e.Message);
		}
	}

	public void OnButtonNext() {
		if(finish) {
			return;
		}
		// For example, from CHANNELS (2) newState is 3, which is NAME. From NAME (3) newState is
		// 4, which opens the confirmation dialog and leaves state unchanged.
		int newState = (int) state + 1;
		Debug.Log("OnButtonNext newstate=" + newState);
		// On entering NAME, both fields get random values, and ChangeState then copies them into
		// the name panel.
		if(newState == 3) {
			string randomName = string.Empty;
			if (!string.IsNullOrEmpty(randomName)) {
				inputName.text = randomName;
			}
			else {
				inputName.text = YoutuberController.GetRandomName(cc.avatar.sex);
			}

			string channel = ChannelDAO.GetRandomChannelName();
			Debug.Log("channel=--"+channel+"--");
			inputChannel.text = channel;
			UILoading.instance.SetPercent(0);
		}
		// Accepting starts the game. Cancelling stays on the name step.
		if (newState > 3) {
			SoundManager.playSound("people_popup_enter", 0);
			uiEditor.alertPanel.GetComponent<UIBackToMenu>().In(LocaleManager.getLiteral("_confirm_playereditor"), LocaleManager.getLiteral("_aceptar"),
				LocaleManager.getLiteral("_cancelar"),
				(bool ok) => {
					if(ok) { 
						StartGame();
					}

					return;
				});
		}
		else
			ChangeState((STATE) newState);
	}

	/// <summary>
	/// Precondition: the personality and channel text arrays need at least as many entries as
	/// textPasoPersonaje, because the loops index them by its length.
	/// </summary>
	void ChangeState(STATE newState) {
		state = newState;
		uiPersonality.gameObject.SetActive(false);
		uiEditor.gameObject.SetActive(false);
		uiChannels.gameObject.SetActive(false);
		uiName.gameObject.SetActive(false);

		// The current step is orange and finished steps are green. Steps still ahead have a white
		// image and black text.
		if(state == STATE.EDITOR) {
			imagePasoPersonaje.color = colorOrange;
			imagePasoPersonalidad.color = Color.white;
			imagePasoCanales.color = Color.white;

			for(int i = 0; i < textPasoPersonaje.Length; i++) {
				textPasoPersonaje[i].color = colorWhite;
				textPasoPersonalidad[i].color = colorBlack;
				textPasoCanales[i].color = colorBlack;
			}
			uiEditor.gameObject.SetActive(true);
			uiEditor.OnEnter();
		} else if(state == STATE.PERSONALITY) {
			imagePasoPersonaje.color = colorGreen;
			imagePasoPersonalidad.color = colorOrange;
			imagePasoCanales.color = Color.white;

			for(int i = 0; i < textPasoPersonaje.Length; i++) {
				textPasoPersonaje[i].color = colorWhite;
				textPasoPersonalidad[i].color = colorWhite;
				textPasoCanales[i].color = colorBlack;
			}
			uiPersonality.gameObject.SetActive(true);
			uiPersonality.OnEnter();
		} else if(state == STATE.CHANNELS) {
			imagePasoPersonaje.color = colorGreen;
			imagePasoPersonalidad.color = colorGreen;
			imagePasoCanales.color = colorOrange;

			for(int i = 0; i < textPasoPersonaje.Length; i++) {
				textPasoPersonaje[i].color = colorWhite;
				textPasoPersonalidad[i].color = colorWhite;
				textPasoCanales[i].color = colorWhite;
			}
			uiChannels.gameObject.SetActive(true);

			// When coming back from NAME, any non-empty edits made in the name panel are copied
			// back, so they survive the step back.
			if (uiName.inputText.text != string.Empty)
				inputName.text = uiName.inputText.text;
			if (uiName.inputChannelName.text != string.Empty)
				uiChannels.inputChannelName.text = uiName.inputChannelName.text;

		} else if(state == STATE.NAME) {
			// RefreshData runs first, and then the channel panel's text and inputName are copied
			// into the name panel fields.
			uiName.gameObject.SetActive(true);
			uiName.RefreshData();
			uiName.inputChannelName.text = uiChannels.inputChannelName.text;
			uiName.inputText.text = inputName.text;
			Debug.Log("change state name");
		}
	}

	/// <summary>
	/// finish is set first so that Next and Update stop acting while the scene loads.
	/// </summary>
	public void StartGame() {
		finish = true;
		Game.createdYoutuber = new YoutuberController();
		Game.createdYoutuber.Init(inputName.text, cc.avatar, cc.selectedPerks);

		Game.createdYoutuber.name = inputName.text;
		Game.newChannelName = inputChannel.text;
		Debug.Log("youtuber name: " + Game.createdYoutuber.name);
		Debug.Log("newChannelName: " + Game.newChannelName);

		Loader.LoadScene("habitacio_marc_house0");
	}

	/// <summary>
	/// Does nothing without a gamepad controller.
	/// </summary>
	public void ShowAlert() {
        if (GamepadGUIController.instance == null) {
            return;
        }

        // Unless the controller reports InItem true for both goPanelOther and goPanelSex, the
        // cancel goes to the editor's OnCancel and stops there.
        if (!GamepadGUIController.instance.InItem(uiEditor.goPanelOther) || !GamepadGUIController.instance.InItem(uiEditor.goPanelSex)) {
            uiEditor.OnCancel();
            return;
        }

        // On the editor step, going back leaves to the main menu, so it asks for confirmation
        // first. Later steps step back at once.
        if (uiEditor.isActiveAndEnabled) {
			SoundManager.playSound("people_popup_enter", 0);
			uiEditor.alertPanel.GetComponent<UIBackToMenu>().In(LocaleManager.getLiteral("_confirm_back_menu"), LocaleManager.getLiteral("_aceptar"),
				LocaleManager.getLiteral("_cancelar"),
				(bool ok) => {
					if(ok) { 
						OnButtonPrevious();
					}

					return;
				});
		} else if(uiPersonality.isActiveAndEnabled || uiChannels.isActiveAndEnabled || uiName.isActiveAndEnabled) {
			OnButtonPrevious();
		}
	}

	public void OnButtonPrevious() {
		Debug.Log("Previous");
		int newState = (int) state - 1;
		// Ignored while the alert panel is open over the name step.
		if(uiEditor.alertPanel.activeSelf && uiName.isActiveAndEnabled) {
			return;
		}

		// Stepping back from EDITOR (0) gives -1, which loads the "main" scene.
		if(newState < 0) {
			SceneManager.LoadSceneAsync("main");
		} else {
			ChangeState((STATE) newState);
		}
	}
}
