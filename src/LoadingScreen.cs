/*
 * Loads scenes asynchronously behind an overlay and holds back activation until an optional ad
 * component on the same object closes or fails, or releases it at once when there is no ad. Load
 * starts the coroutine. Update watches progress: at 0.9 it shows the ad or calls ShowScene, and
 * once the operation finishes it hides both overlays and can preload the next ad. LoadFake instead
 * runs a randomized progress count to 100, then shows the ad or runs the callback. The single
 * instance survives scene changes, and each load attaches ad callbacks that ShowScene removes.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Helper script for loading new scenes in the game
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    /// <summary>
    /// The most recently awakened instance wins, and Awake destroys the previous instance's game
    /// object.
    /// </summary>
    private static LoadingScreen inst;

    private IShowAd ad;

    [Header("Canvas overlay to show when loading")]
    public GameObject OverLay;
    public GameObject BlackOverLay;

    [Header("Shows the ad when scene is loaded")]
    public bool EnableAd = true;

    public bool PreloadAfterSceneLoad;

    [Header("Amount of seconds before showing the scene")]
    public float SceneDelay;

    /// <summary>
    /// Set once the 0.9 point has been handled, so the ad is shown or the scene released only once
    /// per load.
    /// </summary>
    bool isVirtuallyDone = false;

    public static LoadingScreen Instance
    {
        get
        {
            return inst;
        }

    }

    void Awake()
    {
        if (inst != null)
        {
            Destroy(inst.gameObject);
            inst = null;
        }
        inst = this;

        DontDestroyOnLoad(gameObject);
        // Null when no component implementing IShowAd is on this object; every ad path checks for
        // that.
        ad = (IShowAd)GetComponent(typeof(IShowAd));
    }

    AsyncOperation async;
    public float Progress
    {
        get
        {
            // While allowSceneActivation is false, Unity's progress stops at 0.9, so this reads
            // 0.9 until ShowScene releases the scene.
            return async == null ? 0 : async.progress;
        }
        
    }

    public void ShowLoadingScreen()
    {
        OverLay.SetActive(true);
    }

    public void HideLoadingScreen()
    {
        OverLay.SetActive(false);
    }

    public void Load(string levelName)
    {
        // A call made while a load is still running is ignored. Update clears async after
        // completion, which lets a new load start.
        if(async != null && !async.isDone)
        {
            return;
        }
        isVirtuallyDone = false;
        if (ad != null)
        {
            ad.OnCloseCallBack += OnAdClosed;
            ad.OnFailCallBack += OnAdFailClosed;
        }
        OverLay.SetActive(true);
        StartCoroutine(LoadScene(levelName));
    }

    public void Load(int index)
    {
        if (async != null && !async.isDone)
        {
            return;
        }
        isVirtuallyDone = false;
        if (ad != null)
        {
            ad.OnCloseCallBack += OnAdClosed;
            ad.OnFailCallBack += OnAdFailClosed;
        }
        OverLay.SetActive(true);
        StartCoroutine(LoadSceneByIndex(index));
    }

    IEnumerator LoadSceneByIndex(int index)
    {
        async = Application.LoadLevelAsync(index);
        // Keeps the loaded scene inactive until ShowScene sets this back to true.
        async.allowSceneActivation = false;
        yield return async;
    }

    IEnumerator LoadScene(string levelName)
    {
        async = Application.LoadLevelAsync(levelName);
        async.allowSceneActivation = false;

        yield return async;
    }

    void OnAdFailClosed()
    {
        // Both ad outcomes release the scene after SceneDelay seconds. Invoke finds the method by
        // name, so ShowScene must keep that name.
        Invoke("ShowScene", SceneDelay);
    }

    void OnAdClosed()
    {
        Invoke("ShowScene", SceneDelay);
    }

    void ShowScene()
    {
        Debug.Log("Showing Next Scene");
        async.allowSceneActivation = true;
        if (ad != null)
        {
            ad.OnCloseCallBack -= OnAdClosed;
            ad.OnFailCallBack -= OnAdFailClosed;
        }
    }

    float FakeLoad;
    bool isFakeLoading;
    Action fakeCallBack;
    void Update()
    {
        if (isFakeLoading)
        {
            // Adds a random 0 to 20 each frame, so reaching 100 takes at least five frames; at 10
            // per frame it takes ten.
            FakeLoad += UnityEngine.Random.value * 20;
            if (FakeLoad >= 100)
            {
                isFakeLoading = false;
                BlackOverLay.SetActive(true);
                if (ad != null)
                {
                    ad.Show();
                }
                else
                {
                    // With no ad, the overlays clear after one second and the callback runs at
                    // once. With an ad, LoadFake has attached the callback to the ad's close and
                    // fail events instead.
                    Invoke("SafetyClose", 1f);
                    if (fakeCallBack != null)
                    {
                        fakeCallBack();
                    }
                }
            }
        }
        else
        {
            // Progress does not go past 0.9 while activation is held back, so this is the point
            // where loading counts as done.
            if (!isVirtuallyDone &&
                async != null &&
                async.progress >= .9f)
            {
                if (ad != null && EnableAd)
                {
                    ad.Show();
                }
                else
                {
                    ShowScene();
                }

                isVirtuallyDone = true;
            }
            if (async != null && async.isDone)
            {
                OverLay.SetActive(false);
                BlackOverLay.SetActive(false);
                if (PreloadAfterSceneLoad && ad != null)
                {
                    ad.Preload();
                }
                // Clearing async lets Load accept the next request and stops this block from
                // running again.
                async = null;
            }
        }
    }

    public void LoadFake(Action cb)
    {
        FakeLoad = 0;
        fakeCallBack = cb;
        if (ad != null)
        {
            ad.OnCloseCallBack += OnFakeLoadClose;
            ad.OnFailCallBack += OnFakeLoadClose;
            if (cb != null)
            {
                ad.OnCloseCallBack += cb;
                ad.OnFailCallBack += cb;
            }
        }

        isFakeLoading = true;
        OverLay.SetActive(true);
    }

    void OnFakeLoadClose()
    {
        Invoke("SafetyClose", 1f);
        // Removes every subscriber to both ad events, including the caller's callback and this
        // handler, so the next load starts with no leftover callbacks.
        ad.ClearCloseCallBack();
        ad.ClearFailCallBack();
        isFakeLoading = false;
    }

    void SafetyClose()
    {
        OverLay.SetActive(false);
        BlackOverLay.SetActive(false);
    }
}
