/*
 * Handles in-app purchases through Unibill and a rewarded video with a cooldown. Awake initialises
 * Unibill, and OnEnable and OnDisable subscribe and unsubscribe onPurchased, which completes only
 * the pack from the latest BuyPack whose id matches the purchased item. Each finished video grants
 * 2 hard currency. The first video starts a three-hour cooldown, stored in PlayerPrefs along with
 * a local notification scheduled for its end, and the third video within it locks the button until
 * CheckTime sees the cooldown over. Init restores this state, and CheckTime runs each FixedUpdate
 * only while the shop is open.
 */
using System;
using System.Collections.Generic;
using NativeNotificationLib;
using Unibill;
using Unibill.Impl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnibillManager : MonoBehaviour
{


    public static UnibillManager instance;

    PurchasableItem[] items;

    UnibillPack curPack;

    bool shopOpen = false;

    public GameObject VideoRewardDisabled;
    public Button VideoRewardButton;

    public Text LockedTime;

    bool cooldownStarted = false;
    /// <summary>
    /// Seconds since local midnight when the cooldown began, paired with cooldownStartDay (day of
    /// year). These two fields, cooldownStarted and clicksPerHourCounter are mirrored in
    /// PlayerPrefs under keys with the same names.
    /// </summary>
    int cooldownStartTime = 0;
    int cooldownStartDay = 0;

    int clicksPerHourCounter = 0;


    public void Init()
    {
        instance = this;
        cooldownStarted = Convert.ToBoolean(PlayerPrefs.GetInt("cooldownStarted", 0));
        cooldownStartTime = PlayerPrefs.GetInt("cooldownStartTime", 0);
        cooldownStartDay = PlayerPrefs.GetInt("cooldownStartDay", 0);
        clicksPerHourCounter = PlayerPrefs.GetInt("clicksPerHourCounter", 0);
        if(cooldownStarted)
        {
            CheckTime();
            // CheckTime runs first, so an expired cooldown resets the counter to 0 and the button
            // is not locked.
            if(clicksPerHourCounter >= 3)
            {
                LockButton();
            }
        }
        
    }

    void FixedUpdate()
    {
        if (shopOpen)
        {
            if (cooldownStarted)
            {
                CheckTime();
            }
        }
    }

    //COOLDOWN TIMER

    void SetTime()
    {
        // Seconds since local midnight; for example, 14:30:15 gives 14×3600 + 30×60 + 15 = 52215.
        cooldownStartTime = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
        cooldownStartDay = DateTime.Now.DayOfYear;

        // This video counts as the first of the cooldown window.
        clicksPerHourCounter = 1;

        cooldownStarted = true;
        Dictionary<string, string> extraPayload = new Dictionary<string, string>();
        // Schedules a local notification with the fixed id 123, to fire after three hours (10800
        // seconds), when the cooldown ends.
        NativeNotification.CreateNotification(123, null, null, "New information has been found on enemy hideout", "Do you accept this mission?", extraPayload, false, new Color(0, 0, 0, 0), true, null, true, (float)new TimeSpan(3, 0, 0).TotalSeconds);
        PlayerPrefs.SetInt("cooldownStarted", Convert.ToInt32(cooldownStarted));

        PlayerPrefs.SetInt("cooldownStartTime", cooldownStartTime);
        PlayerPrefs.SetInt("cooldownStartDay", cooldownStartDay);
        PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
    }

    void CheckTime()
    {
        // Any change of day of year ends the cooldown at once, so a cooldown started at 23:00 ends
        // at midnight, one hour later.
        if (Mathf.Abs(DateTime.Now.DayOfYear - cooldownStartDay) > 0)
        {
            TimerCompleted();
            return;
        }

        int coolDownSeconds = 3 * 3600;
        int currTime = (DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second);
        // Worked example: a start at 10:00 (36000) and a current time of 12:00 (43200) give 36000
        // + 10800 - 43200 = 3600 seconds left, shown as "1:00:00".
        int diff = cooldownStartTime + coolDownSeconds -currTime;

        if (cooldownStartTime + coolDownSeconds <= currTime)
        {
            TimerCompleted();
        }
        else
        {
            LockedTime.text = string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor(diff / 3600), Mathf.Floor((diff % 3600) / 60), Mathf.Floor((diff % 3600) % 60));
        }  
    }

    /// <summary>
    /// Re-enables the video button and resets the counter, then saves both fields so a restart
    /// keeps the unlocked state.
    /// </summary>
    void TimerCompleted()
    {
        cooldownStarted = false;
        VideoRewardDisabled.SetActive(false);
        VideoRewardButton.interactable = true;
        clicksPerHourCounter = 0;
        PlayerPrefs.SetInt("cooldownStarted", Convert.ToInt32(cooldownStarted));
        PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
    }

    /// <summary>
    /// Only the visual and interactive lock is applied here; TimerCompleted undoes it.
    /// </summary>
    public void LockButton()
    {
       
        VideoRewardDisabled.SetActive(true);
        VideoRewardButton.interactable = false;
    }

    /// <summary>
    /// Refreshes the lock state and countdown text as soon as the shop opens, rather than waiting
    /// for the next FixedUpdate.
    /// </summary>
    public void OpenShop()
    {
        shopOpen = true;
        CheckTime();
    }

    public void CloseShop()
    {
        shopOpen = false;
    }

    // UNIBILL
    void Awake()
    {
        Unibiller.Initialise();
        items = Unibiller.AllPurchasableItems;
    }

    void OnEnable()
    {
        Debug.Log("Unibill add Listener");
        Unibiller.onPurchaseCompleteEvent += onPurchased;
    }

    void OnDisable()
    {
        Debug.Log("Unibill remove Listener");
        Unibiller.onPurchaseCompleteEvent -= onPurchased;
    }

    /// <summary>
    /// Remembers the pack so onPurchased can match the store's event. A second BuyPack before
    /// completion replaces the pending pack.
    /// </summary>
    public void BuyPack(UnibillPack pack)
    {
        curPack = pack;
        Unibiller.initiatePurchase(Unibiller.GetPurchasableItemById(pack.ID), string.Empty);
    }

    public void WatchVideoForGold()
    {
        GoogleAnalyticsV3.instance.LogEvent("Video Ad","Clicked Free Gold");
        VideoAdHandler.instance.ShowAdvertisement(new Action(OnVideoCompleted));      
    }

    /// <summary>
    /// The reward is granted and saved before the cooldown bookkeeping. When no cooldown is running
    /// this call starts one; otherwise it counts toward the limit of three.
    /// </summary>
    public void OnVideoCompleted()
    {
        Account.instance.HardCurrency += 2;
        Account.instance.Save();
        MenuManager.instance.UpdateTopbar();
        GoogleAnalyticsV3.instance.LogEvent("Video Ad", "Completed Free Gold");
        if (!cooldownStarted)
        {
            SetTime();
        }
        else
        {
            clicksPerHourCounter += 1;
            PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
            if(clicksPerHourCounter >= 3)
            {
                LockButton();
            }
        }
    }

    void onPurchased(PurchaseEvent e)
    {
        // Ignores events when no pack is pending or the item id differs. Clearing curPack
        // afterwards keeps a repeated event from rewarding twice.
        if (curPack == null || e == null || e.PurchasedItem == null || e.PurchasedItem.Id != curPack.ID)
        {
            return;
        }
        curPack.CompletePurchase();
        curPack = null;
    }


    // Unlock Weapons Code
    void UnlockAllWeapons()
    {
        // Sets Unlocked on every weapon entry in Database; nothing in this method saves the
        // change.
        for (int i = 0; i < Database.instance.Weapons.Count; i++)
        {
            Database.instance.Weapons[i].Unlocked = true;
        }
    }

    // Unlock Costumes Code
    void UnlockAllCustomization()
    {
        // Unlocks every entry in the clothing, hat and glasses lists in turn.
        for (int i = 0; i < Database.instance.Clothing.Count; i++)
        {
            Database.instance.Clothing[i].Unlocked = true;
        }
        for (int i = 0; i < Database.instance.Hats.Count; i++)
        {
            Database.instance.Hats[i].Unlocked = true;
        }
        for (int i = 0; i < Database.instance.Glasses.Count; i++)
        {
            Database.instance.Glasses[i].Unlocked = true;
        }
    }

    // Unlock Unlimited Ammo Code
    void UnlockUnlimitedAmmo()
    {
        Account.instance.UnlimitedAmmo = true;
    }
}
