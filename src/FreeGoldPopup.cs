/*
 * Shows a free-currency offer panel at most once per calendar day, never on the very first start.
 * When the player finishes the rewarded video, the account gets 5 hard currency and the panel
 * closes.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class FreeGoldPopup : MonoBehaviour
{
    public GameObject Canvas;

    void Start()
    {
        Advertisement.Initialize(vg_interstitial.unityAdsid, false);

        // On the first run only the counter is stored. On later starts, the stored day-of-year
        // decides whether the panel has already been shown today.
        int i = PlayerPrefs.GetInt("FreeGoldCounter", 0);
        if (i == 1)
        {
            int Day = System.DateTime.Now.DayOfYear;
            if (Day != PlayerPrefs.GetInt("FreeGoldDay", -1))
            {
                Show();
            }
        }
        else
        {
            PlayerPrefs.SetInt("FreeGoldCounter", 1);
        }
    }

    private void Show()
    {
        PlayerPrefs.SetInt("FreeGoldDay", System.DateTime.Now.DayOfYear);
        Canvas.SetActive(true);
    }

    public void ShowVideo()
    {
        UnityAdsHelper.ShowAd("rewardedVideoZone", OnComplete);
        (FindObjectOfType(typeof(ShowAdOnLoad)) as ShowAdOnLoad).zoneID = "defaultZone";
    }

    /// <summary>
    /// Passed to the ad helper as its completion callback. The top bar is refreshed so the new
    /// hard-currency total shows at once.
    /// </summary>
    public void OnComplete()
    {
        Account.instance.HardCurrency += 5;
        Account.instance.Save();
        MenuManager.instance.topBar.UpdateTopBar();
        Close();
    }

    public void Close()
    {
        Canvas.SetActive(false);
    }
}
