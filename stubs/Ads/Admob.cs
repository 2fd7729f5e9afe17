// Stand-in for the AdMob plugin (AdmobAd, AdmobAdAgent): no ad network here, every request is answered at once with no fill.
using System;
using UnityEngine;

public class AdmobAd
{
    static AdmobAd instance;

    public static AdmobAd Instance()
    {
        if (instance == null) instance = new AdmobAd();
        return instance;
    }

    public void Init(string adUnitId)
    {
        Debug.Log("AdMob: init " + adUnitId);
    }

    public void LoadInterstitialAd(bool showWhenLoaded = false)
    {
        AdmobAdAgent.NoFill(true);
    }

    public void ShowInterstitialAd()
    {
    }

    public void ShowBannerAd()
    {
        AdmobAdAgent.NoFill(false);
    }

    public void EnableAd()
    {
    }

    public void DisableAd()
    {
    }
}

public static class AdmobAdAgent
{
#pragma warning disable CS0067 // never raised: no ad is ever received, so none is dismissed
    public static event Action OnReceiveAdInterstitial;
    public static event Action OnDismissScreen;
    public static event Action OnDismissScreenInterstitial;
#pragma warning restore CS0067
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action<string> OnFailedToReceiveAdInterstitial;

    public static void RetainGameObject(ref bool found, GameObject gameObject, object extra)
    {
        found = true;
    }

    internal static void NoFill(bool interstitial)
    {
        Debug.Log("AdMob: no fill");
        Action<string> failed = interstitial ? OnFailedToReceiveAdInterstitial : OnFailedToReceiveAd;
        if (failed != null) failed("No fill");
    }
}
