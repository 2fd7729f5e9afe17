using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This File operates on the Wave settings
/// </summary>
public class WaveManager : MonoBehaviour
{

    public static WaveManager instance;

    public WaveSettings currSettings;

    [Header("UI references")]
    public Text waveNumberText;
    public Text scoreText;
    public Text livesText;

    public MessageCenter MessageParent;

    public IAPFunctions iapfunctions;

    public void Init()
    {
        // WaveManager.instance stays unset until Init is called.
        instance = this;
    }
    /// <summary>
    /// Assignes the Level setting and prepares for the core game function
    /// </summary>
    /// <param name="newSettings"></param>
    public void SetWaveData(WaveSettings newSettings)
    {
        currSettings = newSettings;

        // The IAP functions get the same settings object as currSettings, so both act on the
        // current wave.
        iapfunctions.waveSettings = newSettings;

        newSettings.startWave();

        Debug.Log("startWave");

        SoundManager.instance.PlayAlarm();

    }

    /// <summary>
    /// Update On Screen UI
    /// </summary>
    public void UpdateScores()
    {
        // Counters read as current over target, e.g. "Current Wave: 2/5" and "Escapes: 1/3".
        waveNumberText.text = "Current Wave: " + currSettings.currentWave + "/" + currSettings.compareWaves;
        scoreText.text = "Score: " + currSettings.tempScore.ToString();
        livesText.text = "Escapes: " + currSettings.escapedPrisoners + "/" + currSettings.compareMaxEscapes;
    }

    /// <summary>
    /// End the Level
    /// </summary>
    public void ProcessWin()
    {

        Debug.Log("wie wa winner!");


        UIManager.instance.ShowEndScreen(LevelManager.instance.campaignStats, true);

        LevelManager.instance.SaveDailies();


        SoundManager.instance.StopAlarm();

        // The label joins campaign level and day, e.g. "Daily 3 Day2", so wins and losses are
        // reported per daily.
        GoogleAnalyticsV3.instance.LogEvent("Completed Daily", "Daily " + Account.instance.CampaignLevel.ToString() + " Day" + currSettings.thisDay);


    }

    /// <summary>
    /// End the Level
    /// </summary>
    public void ProcessLoss()
    {

        UIManager.instance.ShowEndScreen(LevelManager.instance.campaignStats, false);

        Debug.Log("YOU LOSE : GAME OVER : LOSER");

        SoundManager.instance.StopAlarm();

        GoogleAnalyticsV3.instance.LogEvent("Failed Daily", "Daily " + Account.instance.CampaignLevel.ToString() + " Day" + currSettings.thisDay);


    }

}
