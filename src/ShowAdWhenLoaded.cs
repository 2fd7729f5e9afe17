/*
 * Implements IShowAd over the AdMob interstitial classes, turning their dismiss and failure events
 * into this component's OnCloseCallBack and OnFailCallBack. Show subscribes to the agent events,
 * then either shows an interstitial readied through Preload or requests a new one. OnClose
 * unsubscribes again. A failure raises only the fail callback, because the error flag suppresses
 * the close callback.
 */
using UnityEngine;
using System;
using System.Net;

public class ShowAdWhenLoaded : MonoBehaviour, IShowAd
{
    private bool refFound = false;
    private bool error = false;
    private bool isPreLoad = false;

    private bool firstRun = true;

    public event Action OnFailCallBack;
    public event Action OnCloseCallBack;

    void Awake()
    {
        AdmobAdAgent.RetainGameObject(ref refFound, gameObject, null);
        AdmobAd.Instance();
    }

    void Start()
    {
        if(firstRun)
        {
            AdmobAd.Instance().Init("YOUR_ADMOB_AD_UNIT_ID");
            AdmobAd.Instance().LoadInterstitialAd(true);
            firstRun = false;
        }
    }

    public void Show()
    {
        error = false;
        AdmobAdAgent.OnDismissScreen += OnClose;
        AdmobAdAgent.OnDismissScreenInterstitial += OnClose;
        AdmobAdAgent.OnFailedToReceiveAd += OnError;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnError;

        // isPreLoad is set only by OnReceive after Preload and is cleared after every Show, so
        // each preloaded ad is shown at most once.
        if (!isPreLoad)
        {
            AdmobAd.Instance().LoadInterstitialAd();
        }
        else
        {
            AdmobAd.Instance().ShowInterstitialAd();
        }
        isPreLoad = false;
    }

    void OnError(string err = "")
    {
        error = true;
        // Fail subscribers run first. OnClose then unsubscribes from the agent but skips the close
        // subscribers, because error is now true.
        if (OnFailCallBack != null) OnFailCallBack();
        OnClose();
    }

    void OnClose()
    {
        AdmobAdAgent.OnDismissScreen -= OnClose;
        AdmobAdAgent.OnDismissScreenInterstitial -= OnClose;
        AdmobAdAgent.OnFailedToReceiveAd -= OnError;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnError;

        if(!error)
        {
            if (OnCloseCallBack != null) OnCloseCallBack();
        }
    }

    bool HasInternetConnection()
    {
        WebClient client = null;

        System.IO.Stream stream = null;

        try
        {
            client = new System.Net.WebClient();
            stream = client.OpenRead("http://www.google.com");

            Debug.Log("Internet Available");
            return true;
        }
        catch (WebException ex)
        {
            Debug.Log(ex);
            return false;
        }
        finally
        {
            if (client != null) client.Dispose();
            if (stream != null) stream.Dispose();
        }
    }

    public void Preload()
    {
        AdmobAd.Instance().LoadInterstitialAd(false);
        // OnReceive removes itself on the first interstitial received and marks it ready for the
        // next Show.
        AdmobAdAgent.OnReceiveAdInterstitial += OnReceive;
    }

    void OnReceive()
    {
        AdmobAdAgent.OnReceiveAdInterstitial -= OnReceive;
        isPreLoad = true;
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
    }
}
