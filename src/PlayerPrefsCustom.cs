// The project's preferences wrapper: the game's settings kept through UnityEngine.PlayerPrefs.
using System;
using UnityEngine;

public static class PlayerPrefsCustom
{
    /// <summary>Makes the preferences ready and calls done; true once they are ready.</summary>
    public static bool Initialize(Action done = null)
    {
        if (done != null) done();
        return true;
    }

    public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

    public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }

    public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

    public static void Save() { PlayerPrefs.Save(); }
}
