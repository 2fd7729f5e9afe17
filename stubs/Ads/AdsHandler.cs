// Stand-in for the ad mediation handler (AdsHandler, AdType): it never has an ad to show.
using System;

public enum AdType { None, AdMob, UnityAds, InHouse, FaceBook, PageAd }

public class AdsHandler
{
    static AdsHandler instance;

    public static AdsHandler Instance
    {
        get
        {
            if (instance == null) instance = new AdsHandler();
            return instance;
        }
    }

    public Action onContinue;
    public Action handleFailed;

    public AdType LoadAd()
    {
        return AdType.None;
    }

    public bool IsPreloaded()
    {
        return false;
    }
}
