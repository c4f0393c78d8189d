// Stand-in for the Google Analytics plug-in's component: no analytics server here; each event is
// printed and kept.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public readonly List<string> events = new List<string>();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        string e = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
        Debug.Log("Analytics event: " + e);
        events.Add(e);
    }
}
