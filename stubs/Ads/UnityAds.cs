// Stand-in for Unity Ads (Advertisement, UnityAdsHelper, ShowAdOnLoad, vg_interstitial ids): rewarded videos play to their end at once.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode = false)
        {
            Debug.Log("Unity Ads: initialize " + gameId);
        }
    }
}

public static class UnityAdsHelper
{
    public static void ShowAd(string zone, Action onComplete)
    {
        Debug.Log("Unity Ads: video in " + zone + " played to the end");
        if (onComplete != null) onComplete();
    }
}

public class ShowAdOnLoad : MonoBehaviour
{
    public string zoneID = "";
}

public static class vg_interstitial
{
    public static string unityAdsid = "1000000";
    public static string GBundleId = "com.examplestudio.sniper";
}
