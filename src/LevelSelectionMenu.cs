/*
 * Drives the level selection screen. Selecting a daily or campaign level writes the chosen wave
 * and objective set into LevelManager and fills in name, number, reward and difficulty stars.
 * UpdateLevelSelectionMenu then restyles every button from the number of unlocked dailies.
 * FixedUpdate counts down daily cooldowns on their timer labels. A draggable window snaps between
 * tiers 900 units apart. PlayGame stores the selection in Account.CampaignLevel, which EndScreen
 * later reads as the level index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;


public class LevelSelectionMenu : MonoBehaviour
{
	public static LevelSelectionMenu instance;
	public MenuManager MM;
	public GameObject DifficultyStar_1;
	public GameObject DifficultyStar_2;
	public GameObject DifficultyStar_3;
	public GameObject DifficultyStar_4;
	public Image Star1, Star2, Star3, Star4;
	public Text TokenAmount;
	public GameObject SoftIcon, HardIcon;
	public Text Reward_SoftCurrencyText;
	public int SelectedButton;
	public bool SelectedIsDaily;
	public List<GameObject> Tokens = new List<GameObject>();
	public LevelSelectionButton[] ButtonList;
	public GameObject SelectionPopup;
	public Text LevelName;
	public Text LevelNumber;
	public Button PlayButton;
	Vector3 DragableWindowStartPosition;
	public RectTransform DragableWindow;
	public AnimationCurve TierEase;

	public List<Text> DailyTimers = new List<Text>();
	Tween tierTween;
	private int curTier;

	void Start()
	{
		if (MM == null)
		{
			Debug.LogError("Menu Manager not assigned! | " + gameObject.name);
		}

		// Buttons are sorted ascending by CampaignNumber; the state logic below matches buttons by
		// number, not by array position.
		ButtonList = (FindObjectsOfType(typeof(LevelSelectionButton)) as LevelSelectionButton[]).OrderBy(go => go.GetComponent<LevelSelectionButton>().CampaignNumber).ToArray();
		SelectDaily(Account.instance.CampaignLevel);
		UpdateLevelSelectionMenu();
	}

    void OnEnable()
    {
		// Each time the menu is shown, the daily at the account's stored level is reselected.
		// instance keeps the first menu that was enabled.
		SelectDaily(Account.instance.CampaignLevel);
		UpdateLevelSelectionMenu();
        if (instance == null)
        {
            instance = this;
        }
        SetCenter();
    }

    /// <summary>
    /// A change of day ends a cooldown at once. The return after it means only one completion is
    /// handled per call, and the rest on later calls.
    /// </summary>
    void FixedUpdate()
    {
        // Dailies without a running cooldown are skipped.
        for (int i = 0; i < LevelManager.instance.Daily.Count; i++)
        {
            WaveSettings setting = LevelManager.instance.Daily[i];
            if (!setting.cooldownStarted)
                continue;
            if (Mathf.Abs(DateTime.Now.DayOfYear - setting.cooldownStartDay) > 0)
            {
                TimerCompleted(setting, i);
                return;
            }
            int secondsPerDay = 24*60*60;
            int secondsSinceMidnight = DateTime.Now.Hour*3600 + DateTime.Now.Minute*60 + DateTime.Now.Second;

            // Seconds since midnight; the cooldown ends with the day, so viewed at 7200 it leaves
            // 86400 - 7200 = 79200, shown as "22:00:00".
            int timeLeft = secondsPerDay - secondsSinceMidnight;
            if (setting.cooldownStartTime + secondsPerDay <= secondsSinceMidnight)
            {
                TimerCompleted(setting, i);
            }
            else
            {
                // DailyTimers is indexed in parallel with Daily, so it needs at least as many
                // entries.
                DailyTimers[i].text = string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor(timeLeft / 3600), Mathf.Floor(timeLeft % 3600 / 60), Mathf.Floor(timeLeft % 3600 % 60));
            }
        }
    }

    /// <summary>
    /// Clears the cooldown, hides its timer label and persists the dailies so the cleared state
    /// survives a restart.
    /// </summary>
    void TimerCompleted(WaveSettings setting, int i)
    {
        setting.cooldownStarted = false;
        DailyTimers[i].gameObject.SetActive(false);
		LevelManager.instance.SaveDailies();
    }

	void SetCenter()
	{
		if (ButtonList.Length == 0)
			return;
	}

	/// <summary>
	/// Stops any running snap so the window does not pull against the user's drag.
	/// </summary>
	public void StartTierDrag()
	{
		if (tierTween != null)
			tierTween.Kill();
	}

	public void SnapToTier()
	{
		// Each tier is 900 units wide: x = -1200 gives -1.33, which rounds to tier -1.
		float curTierFloat = DragableWindow.localPosition.x / 900;

		int snappedTier = Mathf.RoundToInt(curTierFloat);

		// A drag of more than 0.15 of a tier that still rounds back to the current tier moves one
		// tier anyway. From tier 0, x = -200 gives -0.22 and becomes -1.
		if(snappedTier == curTier && Mathf.Abs(curTierFloat - snappedTier) > 0.15f)
        {
			if (Mathf.Sign(curTierFloat - snappedTier) < 0 && snappedTier != 1)
			{
				Debug.Log("HigherTier!");
				snappedTier -= 1;
			}
			else if (Mathf.Sign(curTierFloat - snappedTier) > 0 && snappedTier != 0)
			{
				Debug.Log("LowerTier!");
				snappedTier += 1;
			}
        }

		curTier = snappedTier;

		// The window moves to the tier's exact position over 1 second, snapping to whole units on
		// the tier ease curve.
		tierTween = DragableWindow.DOLocalMoveX(snappedTier * 900, 1f, true).SetEase(TierEase);
	}

	public void SelectDaily(int dailyIDlocal)
    {
		// Selecting a daily switches LevelManager to daily mode and points it at this daily's wave
		// settings and the ObjectiveSet on the same object.
		WaveSettings setting = LevelManager.instance.Daily[dailyIDlocal];
		LevelManager.instance.DailyMission = true;
		LevelManager.instance.currentObjectiveSet = setting.gameObject.GetComponent<ObjectiveSet>();
		LevelManager.instance.currentWaveSet = setting;
			SelectedButton = dailyIDlocal;
			SelectedIsDaily = true;

			// Dailies show the current day's gold with the hard icon.
			Reward_SoftCurrencyText.text = MM.ConvertToSortedString(LevelManager.instance.Daily[SelectedButton].currDay.gold);
			SoftIcon.SetActive(false);
			HardIcon.SetActive(true);
			LevelNumber.text = (dailyIDlocal+1).ToString();

			LevelName.text=LevelManager.instance.Daily[SelectedButton].Name;

			Star1.fillAmount=0;
			Star2.fillAmount=0;
			Star3.fillAmount=0;
			Star4.fillAmount=0;

			// Daily stars are whole: index 0 gives one star, index 2 three, and index 3 or more
			// all four.
			float Star=1+SelectedButton;

			Star1.fillAmount=1;

			if(Star>1)
				Star2.fillAmount=1;

			if(Star>2)
				Star3.fillAmount=1;

			if(Star>3)
				Star4.fillAmount=1;
	}

	public void SelectedCampaign(int Campaign)
	{
		LevelManager.instance.DailyMission = false;
		Debug.Log("SELECTED CAMPOAIFN CALLED");
		SelectedIsDaily = false;
		SelectedButton = Campaign;

		if (LevelManager.instance.Campaign[SelectedButton] != null)
		{
			SoftIcon.SetActive(true);
			HardIcon.SetActive(false);
			Reward_SoftCurrencyText.text = MM.ConvertToSortedString(LevelManager.instance.Campaign[SelectedButton].BaseReward); ;

			Star1.fillAmount=0;
			Star2.fillAmount=0;
			Star3.fillAmount=0;
			Star4.fillAmount=0;

			// Campaign stars fill a tenth per level: index 15 gives 1.5, so Star1 is full and
			// Star2 is half; index 0 leaves every star empty.
			float Star=0.1f*SelectedButton;

			if(Star >= 1)
				Star1.fillAmount=1;
			else
				Star1.fillAmount = Star;

			if(Star >= 2)
				Star2.fillAmount=1;
			else if (Star > 1)
				Star2.fillAmount = Star-1;

            if (Star >= 3)
                Star3.fillAmount = 1;
            else if (Star > 2)
                Star3.fillAmount = Star - 2;

			if(Star >= 4)
				Star4.fillAmount=1;
			else if (Star > 3)
				Star4.fillAmount = Star-3;
		}

		foreach (GameObject token in Tokens) {
			token.SetActive (false);
		}

		CampaignLevel selectedLevel = LevelManager.instance.Campaign [SelectedButton];

		LevelName.text=selectedLevel.Name;

		if (LevelNumber != null)
			LevelNumber.text=(SelectedButton+1).ToString();
	}


	public void PlayGame()
	{
        // Both checks use the Daily list at SelectedButton, and the second one applies only to a
        // selected daily on cooldown.
        if (!LevelManager.instance.Daily[SelectedButton].Unlocked)
        {
            return;
        }

        if (SelectedIsDaily && LevelManager.instance.Daily[SelectedButton].cooldownStarted)
        {
            return;
        }

		// EndScreen reads this value as the index of the level that was played.
		Account.instance.CampaignLevel = SelectedButton;

		MenuManager.instance.HideMenu();
     
		GameManager.instance.StartGame();

        AdmobAd.Instance().ShowBannerAd();
	}

	public void UpdateLevelSelectionMenu()
	{
		// Campaign button states also follow this count of unlocked dailies.
		int UnlockedLevels = 0;

        for (int i = 0; i < LevelManager.instance.Daily.Count; i++)
        {
            if (LevelManager.instance.Daily[i].Unlocked)
            {
                UnlockedLevels++;
            }
        }

        // The unlocked count is kept within the daily count, e.g. with 7 dailies at most 7.
        UnlockedLevels = Mathf.Clamp(UnlockedLevels, 0, LevelManager.instance.Daily.Count);

		for (int i=0; i<ButtonList.Length; i++)
		{
			ButtonList[i].UpdateButton();

			// The campaign button matching the selected number is always unlocked, and it is shown
			// as selected only while a campaign level is selected.
			if(ButtonList[i].CampaignNumber == SelectedButton && !ButtonList[i].isDaily)
			{
				ButtonList[i].SetUnlocked();
				if (!SelectedIsDaily)
				{
					ButtonList[i].SetSelected();
				}
				continue;
			}
			else if (ButtonList[i].isDaily)
			{
				// Daily buttons below the unlocked count are shown as played, plus selected if
				// they hold the current daily selection; the rest are locked.
				if (ButtonList[i].CampaignNumber < UnlockedLevels)
				{
					ButtonList[i].SetPlayed();
					if(SelectedIsDaily && ButtonList[i].CampaignNumber == SelectedButton)
                    {
						ButtonList[i].SetSelected();
					}
				}
				else if (ButtonList[i].CampaignNumber < UnlockedLevels)
				{
					if(SelectedIsDaily && ButtonList[i].CampaignNumber == SelectedButton) {
						ButtonList[i].SetSelected();
					}
					else
						ButtonList[i].SetUnlocked();
				}
				else
				{
					ButtonList[i].SetLocked();
				}
				continue;
			}
			else
			{
				// With 3 unlocked dailies, campaign buttons 0 to 2 are played, 3 is unlocked and 4
				// onward are locked.
				if (ButtonList[i].CampaignNumber < UnlockedLevels)
				{
					ButtonList[i].SetPlayed();
				}
				else if (ButtonList[i].CampaignNumber == UnlockedLevels)
				{
					ButtonList[i].SetUnlocked();
				}
				else
				{
					ButtonList[i].SetLocked();
				}

				if(ButtonList[i].CampaignNumber>UnlockedLevels)
				{
					ButtonList[i].SetLocked();
				}		
			}

		}
	}
}
