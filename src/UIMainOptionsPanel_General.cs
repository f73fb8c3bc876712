/*
 * Binds the general options panel to GameSettings. Init copies audio, cursor speed and language
 * into the controls, and the slider handlers write values back and apply them at once. Choosing a
 * language asks the parent to reload the game. The reload callback then stores the choice, reloads
 * the locale and destroys the scene-persistent singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMainOptionsPanel_General : MonoBehaviour
{
	public Slider sliderGeneral;
	public Slider sliderMusic;
	public Slider sliderEffects;

	public Slider sliderGeneral_mobile;
	public Slider sliderMusic_mobile;
	public Slider sliderEffects_mobile;

    public Slider sliderCursor;

	public Dropdown dropLanguage;

	private List<string> langs;

	UIMainGameOptions parent;
	
	public void Init(UIMainGameOptions _parent) {
		parent = _parent;
		
		// An unassigned desktop slider tests false as a Unity reference, so the mobile slider is
		// used instead. The change handlers below follow the same rule.
		if (sliderGeneral)
			sliderGeneral.value = GameSettings.f_audioGeneral;
		else
			sliderGeneral_mobile.value = GameSettings.f_audioGeneral;
		
		if (sliderMusic)
			sliderMusic.value = GameSettings.f_audioMusic;
		else
			sliderMusic_mobile.value = GameSettings.f_audioMusic;

		if (sliderEffects)
			sliderEffects.value = GameSettings.f_audioEffects;
		else
			sliderEffects_mobile.value = GameSettings.f_audioEffects;
        
        sliderCursor.value = GameSettings.f_cursorvel;

        if (dropLanguage != null)
		{
			langs = new List<string>();

			// index counts across both dictionaries, so langs and the dropdown options share
			// positions. With three available and two temporary languages, a current language that
			// is the second temporary one selects index 4.
			int found_option_index = 0;
			int index = 0;

			dropLanguage.ClearOptions();
			foreach(string key in LocaleManager.available_languages.Keys)
			{
				if (key == LocaleManager.currentLanguage) {
					found_option_index = index;
				}

				string langname = LocaleManager.available_languages[key];
				langs.Add(key);
				dropLanguage.options.Add(new Dropdown.OptionData(langname));
				index++;
			}
			
			foreach(string key in LocaleManager.temp_languages.Keys)
			{
				if (key == LocaleManager.currentLanguage) {
					found_option_index = index;
				}

				string langname = LocaleManager.temp_languages[key];
				langs.Add(key);
				dropLanguage.options.Add(new Dropdown.OptionData(langname));
				index++;
			}

			dropLanguage.value = found_option_index;
			// The caption is replaced by a localized literal after the selection is set.
			dropLanguage.captionText.text = LocaleManager.getLiteral("Language_name");
			dropLanguage.onValueChanged.RemoveAllListeners();
			dropLanguage.onValueChanged.AddListener(OnLanguageChanged);
		}
	}

	public void OnSliderGeneralChanged()
	{
		if (sliderGeneral)
			GameSettings.f_audioGeneral = sliderGeneral.value;
		else
			GameSettings.f_audioGeneral = sliderGeneral_mobile.value;
		GameSettings.ApplyGameSettings();
	}

	public void OnSliderMusicChanged()
	{
		if (sliderMusic)
			GameSettings.f_audioMusic = sliderMusic.value;
		else
			GameSettings.f_audioMusic = sliderMusic_mobile.value;
		GameSettings.ApplyGameSettings();
	}

	public void OnSliderEffectChanged()
	{
		if (sliderEffects)
			GameSettings.f_audioEffects = sliderEffects.value;
		else
			GameSettings.f_audioEffects = sliderEffects_mobile.value;
		GameSettings.ApplyGameSettings();
	}

    public void OnSliderSpeedCursorChanged()
    {
        GameSettings.f_cursorvel = sliderCursor.value;
        GameSettings.ApplyGameSettings();
    }

	/// <summary>
	/// The new index is not read here. OnReloadGame, passed to the parent's cReloadGame, reads
	/// dropLanguage.value itself.
	/// </summary>
	public void OnLanguageChanged(int val) {
		StartCoroutine(parent.cReloadGame(OnReloadGame));
	}

	private void OnReloadGame() {
		// Picking the language already in use changes no preference and destroys nothing.
		if (dropLanguage != null && langs[dropLanguage.value] != LocaleManager.currentLanguage)
		{
			PlayerPrefsCustom.SetString("LANGUAGE", langs[dropLanguage.value]);
			PlayerPrefsCustom.Save();
			LocaleManager.localLanguageLoaded = false;
			LocaleManager.loadCurrentLocale();

			// force destroy DontDestroyOnLoads
			DestroyImmediate(CommonClon.instance.gameObject);
			DestroyImmediate(GamepadGUIController.instance.gameObject);
			// UILoading.instance creates a screen from its prefab if none exists, so this line can
			// instantiate one only to destroy it.
			DestroyImmediate(UILoading.instance.gameObject);
		}
	}
}
