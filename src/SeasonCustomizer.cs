using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the prefab for the active season and sets the ambient light; with no season,
/// quality-based ambient settings apply instead.
/// </summary>
public class SeasonCustomizer : MonoBehaviour
{
    /// <summary>
    /// Static, so the season is worked out once per run and reused across scenes.
    /// </summary>
    public static bool initialized = false;

    public enum SeasonName{
        None,
        Halloween,
        Christmas,
        Summer
    }

    public enum QualityLevel
    {
        Low,
        Medium,
        High,
    }

    [System.Serializable]
    public class SeasonData{
        public SeasonName season;
        [Tooltip("Location: Resources\\Seasons")]
        public string prefabName;
        public Color ambientColor;
        public float ambientIntensity;
        public bool changeAmbient = true;
    }

    [System.Serializable]
    public class QualityData
    {
        public string name;
        public QualityLevel level;
        public Color ambientColor;
        public float ambientIntensity;
        public bool changeAmbient = true;
    }

    public List<SeasonData> seasons;

    public List<QualityData> graphics_quality;

    private static SeasonName currentSeason = SeasonName.None;

    void Start(){
        currentSeason = GetCurrentSeason();

        // Every entry matching the season is applied, so duplicate entries spawn the prefab more
        // than once.
        foreach (SeasonData seasonData in seasons)
        {
            if (seasonData.season == currentSeason)
            {
                applyCustomization(seasonData);
            }
        }

        if (currentSeason == SeasonName.None && graphics_quality != null)
        {
            foreach (QualityData qualityData in graphics_quality)
            {
                // Casts the int setting to QualityLevel, assuming 0, 1 and 2 match Low, Medium and
                // High.
                if (qualityData.level == (QualityLevel)GameSettings.graphics_quality && qualityData.changeAmbient)
                {
                    RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
                    RenderSettings.ambientLight = qualityData.ambientColor;
                    RenderSettings.ambientIntensity = qualityData.ambientIntensity;
                }

            }
        }

    }

    private void applyCustomization(SeasonData data)
    {

        GameObject cargado = (GameObject)Resources.Load("Seasons/" + data.prefabName);

        Instantiate(cargado, Vector3.zero, Quaternion.identity);

        if (data.changeAmbient)
        {
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
            RenderSettings.ambientLight = data.ambientColor;
            RenderSettings.ambientIntensity = data.ambientIntensity;
        }
    }

    /// <summary>
    /// Caches the result; the date is checked only on the first call, so a session that passes
    /// midnight keeps its starting season.
    /// </summary>
    public static SeasonName GetCurrentSeason()
    {
        if (initialized)
        {
            return currentSeason;
        }

        // A positive saved flag disables every seasonal customization.
        int savedValue = PlayerPrefsCustom.GetInt("CustomizationsDisabled", 0);
        if (savedValue > 0)
        {
            currentSeason = SeasonName.None;
            initialized = true;
            return currentSeason;
        }

        try
        {
            DateTime today = DateTime.UtcNow.ToLocalTime();

            // Each window starts at midnight of its first day, so on its last day only the exact
            // midnight instant is still inside. Halloween is 26 Oct to 4 Nov; Summer is never
            // returned.
            DateTime halloweenStart = new DateTime(today.Year, 10, 26);
            DateTime halloweenEnd = new DateTime(today.Year, 11, 4);

            DateTime christmasStart = new DateTime(today.Year, 12, 20);
            DateTime christmasEnd = new DateTime(today.Year, 12, 31);

            if (today >= halloweenStart && today <= halloweenEnd)
            {
                currentSeason = SeasonName.Halloween;
            }
            else if (today >= christmasStart && today <= christmasEnd)
            {
                currentSeason = SeasonName.Christmas;
            }
            else
            {
                currentSeason = SeasonName.None;
            }

        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            currentSeason = SeasonName.None;
        }

        initialized = true;

        return currentSeason;

    }
}
