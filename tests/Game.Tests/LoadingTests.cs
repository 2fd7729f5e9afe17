/*
 * Checks that LoadingScreen shows its overlays during real and fake loads and that each fake load
 * calls back exactly once. Fake loads may end on their own or be cut short by the ad's timeout or
 * close. Two tests set up their own LoadingScreen: one with no ad component at all, and one with
 * an interstitial that fails to fill. Both must still finish loading with the overlays hidden.
 * Until advances frames until a condition holds, for 600 frames at most.
 */
using UnityEngine;
using Xunit;

public class LoadingTests
{
    static void Until(System.Func<bool> done)
    {
        // The 600-frame cap ends the wait even if the condition never holds, and the caller's
        // assertion then reports the failure.
        for (int frame = 0; frame < 600 && !done(); frame++)
            Engine.Frame();
    }

    [Fact]
    public void AFakeLoadShowsTheOverlaysAndTheAdThenCallsBackOnce()
    {
        Play.Start();
        LoadingScreen loading = LoadingScreen.Instance;
        int calls = 0;
        loading.LoadFake(() => calls++);
        Engine.Frame();
        // One frame after LoadFake, the overlay shows the loading text and a tip line.
        Assert.True(loading.OverLay.activeSelf);
        Assert.Contains("LoadingText: Loading...\n", Play.Screen);
        Assert.Matches(@"LoadingTip: Tip: [^\n]+\n", Play.Screen);

        // Once the callback has run, the black overlay is up, and 1.1 s later both overlays are
        // off.
        Until(() => calls > 0);
        Assert.True(loading.BlackOverLay.activeSelf);
        Engine.Step(1.1f);
        Assert.False(loading.OverLay.activeSelf);
        Assert.False(loading.BlackOverLay.activeSelf);

        Assert.Equal(1, calls);

        loading.LoadFake(() => calls++);
        ((ShowMediatedAdOnLoad)loading.GetComponent(typeof(IShowAd))).Timeout();
        Assert.Equal(2, calls);
        Engine.Step(1.1f);
        Assert.False(loading.OverLay.activeSelf);

        loading.LoadFake(() => calls++);
        ((ShowMediatedAdOnLoad)loading.GetComponent(typeof(IShowAd))).InvokeClose();
        Assert.Equal(3, calls);

        // Its callbacks are cleared now: a later close has no one to tell.
        ((ShowMediatedAdOnLoad)loading.GetComponent(typeof(IShowAd))).Timeout();
        ((ShowMediatedAdOnLoad)loading.GetComponent(typeof(IShowAd))).InvokeClose();
        Assert.Equal(3, calls);
    }

    [Fact]
    public void WithoutAnAdTheFakeLoadOfAQuitStillEnds()
    {
        Play.Start();
        // Quits from inside room 1 while a bare LoadingScreen with no ad component exists. The
        // quit must still restore normal time scale, return to the main menu and hide that
        // screen's overlays.
        Play.Room(1);
        LoadingScreen loading = new GameObject("PlainLoading").AddComponent<LoadingScreen>();
        loading.OverLay = new GameObject("PlainOverLay");
        loading.BlackOverLay = new GameObject("PlainBlackOverLay");
        Play.Run("UIManager.QuitToMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.False(loading.OverLay.activeSelf);
        Assert.False(loading.BlackOverLay.activeSelf);
    }

    [Fact]
    public void ALoadShowsTheOverlayUntilItCompletes()
    {
        Play.Start();
        LoadingScreen loading = LoadingScreen.Instance;
        loading.Load("Menu_Lightmapped");
        // A load by scene name shows the overlay at once, and it is gone within 0.5 s.
        Assert.True(loading.OverLay.activeSelf);
        Engine.Step(0.5f);
        Assert.False(loading.OverLay.activeSelf);

        // A load by build index shows the overlay after one frame.
        loading.Load(1);
        Engine.Frame();
        Assert.True(loading.OverLay.activeSelf);
        Engine.Step(0.5f);
        Assert.False(loading.OverLay.activeSelf);
    }

    [Fact]
    public void WithNoFillTheInterstitialFailsAndTheLoadGoesOn()
    {
        Play.Start();
        GameObject go = new GameObject("InterstitialLoading");
        ShowAdWhenLoaded ad = go.AddComponent<ShowAdWhenLoaded>();
        LoadingScreen loading = go.AddComponent<LoadingScreen>();
        loading.OverLay = new GameObject("OverLay2");
        loading.BlackOverLay = new GameObject("BlackOverLay2");
        // The ad and a fresh LoadingScreen share one object. After a frame the new screen has
        // become LoadingScreen.Instance.
        loading.PreloadAfterSceneLoad = true;
        Engine.Frame();
        Assert.Same(loading, LoadingScreen.Instance);

        int failed = 0;
        ad.OnFailCallBack += () => failed++;
        // With no fill, the interstitial reports exactly one failure, and the load still hides the
        // overlay.
        loading.Load("Menu_Lightmapped");
        Engine.Step(0.5f);
        Assert.Equal(1, failed);
        Assert.False(loading.OverLay.activeSelf);

        int calls = 0;
        loading.LoadFake(() => calls++);
        Until(() => calls > 0);
        Assert.Equal(1, calls);
        Engine.Step(1.1f);
        Assert.False(loading.OverLay.activeSelf);

        // The fake load cleared the fail callbacks; the next failure still closes the ad.
        ad.Show();
        // Showing the ad again and loading must still end with the overlay hidden and no errors
        // logged.
        loading.Load("Menu_Lightmapped");
        Engine.Step(0.5f);
        Assert.False(loading.OverLay.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
