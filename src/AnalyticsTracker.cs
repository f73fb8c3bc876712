// Stand-in for the project's missing AnalyticsTracker: events are only written to the log;
// nothing is sent anywhere.
using UnityEngine;

public static class AnalyticsTracker
{
    public static void TrackEvent(string category, string action, string label, long value = 0)
    {
        Debug.Log("[Analytics] " + category + " / " + action + " / " + label + " / " + value);
    }
}
