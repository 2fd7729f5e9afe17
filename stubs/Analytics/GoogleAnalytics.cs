// Stand-in for Google Analytics (GoogleAnalyticsV3, Analytics.gua): events are written to the log, no tracker is set up.
using UnityEngine;

public class GoogleAnalyticsV3
{
    public static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

    public void LogEvent(string category, string action)
    {
        Debug.Log("Analytics event: " + category + " / " + action);
    }
}

public class GoogleUniversalAnalytics
{
    public void sendAppScreenHit(string screenName)
    {
        Debug.Log("Analytics screen: " + screenName);
    }
}

public static class Analytics
{
    public static GoogleUniversalAnalytics gua
    {
        get { return null; }
    }
}
