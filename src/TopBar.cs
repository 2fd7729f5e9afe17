/*
 * Top bar HUD. Every frame it rewrites currency, level and experience from Account and Database.
 * On the Escape key, which is Unity's Android back button, it runs BackButton. BackButton closes
 * the frontmost screen by checking screens in a fixed priority order, ending with the quit prompt
 * on the main menu. It does nothing while FadeManager reports a transition.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TopBar : MonoBehaviour
{
    public Text SoftCurrencyText;
    public Text HardCurrencyText;
    public Text Token1;
    public Text Token2;
    public Text Token3;
    public Text Token4;
    public Text Level;
    public Slider LevelSlider;

    void Start()
    {
        UpdateTopBar();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButton();
        }
        UpdateTopBar();
    }



    /// <summary>
    /// The slider's maximum is the experience needed for the current level,
    /// ExperienceList[PlayerLevel - 1], so PlayerLevel must be at least 1. Currency goes through
    /// ConvertToSortedString, so 12345 shows as "12.345".
    /// </summary>
    public void UpdateTopBar()
    {
        SoftCurrencyText.text = MenuManager.instance.ConvertToSortedString(Account.instance.SoftCurrency);
        HardCurrencyText.text = MenuManager.instance.ConvertToSortedString(Account.instance.HardCurrency);
        Level.text = "Level: " + Account.instance.PlayerLevel;  
        LevelSlider.minValue = 0;
        LevelSlider.maxValue = Database.instance.ExperienceList[Account.instance.PlayerLevel - 1];
        LevelSlider.value = Account.instance.Experience;
    }

    /// <summary>
    /// Opens the store page and sets "NoRate" like MenuManager.Rate, but does not clear AskToRate
    /// or fade out the rating prompt.
    /// </summary>
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id="+vg_interstitial.GBundleId);

        PlayerPrefs.SetInt("NoRate", 1);
    }

    /// <summary>
    /// The order matters: overlays (shop, settings, consumables) close first, then sub-screens that
    /// have their own GoBack, then level select or customize returning to the main panel, then the
    /// game's pause screen, and only from the main menu does the quit prompt open.
    /// </summary>
    public void BackButton()
    {
        UpdateTopBar();
        // Ignoring the key during a fade keeps a second DoFade from starting while one is still
        // running.
        if (FadeManager.instance.inTransition)
            return;
        if (MenuManager.instance.ShopCurrency.activeSelf)
        {
            MenuManager.instance.CloseShop();
        }
        else if (MenuManager.instance.SettingsMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.SettingsMenu.GetComponent<CanvasGroup>(), null, null);
        }     
        else if(MenuManager.instance.ConsumablesMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.ConsumablesMenu.GetComponent<CanvasGroup>(), null, null);
        }
        else if (WeaponDealer.instance.WeaponDealerScreen.activeSelf)
        {
            WeaponDealer.instance.GoBack();
        }
        else if (CustomizeMenu.instance.CustomizeItemScreen.activeSelf)
        {
            CustomizeMenu.instance.GoBack();
        }
        else if (MenuManager.instance.LevelSelectionMenu.activeSelf || MenuManager.instance.CustomizeMenuScreen.activeSelf)
        {
            if (MenuManager.instance.LevelSelectionMenu.activeSelf)
            {
                FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(), MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(), null);
            }
            else if (MenuManager.instance.CustomizeMenuScreen.activeSelf)
            {
                FadeManager.instance.DoFade(MenuManager.instance.CustomizeMenuScreen.GetComponent<CanvasGroup>(), MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(), null);
            }

            // Returning to the main panel also resets the menu bar and sends the stage camera back
            // to its Main viewpoint.
            MenuManager.instance.menuBar.SetMenu();
            MenuStage.instance.ShowMenu();
        }
        else if (UIManager.instance.PauseScreen.activeSelf)
        {
            UIManager.instance.ClosePauseScreen();
        }
        else if (MenuManager.instance.MainMenu.activeSelf)
        {
            MenuManager.instance.ShowQuitConfirm();
        }
    }

    /// <summary>
    /// Activates the shop directly, skipping the fade and the UnibillManager.OpenShop call that
    /// MenuManager.ShowShop performs.
    /// </summary>
    public void ShowShopMenu()
    {
        MenuManager.instance.ShopCurrency.SetActive(true);
    }

    public void MoreGames()
    {
        try
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=MobileGames");
        }
        catch
        {
            // Reached only if the first OpenURL call throws.
            Application.OpenURL("market://search?q=pub:VascoGames");
        }
    }

   
}
