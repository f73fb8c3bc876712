/*
 * Holds the user settings in static fields and moves them between those fields, the
 * PlayerPrefsCustom store and the engine. LoadSavedSettings fills the fields from stored keys,
 * with defaults. SaveGraphicsSettings writes the graphics values back, and the
 * ApplyGraphicsSettings coroutine pushes them to QualitySettings and Screen. ApplyGameSettings
 * stores the audio, camera and cursor values, applies them to SoundManager and the cursor pad, and
 * leaves them pending for SavePlayerPrefsPendingChanges. Each apply step ends by raising its
 * change event.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameSettings
{
    // video settings
    public static int vsync = 1;
    /// <summary>
    /// Zero until LoadSavedSettings runs, which defaults them to the current screen size.
    /// </summary>
    public static int i_ResWidth = 0;
    public static int i_ResHeight = 0;
    public static bool b_FullScreen = true;
    /// <summary>
    /// Effect toggles held as 0 or 1 and overwritten from graphics_quality by
    /// ApplyGraphicsSettings.
    /// </summary>
    public static int i_Bloom = 1;
    public static int i_ColorCorrection = 1;
    public static int i_ScreenOverlay = 1;
    public static int i_VigChromatic = 1;
    public static int i_SSAO = 1;
    public static int i_FXAA = 1;
    /// <summary>
    /// Quality level index; ApplyGraphicsSettings maps 0, 1 and 2 to fixed sets of effect toggles.
    /// </summary>
    public static int graphics_quality = 2;

    // game settings
    public static int i_camera = 1;
    public static float f_audioGeneral = 0.0f;
    public static float f_audioMusic = 0.0f;
    public static float f_audioEffects = 0.0f;
    public static float f_uisize = 0.0f;
    public static float f_cursorvel = 50.0f;

    // player prefs -> TRUE if there are unsaved pending changes
    public static bool playerprefs_pending_changes = false;


    //--------------------------------------------
    // events
    public static event System.Action eventSettingsChanged;
    public static event System.Action eventGameSettingsChanged;
    //--------------------------------------------

    public static void SaveGraphicsSettings()
    {
        PlayerPrefsCustom.SetInt("VSYNC", GameSettings.vsync);
        PlayerPrefsCustom.SetInt("GRAPHICS_RES_W", GameSettings.i_ResWidth);
        PlayerPrefsCustom.SetInt("GRAPHICS_RES_H", GameSettings.i_ResHeight);
        PlayerPrefsCustom.SetInt("GRAPHICS_FS", GameSettings.b_FullScreen ? 1 : 0);
        PlayerPrefsCustom.SetFloat("UI_SIZE", GameSettings.f_uisize);
        PlayerPrefsCustom.SetInt("GRAPHICS_QUALITY", GameSettings.graphics_quality);

        PlayerPrefsCustom.Save();
    }

    /// <summary>
    /// Runs only as a coroutine, for example through StartCoroutine; calling it directly just
    /// creates the iterator and changes nothing.
    /// </summary>
    public static IEnumerator ApplyGraphicsSettings()
    {
        //---------------------------------------------
        QualitySettings.SetQualityLevel(graphics_quality);

        QualitySettings.vSyncCount = GameSettings.vsync;
        Screen.fullScreen = GameSettings.b_FullScreen;
        // Two frame ends pass after the fullscreen change before the resolution is set with the
        // same fullscreen flag.
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();
        Screen.SetResolution(i_ResWidth, i_ResHeight, b_FullScreen);
        //---------------------------------------------
        if (graphics_quality == 0)
        {
            i_Bloom = 0;
            i_ColorCorrection = 0;
            i_ScreenOverlay = 0;
            i_VigChromatic = 0;
            i_SSAO = 0;
            i_FXAA = 0;
        }
        else if (graphics_quality == 1)
        {
            i_Bloom = 0;
            i_ColorCorrection = 1;
            i_ScreenOverlay = 0;
            i_VigChromatic = 0;
            i_SSAO = 0;
            i_FXAA = 1;
        }
        else if (graphics_quality == 2)
        {
            i_Bloom = 1;
            i_ColorCorrection = 1;
            i_ScreenOverlay = 1;
            i_VigChromatic = 1;
            i_SSAO = 1;
            i_FXAA = 1;
        }

        // Fires after the resolution and toggles are set, so listeners read the final values.
        if (eventSettingsChanged != null)
        {
            eventSettingsChanged();
        }
    }



    public static void SavePlayerPrefsPendingChanges()
    {
        if (playerprefs_pending_changes)
        {
            PlayerPrefsCustom.Save();
            playerprefs_pending_changes = false;
        }
    }

    public static void ApplyGameSettings()
    {
        PlayerPrefsCustom.SetInt("CAMERA_CONTROL", GameSettings.i_camera);
        PlayerPrefsCustom.SetFloat("CURSOR_VEL", GameSettings.f_cursorvel);
        PlayerPrefsCustom.SetFloat("AUDIO_GENERAL", GameSettings.f_audioGeneral);
		PlayerPrefsCustom.SetFloat("AUDIO_MUSIC", GameSettings.f_audioMusic);
		PlayerPrefsCustom.SetFloat("AUDIO_EFFECTS", GameSettings.f_audioEffects);
        // Values are only marked pending here; they reach storage when
        // SavePlayerPrefsPendingChanges calls Save.
        playerprefs_pending_changes = true;

        SoundManager.setGeneralVolume(GameSettings.f_audioGeneral);
        SoundManager.setMusicVolume(GameSettings.f_audioMusic);
        SoundManager.setSoundVolume(GameSettings.f_audioEffects);
        UIBoxCursorPad.vel = GameSettings.f_cursorvel;

        if (eventGameSettingsChanged != null)
        {
            eventGameSettingsChanged();
        }
    }

    public static void LoadSavedSettings()
    {
        //////////////////////////////////
        GameSettings.graphics_quality = PlayerPrefsCustom.GetInt("GRAPHICS_QUALITY", 2);

        // Fullscreen is stored as 1 or 0, and any stored value other than 1 reads as windowed.
        GameSettings.b_FullScreen = (PlayerPrefsCustom.GetInt("GRAPHICS_FS", 1) == 1) ? true : false;

        int tmpScreenW = Screen.width;
        int tmpScreenH = Screen.height;
        GameSettings.i_ResWidth = PlayerPrefsCustom.GetInt("GRAPHICS_RES_W", tmpScreenW);
        GameSettings.i_ResHeight = PlayerPrefsCustom.GetInt("GRAPHICS_RES_H", tmpScreenH);

        GameSettings.f_uisize = PlayerPrefsCustom.GetFloat("UI_SIZE", 2200);
        GameSettings.f_uisize = 1920;

        GameSettings.i_camera = PlayerPrefsCustom.GetInt("CAMERA_CONTROL", 1);

        // Volumes default to 1 and cursor speed to 40 when no key is stored.
        GameSettings.f_audioGeneral = PlayerPrefsCustom.GetFloat("AUDIO_GENERAL", 1.0f);
        GameSettings.f_audioMusic = PlayerPrefsCustom.GetFloat("AUDIO_MUSIC", 1.0f);
        GameSettings.f_audioEffects = PlayerPrefsCustom.GetFloat("AUDIO_EFFECTS", 1.0f);
        GameSettings.f_cursorvel = PlayerPrefsCustom.GetFloat("CURSOR_VEL", 40.0f);
    }
}
