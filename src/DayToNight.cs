using UnityEngine;

// Missing project class: DayToNight, the day/night cycle; callers only ask whether it is night.
public static class DayToNight
{
    // Night runs from 21:00 to 7:00 of the game clock (the day fraction of current_day times 24).
    const float NIGHT_START_HOUR = 21f;
    const float NIGHT_END_HOUR = 7f;

    public static bool isNight()
    {
        float current_day = Engine.Get().current_day;
        float hour = (current_day - Mathf.Floor(current_day)) * 24f;
        return hour >= NIGHT_START_HOUR || hour < NIGHT_END_HOUR;
    }
}
