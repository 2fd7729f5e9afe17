/*
 * Handles the menu bar buttons: home, weapons, customize, play, consumables, settings and a store
 * link. Most handlers do nothing while FadeManager is in a transition, so fades never overlap. The
 * play button's label switches between "Campaign" on the main menu and "Play" on level select, and
 * a second press on level select starts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBar : MonoBehaviour {

    public Text PlayButtonText;
    public GameObject thisObject;

    public GameObject NewWeaponDealerContent;

    public void ShowMenuBar()
    {
        FadeManager.instance.DoFade(null, thisObject.GetComponent<CanvasGroup>());
        CheckNewContent();
    }

    public void SetLevelSelect()
    {
        PlayButtonText.text = "Play";
    }

    public void SetMenu()
    {
        PlayButtonText.text = "Campaign";
        MenuManager.instance.lastScreenIsLevelSelect = false;
    }

    public void Home()
    {
        // Home checks the level select screen first, fading it to the main menu. Otherwise it lets
        // an open weapon dealer or customize screen handle going back, and does nothing if neither
        // is open.
        if (FadeManager.instance.inTransition)
            return;

        if (MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(), MenuManager.instance.MainMenu.GetComponent<CanvasGroup>());
            MenuManager.instance.menuBar.SetMenu();
            MenuStage.instance.ShowMenu();
        }
        else
        {
            if (WeaponDealer.instance.WeaponDealerScreen.activeSelf)
            {
                WeaponDealer.instance.GoBack();
                return;
            }


            if (CustomizeMenu.instance.CustomizeItemScreen.activeSelf)
            {
                CustomizeMenu.instance.GoBack();
                return;
            }
        }
    }

    public void CheckNewContent()
    {   
    }

    public void Weapons()
    {
        if (FadeManager.instance.inTransition)
            return;

        WeaponDealer.instance.ShowWeaponDealer();
        // The dealer screen is requested first, then the bar itself fades out with no replacement
        // group.
        FadeManager.instance.DoFade(thisObject.GetComponent<CanvasGroup>(), null);
    }

    public void Customize()
    {
        if (FadeManager.instance.inTransition)      
            return;

        MenuManager.instance.ShowCustomizeMenu();
        FadeManager.instance.DoFade(thisObject.GetComponent<CanvasGroup>(), null);
    }

    public void Play()
    {
        if (FadeManager.instance.inTransition)
            return;

        // The same button opens level select on the first press and starts the selected level on
        // the next.
        if (MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            LevelSelectionMenu.instance.PlayGame();
        }
        else
        {
            MenuManager.instance.ShowLevelSelectionMenu();
            SetLevelSelect();
        }
    }

    public void Consumables()
    {
        if (FadeManager.instance.inTransition)
            return;

        if (MenuManager.instance.ConsumablesMenu.activeSelf)
        {
            MenuManager.instance.CloseConsumablesMenu();
        }
        else
        {
            MenuManager.instance.ShowConsumablesMenu();
        }
    }

    public void MoreGames()
    {
        if (FadeManager.instance.inTransition)
            return;

        // If opening the web store page throws, a market URI is tried instead.
        try
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
        }
        catch
        {
            Application.OpenURL("market://search?q=pub:ExampleStudio");
        }
    }

    public void Settings()
    {
        if (FadeManager.instance.inTransition)
            return;

        MenuManager.instance.ShowSettingsMenu();
    }

}
