/*
 * Builds the post-match results panel from a stats object and whether the player won, then fades
 * it in. A daily win marks that daily complete, unlocks the next one, credits the account and
 * saves. A campaign win only fills in the reward text. A loss shows zero rewards. The stats are
 * kept so that a finished rewarded video can later add its own bonus. CloseEndScreen fades the
 * panel back out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Text;


public class EndScreen : MonoBehaviour
{
    public GameObject EndScreenHolder;
    public GameObject Victory;
    public GameObject Defeat;
    public Text SoftReward;
    public Text HardReward;
    public Text XPReward;
    public Text tokenReward;
    public Image[] tokenImages;
    public Text ShotsFiredText;
    public Text ParRewardText;
    public Text Header;
    public Text LoseHeader;
    public GameObject LoseRetry;
    public Text SoftBonus;
    public Text XPBonus;
    public GameObject VideoReward;
    public Text VideoAmount;
    public GameObject ParReward;
    public Text ParRewardAmount;
    public Text FailReason;
    public GameObject HardCurrency;
    public GameObject SoftCurrency;
    public GameObject XP;

    /// <summary>
    /// Set on every ShowEndScreen call and read by RewardVideoCallback, so the video bonus always
    /// comes from the most recently shown result.
    /// </summary>
    private LevelManager.CampaignStats curStats;


    public void ShowEndScreen(LevelManager.CampaignStats stats, bool won)
    {
        curStats = stats;

        Victory.SetActive(won);
        Defeat.SetActive(!won);

        // PlayGame stores the selected button index in CampaignLevel, so in a daily run this value
        // indexes LevelManager.Daily directly.
        int index = Account.instance.CampaignLevel;

        // Token icons, token text and the par panel are reset on each call so nothing from an
        // earlier result stays visible.
        for (int i = 0; i < tokenImages.Length; i++)
            tokenImages[i].enabled = false;

        tokenReward.enabled = false;
        ParReward.SetActive(false);

        //win
        if (won)
        {
            // daily win
            if (stats.isDaily)
            {
                LevelManager.instance.Daily[index].Completed = true;
                // The next daily is unlocked only if one exists after this index; winning the last
                // daily unlocks nothing.
                if (index + 1 < LevelManager.instance.Daily.Count && LevelManager.instance.Daily[index + 1] != null)
                    LevelManager.instance.Daily[index + 1].Unlocked = true;
                LevelManager.instance.SaveDailies();

                int Earned_SoftCurrency = stats.Reward;
                int Earned_XP = stats.XP;


                HardReward.text = MenuManager.instance.ConvertToSortedString(stats.HardReward);
                SoftReward.text = MenuManager.instance.ConvertToSortedString(Earned_SoftCurrency);
                XPReward.text = MenuManager.instance.ConvertToSortedString(Earned_XP);

                //set gold currency
                Account.instance.SoftCurrency += Earned_SoftCurrency;
                //add experience
                Account.instance.Experience += Earned_XP;
                // set gem currency
                Account.instance.HardCurrency += stats.HardReward;


                Account.instance.Save();

                ParReward.SetActive(false);

                // The par test is inclusive: 5 shots against a par of 5 qualifies. With Reward 100
                // and ParReward 20 the soft text becomes "120", overwriting the plain reward
                // written above.
                if (stats.ShotsFired <= stats.Par)
                {
                    ParRewardAmount.text = "+" + MenuManager.instance.ConvertToSortedString(curStats.ParReward);
                    ParReward.gameObject.SetActive(true);
                    SoftReward.text = MenuManager.instance.ConvertToSortedString(stats.ParReward + Earned_SoftCurrency);
                }

                Header.text = "The breakout has been stopped!";
                ShotsFiredText.text = "Shots Fired: " + stats.ShotsFired;
                ParRewardText.text = "Target Shots: " + stats.Par;
                ShotsFiredText.gameObject.SetActive(true);
                ParRewardText.gameObject.SetActive(true);

                VideoReward.SetActive(true);
            }
            else
            {
                // The campaign-win branch only writes display text and adds nothing to the account
                // in this method.
                int Earned_SoftCurrency = stats.Reward;
                int Earned_XP = stats.XP;


                SoftReward.text = MenuManager.instance.ConvertToSortedString(Earned_SoftCurrency);
                XPReward.text = MenuManager.instance.ConvertToSortedString(Earned_XP);

                ParReward.SetActive(false);

                if (stats.ShotsFired <= stats.Par)
                {
                    ParRewardAmount.text = "+" + MenuManager.instance.ConvertToSortedString(curStats.ParReward);
                    ParReward.gameObject.SetActive(true);
                    SoftReward.text = MenuManager.instance.ConvertToSortedString(stats.ParReward + Earned_SoftCurrency);
                }

                Header.text = "All Crimes have been prevented!";
                ShotsFiredText.text = "Shots Fired: " + stats.ShotsFired;
                ParRewardText.text = "Target Shots: " + stats.Par;
                ShotsFiredText.gameObject.SetActive(true);
                ParRewardText.gameObject.SetActive(true);

                VideoReward.SetActive(true);
            }

            // The currency and XP icons are shown only for daily wins and stay hidden for campaign
            // wins.
            SoftCurrency.SetActive(stats.isDaily);
            HardCurrency.SetActive(stats.isDaily);
            XP.SetActive(stats.isDaily);
        }
        else // lose
        {
            // A loss shows zero rewards and hides the currency icons; daily and campaign losses
            // differ only in the header text.
            SoftReward.text = "0";
            XPReward.text = "0";

            SoftCurrency.SetActive(false);
            HardCurrency.SetActive(false);
            XP.SetActive(false);

            if (stats.isDaily)
            {
                ShotsFiredText.gameObject.SetActive(true);
                ParRewardText.gameObject.SetActive(true);
                LoseRetry.SetActive(true);
                LoseHeader.text = "Too many prisoners escaped!";
            }
            else
            {
                ShotsFiredText.gameObject.SetActive(true);
                ParRewardText.gameObject.SetActive(true);
                LoseRetry.SetActive(true);
                LoseHeader.text = "A crime was committed!";
            }
        }

        // For an infinite-style wave, the reward texts are replaced by the current wave's base
        // values for both wins and losses, using plain ToString rather than the sorted format.
        if (WaveManager.instance.currSettings != null && WaveManager.instance.currSettings.spawnStyle == WaveSettings.SpawnStyle.Infinit)
        {
            var currWave = WaveManager.instance.currSettings.currOneWave;
            SoftReward.text = currWave.BaseReward.ToString();
            XPReward.text = currWave.BaseXP.ToString();
        }

        // The video button is active for every outcome, while its amount label stays hidden until
        // RewardVideoCallback runs.
        VideoReward.SetActive(true);
        VideoAmount.gameObject.SetActive(false);
        

        // A null "from" makes FadeManager only fade in; the holder must carry a CanvasGroup.
        FadeManager.instance.DoFade(null, EndScreenHolder.gameObject.GetComponent<CanvasGroup>());
    }

    /// <summary>
    /// image indexes tokenImages, so it must be below that array's length; the call turns on one
    /// icon together with the shared amount text.
    /// </summary>
    void setTokenReward(int image, int amount)
    {
        tokenReward.enabled = true;

        tokenReward.text = amount.ToString();
        tokenImages[image].enabled = true;
    }

    /// <summary>
    /// The click is logged before the ad; the ad handler is given RewardVideoCallback to call back.
    /// </summary>
    public void ShowRewardVideo()
    {
        GoogleAnalyticsV3.instance.LogEvent("Video Ad", "Clicked Double Reward");

        VideoAdHandler.instance.ShowAdvertisement(RewardVideoCallback);
    }

    /// <summary>
    /// The video button is hidden first so this screen offers no second claim. The bonus uses
    /// curStats, so ShowEndScreen must have run before this.
    /// </summary>
    void RewardVideoCallback()
    {
        VideoReward.SetActive(false);
        VideoAmount.text = "+" + MenuManager.instance.ConvertToSortedString(curStats.VideoReward);
        VideoAmount.gameObject.SetActive(true);

        Account.instance.SoftCurrency += curStats.VideoReward;
        Account.instance.Save();

        GoogleAnalyticsV3.instance.LogEvent("Video Ad", "Complete Double Reward");
    }

    ///<summary>
    ///Formats a float time into a string returned in (mm:ss) format
    /// </summary>
    string getTime(float time)
    {
        // For example, 125.7 gives 2 minutes and 5 seconds, shown as "02:05". Minutes are not
        // capped, so 3600 gives "60:00".
        float seconds;
        float minutes;
        seconds = Mathf.Floor(time % 60f);
        minutes = Mathf.Floor(time / 60f);
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("{0:00}:{1:00}", minutes, seconds);
        return builder.ToString();
    }

    public void CloseEndScreen()
    {
        // FadeOut activates its target first, so the active check stops a hidden panel from
        // flashing on screen just to fade out.
        if (EndScreenHolder.gameObject.activeSelf)
        {
            FadeManager.instance.DoFade(EndScreenHolder.gameObject.GetComponent<CanvasGroup>(), null);
        }
    }

}
