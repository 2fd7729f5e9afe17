/*
 * Drives the menu layer. A single static instance switches whole panels on and off, and fades
 * smaller panels in and out through FadeManager.DoFade, which takes the outgoing group first and
 * the incoming group second. It also keeps MenuStage's camera moving to match the screen being
 * shown. Init must run first, because ShowMenu, and other classes through MenuManager.instance,
 * rely on the static reference. ShowMenu closes everything, loads the menu environment and reopens
 * the main panel, then runs follow-up checks driven by the flags SwitchToLevelselect, AskToRate
 * and ShowEndScreen. ConvertToSortedString formats currency amounts for the top bar and shop
 * items.
 */
using System;
using DG.Tweening;
using NativeGCMLib;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set by Init. TopBar, UnibillManager, UnibillPack and others read it, so any call made before
    /// Init sees the default null.
    /// </summary>
    public static MenuManager instance;
    public PlayerCustomization PlayerCustomization;
    public GameObject            menuCamera;
    public GameObject             MainMenu;
    public GameObject             SettingsMenu;
    public GameObject            VIPScreen;
    public GameObject             ConsumablesMenu;   
    public GameObject             LevelSelectionMenu;
    public GameObject             CustomizeMenuScreen;
    public GameObject             ShopCurrency;
    public GameObject             TopBar;
    public GameObject             LoadingScreen;
    public GameObject             FinishScreenLevel;
    public GameObject             FinishScreenCampaign;
    public GameObject             WeaponDealerMenu;
    public GameObject             QuitConfirm;
    public GameObject             AskForRating;
    public GameObject             FacebookFollow;
    public GameObject             EndGameScreen;
    public GameObject Background;
    public Transform              MenuCamera;
    Vector3 defaultPosition;
    Vector3 defaultRotation;
    public TopBar topBar;
    public MenuBar menuBar;
    public LevelUpScreen levelUpScreen;
    /// <summary>
    /// Set to true when the level-select screen is opened, and to false when ShowMainMenu returns
    /// to the main panel.
    /// </summary>
    public bool lastScreenIsLevelSelect = true;

    /// <summary>
    /// When true, CheckAskForRating shows the rating prompt unless the "NoRate" preference is set.
    /// Rate and CloseAskForRating both clear it for this session.
    /// </summary>
    public bool AskToRate;
    /// <summary>
    /// Read by ShowMenu to jump from the main menu straight to level select once the menu has been
    /// rebuilt.
    /// </summary>
    public bool SwitchToLevelselect = false;
    /// <summary>
    /// Read by ShowMenu to fade in the end-game screen once. ShowMenu then resets it, so a later
    /// menu rebuild does not show the screen again.
    /// </summary>
    public bool ShowEndScreen = false;

    // Use this for initialization
    public void Init()
    {
        instance = this;
        ShowMenu();
    }

    /// <summary>
    /// Deactivates every menu panel and the game UI's end and pause screens directly, without
    /// fades, so that ShowMenu and HideMenu both start from a blank state. It reaches into
    /// UIManager.instance, so UIManager must already be set up.
    /// </summary>
    public void CloseAllMenus()
    {       
        MainMenu.SetActive(false);       
        SettingsMenu.SetActive(false);              
        LevelSelectionMenu.SetActive(false); 
        CustomizeMenuScreen.SetActive(false); 
        ShopCurrency.SetActive(false);
        WeaponDealerMenu.SetActive(false);
        QuitConfirm.SetActive(false);
        AskForRating.SetActive(false);
        FacebookFollow.SetActive(false);
        EndGameScreen.SetActive(false);
        ConsumablesMenu.SetActive(false);

        UIManager.instance.EndScreen.gameObject.SetActive(false);
        UIManager.instance.PauseScreen.SetActive(false);
        UIManager.instance.EndScreen.CloseEndScreen();
    }
    /// <summary>
    /// Switches from the menus to gameplay: after clearing the panels, it turns on the in-game
    /// interface, hides the top bar and menu bar, and disables the stage camera.
    /// </summary>
    public void HideMenu()
    {
        CloseAllMenus();

        UIManager.instance.InterfaceScreen.SetActive(true);
        TopBar.SetActive(false);
        menuBar.gameObject.SetActive(false);
        MenuStage.instance.HideMenu();
    }
    /// <summary>
    /// Rebuilds the main menu from scratch. MainMenu is activated before ShowLevelSelectionMenu can
    /// run, because that method fades out whichever screen is active and checks MainMenu first.
    /// </summary>
    public void ShowMenu()
    {
        CloseAllMenus();

        EnvironmentManager.instance.LoadMenu();
        MenuStage.instance.ShowMenu();
        
        UIManager.instance.InterfaceScreen.SetActive(false);

        MainMenu.SetActive(true);
        TopBar.SetActive(true);
        menuBar.gameObject.SetActive(true);
        
        if (SwitchToLevelselect)
        {
            ShowLevelSelectionMenu();
            
        }

        // If the analytics tracker does not exist yet, the call is deferred one second to
        // AnalyticInvoke, which only logs. Otherwise the main-menu screen hit is sent at once.
        if (Analytics.gua == null)
        {
            Invoke("AnalyticInvoke", 1f);
        }
        else
        {
            Analytics.gua.sendAppScreenHit("MainMenu");
        }
        SoundManager.instance.PlayMenu();

        // No experience check is made at the level cap. ExperienceList is indexed by PlayerLevel -
        // 1, so level 1 reads entry 0 and PlayerLevel must be at least 1.
        if (Account.instance.PlayerLevel < Account.instance.MaxLevel)
        {
            int requiredExperience = Database.instance.ExperienceList[Account.instance.PlayerLevel - 1];
            Account.instance.CheckExperience(requiredExperience);
        }


        // A "NewGame" preference of 0 (also the default when the key is missing) only produces a
        // log line here.
        if (PlayerPrefs.GetInt("NewGame", 0) == 0)
        {
            Debug.Log("Start first level!");
        }
        CheckAskForRating();

        // The end-game screen fades in after the rating check has run, so both prompts can start
        // fading in during the same call.
        if (ShowEndScreen)
        {
            ShowGameEnd();
            ShowEndScreen = false;
        }
    }

    void AnalyticInvoke()
    {
        Debug.Log("place analytics here");
    }

    /// <summary>
    /// The show and close pairs below pass the panel's CanvasGroup as DoFade's second argument to
    /// fade it in, and as its first argument to fade it out; the third argument is always null.
    /// </summary>
    public void ShowQuitConfirm()
    {
       FadeManager.instance.DoFade(null, QuitConfirm.GetComponent<CanvasGroup>(), null);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void CloseQuitConfirm()
    {
       FadeManager.instance.DoFade(QuitConfirm.GetComponent<CanvasGroup>() , null, null);
    }

    public void ShowGameEnd()
    {
        FadeManager.instance.DoFade(null, EndGameScreen.GetComponent<CanvasGroup>(), null);
    }

    public void CloseGameEnd()
    {
        FadeManager.instance.DoFade(EndGameScreen.GetComponent<CanvasGroup>(), null, null);
    }

    public void ShowFollowOnFacebook()
    {
       FadeManager.instance.DoFade(null, FacebookFollow.GetComponent<CanvasGroup>(), null);      
    }

    /// <summary>
    /// Opens the social page externally and then fades the follow prompt out.
    /// </summary>
    public void FollowOnFacebook()
    {
        Application.OpenURL("https://www.facebook.com/VascoGames");
        CloseFollowOnFacebook();
    }

    public void CloseFollowOnFacebook()
    {
        FadeManager.instance.DoFade(FacebookFollow.GetComponent<CanvasGroup>(), null, null);
    }

    public void CheckAskForRating()
    {
        if (PlayerPrefs.GetInt("NoRate", 0) == 0 && AskToRate)
        {
            ShowAskForRating();
        }
    }

    public void ShowAskForRating()
    {
        FadeManager.instance.DoFade(null, AskForRating.GetComponent<CanvasGroup>(), null);
    }

    /// <summary>
    /// Opens the store page built from vg_interstitial.GBundleId. It then saves "NoRate" as 1, so
    /// CheckAskForRating never prompts again, even after a restart, and clears AskToRate for the
    /// current session.
    /// </summary>
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+vg_interstitial.GBundleId);

        PlayerPrefs.SetInt("NoRate", 1);
        AskToRate = false;
        FadeManager.instance.DoFade(AskForRating.GetComponent<CanvasGroup>(), null, null);
    }

    /// <summary>
    /// Dismissing without rating clears only AskToRate, so the prompt can return in a later session
    /// in which AskToRate is set again.
    /// </summary>
    public void CloseAskForRating()
    {
        AskToRate = false;
        FadeManager.instance.DoFade(AskForRating.GetComponent<CanvasGroup>(), null, null);
    }

    public void ShowLevelUp(int level, int reward)
    {
        levelUpScreen.ShowLevelUp(level, reward);
    }


   
    public void CustomizeCharacter()
    {
        PlayerCustomization.CustomizeCharacter(PlayerCustomization.EquippedClothing, PlayerCustomization.EquippedWeapon);
    }

    /// <summary>
    /// Shows the social follow prompt; VIPScreen itself is not touched here.
    /// </summary>
    public void ShowVIPScreen()
    {
        ShowFollowOnFacebook();
    }

    public void ShowConsumablesMenu()
    {
        FadeManager.instance.DoFade(null, ConsumablesMenu.GetComponent<CanvasGroup>(), null);
    }

    public void CloseConsumablesMenu()
    {
        FadeManager.instance.DoFade(ConsumablesMenu.GetComponent<CanvasGroup>(), null, null);
    }

    /// <summary>
    /// Returns early if the shop panel is already active, so UnibillManager.OpenShop is not
    /// repeated. OpenShop starts the per-frame cooldown checks for the video reward.
    /// </summary>
    public void ShowShop()
    {
        if (ShopCurrency.activeSelf)
            return;
        FadeManager.instance.DoFade(null, ShopCurrency.GetComponent<CanvasGroup>(), null);
        UnibillManager.instance.OpenShop();
    }

    /// <summary>
    /// Fades the shop out and tells UnibillManager to stop its per-frame cooldown checks.
    /// </summary>
    public void CloseShop()
    {
        FadeManager.instance.DoFade(ShopCurrency.GetComponent<CanvasGroup>(), null, null);
        UnibillManager.instance.CloseShop();
    }

    public void ShowSettingsMenu()
    {
        FadeManager.instance.DoFade(null, SettingsMenu.GetComponent<CanvasGroup>(), null);
    }

    /// <summary>
    /// Fades out whichever screen is active among the main menu, the item customization screen and
    /// the weapon dealer screen, checked in that order. If none of them is active, nothing fades
    /// in, but the flag and the stage camera still switch to level select.
    /// </summary>
    public void ShowLevelSelectionMenu()
    {
        if (MainMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MainMenu.GetComponent<CanvasGroup>(), LevelSelectionMenu.GetComponent<CanvasGroup>(), null);
        }
        else if (CustomizeMenu.instance.CustomizeItemScreen.activeSelf)
        {
            FadeManager.instance.DoFade(CustomizeMenu.instance.CustomizeItemScreen.GetComponent<CanvasGroup>(), LevelSelectionMenu.GetComponent<CanvasGroup>(), null);
        }
        else if (WeaponDealer.instance.WeaponDealerScreen.activeSelf)
        {
            FadeManager.instance.DoFade(WeaponDealer.instance.WeaponDealerScreen.GetComponent<CanvasGroup>(), LevelSelectionMenu.GetComponent<CanvasGroup>(), null);

        }
        lastScreenIsLevelSelect = true;
        MenuStage.instance.SwitchState(MenuStage.MenuState.LevelSelect);
    }

    public void ShowCustomizeMenu()
    {
        CustomizeMenu.instance.ShowCustomizeMenu();
    }

    /// <summary>
    /// If neither the customize-item screen nor the weapon dealer screen is active, no panel fades.
    /// The stage camera still returns to the Main position and the rating check still runs.
    /// </summary>
    public void ShowMainMenu()
    {
        if (CustomizeMenu.instance.CustomizeItemScreen.activeSelf)
        {
            FadeManager.instance.DoFade(CustomizeMenu.instance.CustomizeItemScreen.GetComponent<CanvasGroup>(), MainMenu.GetComponent<CanvasGroup>(), null);
        }
        else if (WeaponDealer.instance.WeaponDealerScreen.activeSelf)
        {
            FadeManager.instance.DoFade(WeaponDealer.instance.WeaponDealerScreen.GetComponent<CanvasGroup>(), MainMenu.GetComponent<CanvasGroup>(), null);
        }
        MenuStage.instance.ShowMenu();
        lastScreenIsLevelSelect = false;
        CheckAskForRating();
    }



    /// <summary>
    /// Looks up the TopBar component on the TopBar GameObject the first time it is needed, if the
    /// field was not assigned.
    /// </summary>
    public void UpdateTopbar()
    {
        if (topBar == null)
        {
            topBar = TopBar.GetComponent<TopBar>();
        }
        topBar.UpdateTopBar();
    }

    /// <summary>
    /// Formats S as currency and then strips ".00", the "$" sign and turns "," into ".". The
    /// en-US culture gives the dollar sign and comma grouping on any phone. Example: 12345 becomes
    /// "$12,345.00", then "12.345".
    /// </summary>
    public string ConvertToSortedString(int S)
    {
        string value = S.ToString("C", System.Globalization.CultureInfo.GetCultureInfo("en-US"));
        value = value.Replace(".00", string.Empty);
        value = value.Replace(",", ".");
        value = value.Replace("$", string.Empty);
        return value;
    }
}
