/*
 * Shows rewarded video ads through UnityAdsHelper on the "rewardedVideoZone" placement.
 * ShowAdvertisement stores the caller's callback and runs it when the helper reports completion.
 * Only the latest callback is kept, and the static instance is set in OnEnable.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdHandler : MonoBehaviour
{
    public static VideoAdHandler instance;
    private Action callBack;

    void OnEnable()
    {
        instance = this;
    }

    void Start()
    {
        Advertisement.Initialize(vg_interstitial.unityAdsid);
    }

    public void ShowAdvertisement(Action cb)
    {
        callBack = cb;
        UnityAdsHelper.ShowAd("rewardedVideoZone", OnVideoCompleted);
    }

    void OnVideoCompleted()
    {
        callBack();
    }
}
