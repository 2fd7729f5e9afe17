/*
 * Implements IShowAd over a mediator that picks the ad network for each showing, with a timeout
 * that forces the close path if nothing answers. Show starts the timer and asks AdsHandler for the
 * network. It closes at once when nothing is preloaded; otherwise it wires that network's end
 * events to OnClose or OnError. Update counts unscaled time, so the timeout still runs when
 * timeScale is zero. Only AdMob and UnityAds get handlers; for other types, only the timeout or
 * InvokeClose ends the showing.
 */
using UnityEngine;
using System;

public class ShowMediatedAdOnLoad : MonoBehaviour, IShowAd
{
    private bool refFound = false;
    private bool error = false;
    private bool isPreLoad = false;

    private AdType adType;

    public event Action OnFailCallBack;
    public event Action OnCloseCallBack;

    private bool timeoutRunning = false;
    private float timeoutTimer = 0;
    /// <summary>
    /// With the default of zero, any positive frame time exceeds the limit, so the timeout fires on
    /// the first Update after Show.
    /// </summary>
    public float timeoutLength = 0;

    private bool firstRun = true;

    void Update()
    {
        if (timeoutRunning)
        {
            timeoutTimer += Time.unscaledDeltaTime;
            if(timeoutTimer > timeoutLength)
            {
                Timeout();
                timeoutRunning = false;
                timeoutTimer = 0;
            }
        }
    }

    public void Show()
    {
        timeoutRunning = true;
        timeoutTimer = 0;
        error = false;

        // adType still holds the network from the previous Show, so AdMob is re-enabled here in
        // case an earlier Timeout disabled it.
        if (adType == AdType.AdMob)
        {
            AdmobAd.Instance().EnableAd();
        }

        adType = AdsHandler.Instance.LoadAd();

        if (!AdsHandler.Instance.IsPreloaded())
        {
            // With nothing preloaded, OnClose runs with error false, so close subscribers fire at
            // once; a caller like LoadingScreen then releases its scene.
            OnClose();
            return;
        }

        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreen += OnClose;
                AdmobAdAgent.OnDismissScreenInterstitial += OnClose;
                AdmobAdAgent.OnFailedToReceiveAd += OnError;
                AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnError;
                break;
            case AdType.UnityAds:
                // These are assigned rather than added, so they replace any handlers already set
                // on AdsHandler.
                AdsHandler.Instance.onContinue = OnClose;
                AdsHandler.Instance.handleFailed = OnFail;
                break;
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
            case AdType.PageAd:
                break;
            case AdType.None:
                break;
            default:
                break;
        }
    }

    void OnFail()
    {
        OnError(string.Empty);
    }

    void OnError(string err = "")
    {
        error = true;
        if (OnFailCallBack != null) OnFailCallBack();
        OnClose();
    }

    void OnClose()
    {
        timeoutRunning = false;
        timeoutTimer = 0;

        // Unsubscribing happens only for AdMob, the only case where Show added agent events.
        switch (adType)
        {
            case AdType.AdMob:
                AdmobAdAgent.OnDismissScreen -= OnClose;
                AdmobAdAgent.OnDismissScreenInterstitial -= OnClose;
                AdmobAdAgent.OnFailedToReceiveAd -= OnError;
                AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnError;
                break;
            case AdType.UnityAds:
                break;
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
            case AdType.PageAd:
                break;
            case AdType.None:
                break;
            default:
                break;
        }
        // After a failure, OnError has already raised the fail callback, so the close callback is
        // skipped.
        if (!error)
        {
            if (OnCloseCallBack != null) OnCloseCallBack();
        }
    }

    public void Timeout()
    {
        switch (adType)
        {
            case AdType.AdMob:
                // Only AdMob is switched off; Show turns it back on when AdMob was the last type
                // used. OnClose then fires close subscribers as though the ad had been dismissed.
                AdmobAd.Instance().DisableAd();
                break;
            case AdType.UnityAds:
                break;
            case AdType.InHouse:
                break;
            case AdType.FaceBook:
                break;
            case AdType.PageAd:
                break;
            case AdType.None:
                break;
            default:
                break;
        }
        OnClose();
    }

    public void Preload()
    {
    }

    void OnReceive()
    {
    }

    public void ClearFailCallBack()
    {
        OnFailCallBack = null;
    }

    public void ClearCloseCallBack()
    {
        OnCloseCallBack = null;
    }

    public void InvokeClose()
    {
        // Fires the close subscribers directly, without stopping the timer or touching any agent
        // subscriptions.
        if (OnCloseCallBack != null) OnCloseCallBack();
    }    
}
