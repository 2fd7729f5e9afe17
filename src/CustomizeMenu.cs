/*
 * Drives the clothing customization screen. It shows the screen from whichever menu is active,
 * fills a fixed set of item slots from a category, and lets the player preview, equip or buy
 * items. ShowCustomizeItemCategory fills the slots and then selects the equipped item through
 * SelectWeapon. SelectWeapon sets curItem, picks which of the equip, soft and hard buttons to
 * show, and previews the item on the MenuStage character. BuyItem passes the price to
 * ConfirmPurchase with UnlockItem as the callback, and UnlockItem marks the item unlocked, equips
 * it, saves and logs analytics.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CustomizeMenu : MonoBehaviour
{
    public static CustomizeMenu instance = null;

    /// <summary>
    /// Set by ShowCustomizeItemCategory and indexed by SelectWeapon, so a category must be shown
    /// before any selection or purchase.
    /// </summary>
    private ItemCategory curCategory;
    private CustomizeItem curItem;
    /// <summary>
    /// Remembered by BuyItem for the analytics message that UnlockItem logs.
    /// </summary>
    private bool buyingItemWithSoft = true;

    /// <summary>
    /// An Inspector-edited group of items; its list order defines the positions that SelectWeapon
    /// indexes.
    /// </summary>
    [System.Serializable]
    public class ItemCategory
    {
        public string Name;
        public CustomizeType customizeType;
        public List<CustomizeItem> CustomizablesInCategory;
    }
    [System.Serializable]
    public enum CustomizeType
    {
        Clothing,
        Hats
    }

    public GameObject CustomizeItemScreen;
    public GameObject MainSelectionCamera;

    public List<ItemCategory> itemCategories = new List<ItemCategory>();
    /// <summary>
    /// A fixed pool of slot widgets. Slots beyond the category's item count are hidden, and items
    /// beyond the pool's size get no slot.
    /// </summary>
    public List<WeaponSlot> ItemSlots = new List<WeaponSlot>();

    public RectTransform ScrollBar;
    public RectTransform Slot;

    public Text WeaponName;
    public Text SoftPrice;
    public Text HardPrice;

    public GameObject SoftButton;
    public GameObject HardButton;
    public GameObject EquipButton;

    public void Init()
    {
        instance = this;
    }

    void Start()
    {
        // Previews the equipped clothing on the menu character when the scene starts.
        MenuStage.instance.UpdateCharacter(MenuManager.instance.PlayerCustomization.EquippedClothing);
    }

    public void ShowCustomizeMenu()
    {
        // The three menus are checked in this order and only the first active one is faded out. If
        // none is active, the screen simply fades in.
        if (MenuManager.instance.MainMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(), CustomizeItemScreen.GetComponent<CanvasGroup>(), null);
        }
        else if (MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(), CustomizeItemScreen.GetComponent<CanvasGroup>(), null);
        }
        else if (MenuManager.instance.WeaponDealerMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.WeaponDealerMenu.GetComponent<CanvasGroup>(), CustomizeItemScreen.GetComponent<CanvasGroup>(), null);
        }
        else
        {
            FadeManager.instance.DoFade(null, CustomizeItemScreen.GetComponent<CanvasGroup>(), null);
        }

        MenuStage.instance.SwitchState(MenuStage.MenuState.Customize);
        // The screen always opens on the first category.
        ShowCustomizeItemCategory(0);
    }

    public void CloseCustomizeMenu()
    {

        if (MenuManager.instance.lastScreenIsLevelSelect)
            MenuManager.instance.ShowLevelSelectionMenu();
        else
            MenuManager.instance.ShowMainMenu();

        MenuManager.instance.menuBar.ShowMenuBar();
        MenuStage.instance.UpdateCharacter(MenuManager.instance.PlayerCustomization.EquippedClothing);
    }

    public void GoBack()
    {
        CloseCustomizeMenu();
    }

    public void ShowCustomizeItemCategory(int index)
    {

        curCategory = itemCategories[index];

        //display all items in category
        for (int i = 0; i < ItemSlots.Count; i++)
        {
            if (i < curCategory.CustomizablesInCategory.Count)
            {
                CustomizeItem customizableInCategory = curCategory.CustomizablesInCategory[i];
                ItemSlots[i].gameObject.SetActive(true);
                ItemSlots[i].SetSlot(customizableInCategory);
            }
            else
            {
                ItemSlots[i].gameObject.SetActive(false);
            }
        }

        //update item display
        SelectWeapon(MenuManager.instance.PlayerCustomization.EquippedClothing);
        // The scroll content widens with the item count while its height is kept: slots 200 wide
        // and 6 items give a width of 1200.
        ScrollBar.sizeDelta = new Vector2(Slot.sizeDelta.x * curCategory.CustomizablesInCategory.Count, ScrollBar.sizeDelta.y);
    }

    public void SelectWeapon(int index)
    {
        // index is a position in the current category's list. The equipped value and curItem.Index
        // are also passed in here, so each item's Index is expected to equal its position; for
        // example, an equipped value of 3 selects CustomizablesInCategory[3].
        curItem = curCategory.CustomizablesInCategory[index];
        WeaponName.text = curItem.Name;


        int equippedVal = MenuManager.instance.PlayerCustomization.EquippedClothing;

        // For the equipped item, all three buttons are hidden because there is nothing left to do.
        if (equippedVal == curItem.Index)
        {

            EquipButton.gameObject.SetActive(false);
            SoftButton.gameObject.SetActive(false);
            HardButton.gameObject.SetActive(false);
        }
        else if (curItem.Unlocked)
        {
            EquipButton.gameObject.SetActive(true);
            SoftButton.gameObject.SetActive(false);
            HardButton.gameObject.SetActive(false);
        }
        else
        {
            EquipButton.gameObject.SetActive(false);
            HardButton.gameObject.SetActive(true);
            HardPrice.text = MenuManager.instance.ConvertToSortedString(curItem.HardPrice);

            // Items without a positive soft price can only be bought with hard currency.
            if (curItem.SoftPrice > 0)
            {
                SoftButton.gameObject.SetActive(true);
                SoftPrice.text = MenuManager.instance.ConvertToSortedString(curItem.SoftPrice);
            }
            else
            {
                SoftButton.gameObject.SetActive(false);
            }

        }

        // Locked items are previewed too; CloseCustomizeMenu restores the equipped look.
        MenuStage.instance.UpdateCharacter(curItem.Index);
    }

    public void EquipItem()
    {
        MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;
        MenuManager.instance.CustomizeCharacter();
        MenuStage.instance.UpdateCharacter(curItem.Index);

        Account.instance.Save();
        // Re-selecting the item switches the buttons to the equipped state, which hides all of
        // them.
        SelectWeapon(curItem.Index);
    }

    public void BuyItem(bool withSoft)
    {
        int Amount = withSoft==true ? curItem.SoftPrice : curItem.HardPrice;
        buyingItemWithSoft = withSoft;
        ConfirmPurchase.instance.HandlePayment(Amount, withSoft, UnlockItem);
    }

    public void UnlockItem()
    {
        curItem.Unlocked = true;
        // A purchase equips the item at once, so the following SelectWeapon hides every button.
        MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;

        MenuManager.instance.CustomizeCharacter();
        SelectWeapon(curItem.Index);
        Account.instance.Save();
        MenuManager.instance.AskToRate = true;

        if (buyingItemWithSoft)
        {
            GoogleAnalyticsV3.instance.LogEvent("Bought Weapon with Soft Currency", curItem.Name);
        }
        else
        {
            GoogleAnalyticsV3.instance.LogEvent("Bought Weapon with Hard Currency", curItem.Name);
        }
    }

}
