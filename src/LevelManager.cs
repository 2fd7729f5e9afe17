/*
 * Runs a play session. It picks a campaign room or a daily wave set, builds the session's
 * CampaignStats, moves the player to the spawn behind a loading screen, counts finished events and
 * pays rewards at the end. The flow is SetCampaign, then SetRoom, then SetRoomAfterLoading as the
 * loading screen's callback. CompleteEvent is called once per finished event and schedules
 * CompleteCampaign when the count reaches the objective set's AmountOfEvents. DailyMission chooses
 * the branch throughout, Account.CampaignLevel indexes the current room, and unlock and daily
 * state is kept in PlayerPrefs by list position.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {

    public static LevelManager instance;

    public LevelManager.CampaignStats campaignStats;

    public CampaignLevel currentCampaignLevel;
    public ObjectiveSet currentObjectiveSet;
    public WaveSettings currentWaveSet;

    public List<GameObject> Rooms = new List<GameObject>();
    public List<CampaignLevel> Campaign = new List<CampaignLevel>();
    public List<WaveSettings> Daily = new List<WaveSettings>();

    [System.Serializable]
    public class CampaignStats {
        public int EventLength;

        public int Par;
        public int Reward;
        public int HardReward;
        public int ParReward;
        public int XP;
        public int VideoReward;
        public float CompletionTime;

        public bool isDaily;
        public int YakuzaToken;
        public int ComptonToken;
        public int CartelToken;
        public int RedneckToken;

        public int ShotsFired;

        public int EventsCompleted;

        /// <summary>
        /// isDaily and the four token counts are set only when _isDaily is true; campaign runs keep
        /// zero tokens, so CompleteCampaign adds nothing to the token balances.
        /// </summary>
        public CampaignStats(int roomLength, int _par, int _reward, int _xp, int video, int _parReward =0, int _hard = 0, bool _isDaily = false, int _Yakuza = 0, int _Compton = 0, int _Cartel = 0, int _Redneck = 0) {
            EventLength = roomLength;
            Par = _par;
            ParReward = _parReward;
            Reward = _reward;
            HardReward = _hard;
            XP = _xp;
            VideoReward = video;
            ShotsFired = 0;
            EventsCompleted = 0;
            if (_isDaily) {
                isDaily = _isDaily;
                YakuzaToken = _Yakuza;
                ComptonToken = _Compton;
                CartelToken = _Cartel;
                RedneckToken = _Redneck;
            }
        }
    }

    /// <summary>
    /// Time.time when the player was placed, used to measure the room's duration.
    /// </summary>
    private float roomTime;
    public int campaignDifficulty;
    public bool GameCompleted;
    public bool DailyMission;
    /// <summary>
    /// Prevents scheduling CompleteCampaign twice when events keep completing during its 1.5 second
    /// delay.
    /// </summary>
    private bool campaignCompleteInvoked = false;

    /// <summary>
    /// Sets instance and then restores saved unlock and daily state before any session starts.
    /// </summary>
    public void Init() {
        instance = this;
        ResetRooms();
        LoadLevels();
    }

    public void SetCampaign() {
        if (!DailyMission) {
            // Account.CampaignLevel must lie within Campaign's range; CompleteCampaign clamps it
            // to the last room.
            currentCampaignLevel = Campaign[Account.instance.CampaignLevel];
            campaignDifficulty = Account.instance.CampaignLevel;
            // Only the first objective set of the room is played.
            currentObjectiveSet = currentCampaignLevel.ObjectiveSets[0];

            campaignStats = new CampaignStats(currentObjectiveSet.AmountOfEvents, currentObjectiveSet.Par, currentCampaignLevel.BaseReward, currentCampaignLevel.BaseXP, currentCampaignLevel.VideoReward, currentCampaignLevel.ParReward);
            GameManager.instance.player.myCustomization.SetNight(false);
            UIManager.instance.DailyIAPs.SetActive(false);

            GoogleAnalyticsV3.instance.LogEvent("Play Campaign", "Room " + Account.instance.CampaignLevel);
        } else {
            // The daily wave set must carry an ObjectiveSet component on the same GameObject.
            currentObjectiveSet = currentWaveSet.GetComponent<ObjectiveSet>();
            if (currentWaveSet.spawnStyle == WaveSettings.SpawnStyle.DayCycle) {
                // In day-cycle dailies, thisDay picks that day's payouts, and its gold is passed
                // as the hard reward along with the tokens.
                int index = currentWaveSet.thisDay;

                campaignStats = new CampaignStats(currentObjectiveSet.AmountOfEvents, currentObjectiveSet.Par, currentWaveSet.everyDay[index].BaseReward, currentWaveSet.everyDay[index].BaseXP, currentWaveSet.everyDay[index].VideoReward, 0, currentWaveSet.everyDay[index].gold, true, 
                    currentWaveSet.everyDay[index].YakuzaToken, 
                    currentWaveSet.everyDay[index].ComptonToken,
                    currentWaveSet.everyDay[index].CartelToken,
                    currentWaveSet.everyDay[index].RedneckToken                   
                    );
            }
            else {
                // Other dailies pay from the current single wave, with no hard reward and no
                // tokens.
                campaignStats = new CampaignStats(currentObjectiveSet.AmountOfEvents, currentObjectiveSet.Par, currentWaveSet.currOneWave.BaseReward, currentWaveSet.currOneWave.BaseXP, currentWaveSet.currOneWave.VideoReward, 0, 0, true);
            }
            // Daily state is persisted as soon as the daily starts, before it is played.
            SaveDailies();
            GameManager.instance.player.myCustomization.SetNight(currentWaveSet.AtNight);
            UIManager.instance.DailyIAPs.SetActive(true);

            GoogleAnalyticsV3.instance.LogEvent("Play Daily", "Room " + Account.instance.CampaignLevel);
        }

        ResetRooms();
        SetRoom();
        UIManager.instance.SetDaily(DailyMission);
        UIManager.instance.HideEndScreen();
        Time.timeScale = 1.0f;
    }

    public void ResetRooms() {
    }

    public void SetRoom() {
        // Gameplay is frozen while the loading screen runs, and SetRoomAfterLoading sets the time
        // scale back to 1.
        Time.timeScale = 0f;
        SoundManager.instance.StopAllMusic();

        LoadingScreen.Instance.LoadFake(SetRoomAfterLoading);
    }

    public void SetRoomAfterLoading() {
        Time.timeScale = 1.0f;
        GameManager.instance.player.transform.position = currentObjectiveSet.PlayerSpawn.position;
        GameManager.instance.player.transform.rotation = currentObjectiveSet.PlayerSpawn.rotation;
        // The touch-look controller gets the spawn angles as well, so it starts matching the
        // player's new rotation.
        GameManager.instance.player.m_touchLook.ForceRotation(currentObjectiveSet.PlayerSpawn.eulerAngles);

        // Dailies hand the wave set to WaveManager and only assign the objective set; campaign
        // rooms start it through ObjectiveManager.
        if (DailyMission) {
            currentWaveSet.gameObject.SetActive(true);
            WaveManager.instance.SetWaveData(currentWaveSet);
            ObjectiveManager.instance.currentObjectiveSet = currentObjectiveSet;
        }
        else {
            ObjectiveManager.instance.StartObjectiveSet(currentObjectiveSet);
        }

        campaignCompleteInvoked = false;

        // Time.time is scaled time, so spans spent at timeScale 0 do not add to the measured
        // duration.
        roomTime = Time.time;

        SoundManager.instance.PlaySneak();
    }

    public void CompleteEvent() {
        // Events finishing while the end screen is up are ignored, so they neither count nor
        // trigger another completion.
        if (UIManager.instance.EndScreen.EndScreenHolder.activeSelf) {
            return;
        }
        if (TutorialManager.instance != null) {
            TutorialManager.instance.CrimeStopped();
        }

        campaignStats.EventsCompleted++;

        // Uses >= so completions past the target still pass the check, and the invoked flag allows
        // only one call to be scheduled.
        if (campaignStats.EventsCompleted >= campaignStats.EventLength) {
            Debug.Log("Level Completed!");
            if (!campaignCompleteInvoked) {
                Invoke("CompleteCampaign", 1.5f);
                campaignCompleteInvoked = true;
            }
        }
    }

    private void SetCumulativeStats() {
        // For example, placement at 12 s and completion at 87 s adds 75 s to CompletionTime.
        float completionTime = Time.time - roomTime;

        campaignStats.CompletionTime += completionTime;
    }

    public void CompleteCampaign() {
        GoogleAnalyticsV3.instance.LogEvent("Complete Campaign", "Room " + Account.instance.CampaignLevel);

        // Every third completion sets the rating prompt and resets the counter: a counter of 2
        // becomes 3, prompts, and returns to 0.
        Account.instance.AskForRatingCounter++;
        if(Account.instance.AskForRatingCounter >= 3) {
            MenuManager.instance.AskToRate = true;
            Account.instance.AskForRatingCounter = 0;
        }

        // The finished room and the next one are unlocked and saved one at a time through
        // SaveLevel.
        Campaign[Account.instance.CampaignLevel].Unlocked = true;
        SaveLevel(Campaign[Account.instance.CampaignLevel]);
        // Finishing the last room marks the game complete and stores that flag in place of
        // unlocking a next room.
        if (Account.instance.CampaignLevel + 1 < Campaign.Count) {
            Campaign[Account.instance.CampaignLevel + 1].Unlocked = true;
            SaveLevel(Campaign[Account.instance.CampaignLevel + 1]);
        }
        else {
            GameCompleted = true;
            PlayerPrefs.SetInt("GameCompleted", System.Convert.ToInt32(GameCompleted));
            MenuManager.instance.ShowEndScreen = true;
        }

        // CampaignLevel moves to the next room but stays on the last one, as SetCampaign indexes
        // Campaign with it.
        Account.instance.CampaignLevel = Mathf.Min(Account.instance.CampaignLevel + 1, Campaign.Count - 1);
        Account.instance.SoftCurrency += campaignStats.Reward;
        Account.instance.Experience += campaignStats.XP;
        Account.instance.YakuzaTokens += campaignStats.YakuzaToken;
        Account.instance.ComptonTokens += campaignStats.ComptonToken;
        Account.instance.CartelTokens += campaignStats.CartelToken;
        Account.instance.RedneckTokens += campaignStats.RedneckToken;
        // Commits the ammo left at the end of the session as the new baseline for ResetAmmo.
        Database.instance.SaveAmmo();
        Account.instance.Save();

        // Pauses the game behind the end screen; SetCampaign sets the time scale back to 1 for the
        // next session.
        Time.timeScale = 0f;
        UIManager.instance.ShowEndScreen(campaignStats, true);
        campaignCompleteInvoked = false;
    }

    private void SaveLevel(CampaignLevel levelToSave) {
        // The key uses the level's position in Campaign, the same index LoadLevels reads with.
        int index = Campaign.IndexOf(levelToSave);
        PlayerPrefs.SetInt("Campaign" + index + "Unlocked", System.Convert.ToInt32(levelToSave.Unlocked));
    }

    public void SaveDailies() {
        for (int i = 0; i < Daily.Count; i++) {
            PlayerPrefs.SetInt("WaveDay" + i, Daily[i].thisDay);
            PlayerPrefs.SetInt("cooldownStarted" + i, System.Convert.ToInt32(Daily[i].cooldownStarted));
            PlayerPrefs.SetInt("cooldownStartTime" + i, Daily[i].cooldownStartTime);
            PlayerPrefs.SetInt("cooldownStartDay" + i, Daily[i].cooldownStartDay);
            PlayerPrefs.SetInt("DailyUnlockState" + i, Daily[i].Unlocked ? 1 : 0);
            PlayerPrefs.SetInt("DailyCompleted" + i, Daily[i].Completed ? 1 : 0);
        }
        // Flushes PlayerPrefs to storage right away instead of waiting for Unity to write it.
        PlayerPrefs.Save();
    }

    void LoadLevels() {
        for (int i = 0; i < Campaign.Count; i++) {
            Campaign[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Unlocked", 0));
        }

        for (int i = 0; i < Daily.Count; i++) {
            // WaveDay has no explicit default; a missing key reads as 0, the first day.
            Daily[i].thisDay = PlayerPrefs.GetInt("WaveDay" + i);
            Daily[i].cooldownStarted = System.Convert.ToBoolean(PlayerPrefs.GetInt("cooldownStarted" + i, 0));
            Daily[i].cooldownStartTime = PlayerPrefs.GetInt("cooldownStartTime" + i, 0);
            Daily[i].cooldownStartDay = PlayerPrefs.GetInt("cooldownStartDay" + i, 0);
            Daily[i].Unlocked = ((PlayerPrefs.GetInt("DailyUnlockState" + i, 0) == 1) ? true : false);
            Daily[i].Completed = ((PlayerPrefs.GetInt("DailyCompleted" + i, 0) == 1) ? true : false);
        }

        GameCompleted = System.Convert.ToBoolean(PlayerPrefs.GetInt("GameCompleted", 0));
        // Indexing Daily[0] requires at least one daily; that first daily is always unlocked.
        if(Daily[0] != null) {
            Daily[0].Unlocked = true;
        }
    }
}
