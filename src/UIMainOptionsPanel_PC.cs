/*
 * Binds the PC options panel to GameSettings. Init fills the resolution list and sets the
 * resolution, quality, fullscreen and input-type controls from saved values, attaching handlers
 * only afterwards. Graphics handlers save settings and apply them through a coroutine. Switching
 * input type reconfigures input and asks the parent to reload the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMainOptionsPanel_PC : MonoBehaviour
{
	[Header("Graphics")]
	public Dropdown dropResolution;
	public Slider sliderGraphics;
	public Toggle toggleFullscreen;

	[Header("Input type")]
	public ToggleGroup toggleInputGroup;
	public Toggle toggleInputKeyboard;
	public Toggle toggleInputGamepad;

	[Space(5)]
	List<Resolution> allResolutons;

	UIMainGameOptions parent;

	public void Init(UIMainGameOptions _parent) {
		parent = _parent;

		allResolutons = new List<Resolution>();
		dropResolution.options.Clear();

		List<string> allResolutionStrings = new List<string>();
		// Screen.resolutions can list one size several times at different refresh rates. Only the
		// first entry for each width×height string is kept, so allResolutons stays aligned with
		// the dropdown options.
		for (int i = 0; i < Screen.resolutions.Length; i++) 
		{
			Resolution res = Screen.resolutions [i];
			string resolutionString = res.width + "x" + res.height;
			if (!allResolutionStrings.Contains (resolutionString)) {
				allResolutons.Add (res);
				allResolutionStrings.Add (resolutionString);
				Dropdown.OptionData option = new Dropdown.OptionData (resolutionString);
				dropResolution.options.Add (option);
			}
		}

		int sel = -1;
		for (int i = 0; i < allResolutons.Count; i++) 
		{
			if (allResolutons[i].width == GameSettings.i_ResWidth) {
				if (allResolutons[i].height == GameSettings.i_ResHeight) {
					sel = i;
					break;
				}
			}
		}
		// If the saved size is not offered, the last entry is selected. For example, a saved
		// 1280x720 on a display that lacks it selects the final listed size.
		if (sel == -1) {
			sel = allResolutons.Count - 1;
		}
		// Listeners are removed before values are assigned, so setting a control here does not
		// fire its handler and re-save or re-apply settings.
		dropResolution.onValueChanged.RemoveAllListeners ();
		dropResolution.value = sel;
		dropResolution.onValueChanged.AddListener (OnResolutionChange);

		sliderGraphics.onValueChanged.RemoveAllListeners ();
		sliderGraphics.value = GameSettings.graphics_quality;
		sliderGraphics.onValueChanged.AddListener (OnQualityChange);

		toggleFullscreen.onValueChanged.RemoveAllListeners ();
		toggleFullscreen.isOn = GameSettings.b_FullScreen;
		toggleFullscreen.onValueChanged.AddListener (OnFullScreenChange);
		
		if (toggleInputGroup != null)
		{
			toggleInputKeyboard.onValueChanged.RemoveAllListeners ();
			toggleInputGamepad.onValueChanged.RemoveAllListeners ();
            // The input mode is cached once here. Both toggle handlers compare against it, so only
            // a real change triggers a reload.
            _currentlyGamepad = InputEventManager.IsGamePadControlled;
            toggleInputKeyboard.isOn = !_currentlyGamepad;
            toggleInputGamepad.interactable = InputEventManager.HasGamepadAvailable();
			toggleInputGamepad.isOn = _currentlyGamepad;
			
			toggleInputKeyboard.onValueChanged.AddListener (OnSelectInputKeyboard);
			toggleInputGamepad.onValueChanged.AddListener (OnSelectInputGamepad);
		}
	}

    private bool _currentlyGamepad;
    public void OnSelectInputKeyboard(bool isOn) {
		// A toggle group also reports the toggle that switches off, and the isOn check filters
		// that out.
		if (isOn && _currentlyGamepad) {
			InputEventManager.ChangeGamepadControl(false, true);
            InputEventManager.ConfigureInputFirstExecution();
			StartCoroutine(parent.cReloadGame(()=>{}));
		}
    }

    public void OnSelectInputGamepad(bool isOn) {
		if (isOn && !_currentlyGamepad) {
			InputEventManager.ChangeGamepadControl(true, true);
            InputEventManager.ConfigureInputFirstExecution();
			StartCoroutine(parent.cReloadGame(()=>{}));
		}
    }

    public void OnResolutionChange(int newVal) {
		GameSettings.i_ResWidth = allResolutons [newVal].width;
		GameSettings.i_ResHeight = allResolutons [newVal].height;
		GameSettings.SaveGraphicsSettings ();
		StartCoroutine(GameSettings.ApplyGraphicsSettings ());
	}
	
	public void OnQualityChange(float newVal) {
		// The slider value is truncated to an int quality level.
		GameSettings.graphics_quality = (int)newVal;
		GameSettings.SaveGraphicsSettings ();
		StartCoroutine(GameSettings.ApplyGraphicsSettings ());
	}

	public void OnFullScreenChange(bool newVal) {
		GameSettings.b_FullScreen = newVal;
		GameSettings.SaveGraphicsSettings ();
		StartCoroutine(GameSettings.ApplyGraphicsSettings ());
	}

}
