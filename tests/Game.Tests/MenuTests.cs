/*
 * Drives the menu screens by handing scripted lines to Play.Run, then checks the singletons, the
 * PlayerPrefs and the screen text that those lines leave behind. Each test begins with Play.Start,
 * which deletes the PlayerPrefs file, points the host at it, and can run a seeding callback before
 * the session starts. Play.Restart starts the session again on the same prefs, so the tests use it
 * to check what a save keeps. Screen checks match exact "Label: value\n" lines from Play.Screen,
 * so they depend on label names, number formatting and the current culture.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Seed callback for Play.Start. It runs after the prefs file is cleared and before
    /// Session.Start, so the session loads 5000 soft and 20 hard currency as saved progress. Later
    /// totals come from these: 5000 − 300 = 4700 and 20 − 10 = 10.
    /// </summary>
    static void Rich()
    {
        PlayerPrefs.SetInt("SoftCurrency", 5000);
        PlayerPrefs.SetInt("HardCurrency", 20);
    }

    /// <summary>What the lines print on standard output, such as the links the phone opens.</summary>
    static string Printed(params string[] lines)
    {
        // Console.Out is global to the process, so the old writer is kept and put back in the
        // finally block even if a line throws. Without that, later tests would print into this
        // StringWriter. This depends on the assembly-level setting that turns off parallel test
        // runs.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Play.Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Holds only what was printed during these lines, and is empty if nothing was printed.
        return printed.ToString();
    }

    [Fact]
    public void TheWeaponDealerBrowsesEquipsAndGoesBack()
    {
        Play.Start();
        WeaponItem first = Database.instance.Weapons[0].MenuModel;
        UpgradeSlider recoil = WeaponDealer.instance.weaponStats.Recoil;
        // Recoil inverted on a bar of 10: the first weapon's 2 shows as 8, a candidate's 1.8 as 8.2.
        recoil.flipValue = true;
        Play.Run("MenuBar.Weapons", "Recoil.ShowNewStats 1.8");
        // Floats are compared to 3 decimals because 10 − 1.8f is not exact in binary.
        Assert.Equal(10 - 1.8f, recoil.slideOver.value, 3);
        Assert.Equal(10 - 2f, recoil.slideLessShown.value, 3);
        // The first weapon's model is moved to its selected anchor, and the camera sits at the
        // WeaponDealer anchor, found by casting the enum value to an index into MenuPositions.
        Assert.Equal(first.SelectedPosition.position, first.WeaponModel.position);
        Assert.Equal(MenuStage.instance.MenuPositions[(int)MenuStage.MenuState.WeaponDealer].position, MenuStage.instance.stageCam.position);
        Assert.Contains("WeaponName: Sniper 1\nWeaponSubname: Mark 1\nScopeName: Red Dot 1\nMuzzleName: Flash Hider 1\n", Play.Screen);

        // Stepping back from the first weapon wraps around to Sniper 7.
        Play.Run("WeaponDealer.NextWeapon -1");
        Assert.Contains("WeaponName: Sniper 7\n", Play.Screen);
        // From Sniper 7, two steps forward wrap to Sniper 1 and then Sniper 2. The scope steps
        // forward from Red Dot to Long Scope, and the muzzle steps back from Flash Hider to
        // Silencer.
        Play.Run("WeaponDealer.NextWeapon 1", "WeaponDealer.NextWeapon 1", "WeaponDealer.NextScope 1", "WeaponDealer.NextMuzzle -1");
        Assert.Contains("WeaponName: Sniper 2\nWeaponSubname: Mark 2\nScopeName: Long Scope 2\nMuzzleName: Silencer 2\n", Play.Screen);
        // The fire-rate bar follows the weapon being browsed (index 1) before anything is
        // equipped.
        Assert.Equal(Database.instance.Weapons[1].FireRate, WeaponDealer.instance.weaponStats.FireRate.slideCurActual.value);

        // Equipping stores the player's weapon as the same Database object and swaps which guard
        // gun is active. It writes the equipped indices and a muzzle key per weapon; the 1 inside
        // "Weapons1equipedMuzzle" is the weapon index.
        Play.Run("WeaponDealer.EquipWeapon", "WeaponDealer.EquipScope", "WeaponDealer.EquipMuzzle");
        Assert.Same(Database.instance.Weapons[1], GameManager.instance.player.myWeapon);
        Assert.True(MenuStage.instance.menuGuardGuns[1].activeSelf);
        Assert.False(MenuStage.instance.menuGuardGuns[0].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("EquippedWeapon"));
        Assert.Equal(1, PlayerPrefs.GetInt("EquippedScope"));
        Assert.Equal(1, PlayerPrefs.GetInt("Weapons1equipedMuzzle"));

        // Home shows the main menu and hides the dealer screen.
        Play.Run("MenuBar.Home");
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.False(WeaponDealer.instance.WeaponDealerScreen.activeSelf);

        // A second category, holding the last two weapons.
        WeaponDealer.instance.weaponCategories.Add(new WeaponDealer.WeaponCategory { WeaponsInCategory = { Database.instance.Weapons[5], Database.instance.Weapons[6] } });
        // After category 1 is opened, its first entry is Weapons[5] (Sniper 6), and one step
        // forward gives Sniper 7.
        Play.Run("MenuBar.Weapons", "WeaponDealer.NextWeapon 1", "WeaponDealer.ShowWeaponUpgradeScreen 1", "WeaponDealer.NextWeapon 1");
        Assert.Contains("WeaponName: Sniper 7\n", Play.Screen);
        Play.Run("WeaponDealer.EquipWeapon", "MenuBar.Home", "MenuBar.Weapons");
        // Reopening the dealer shows the equipped weapon again. The saved index is 6, its place in
        // Database.Weapons, not its position 1 inside the category.
        Assert.Contains("WeaponName: Sniper 7\n", Play.Screen);
        Assert.Equal(6, PlayerPrefs.GetInt("EquippedWeapon"));
    }

    [Fact]
    public void CustomizeBuysWithEnoughCurrencyAndEquips()
    {
        Play.Start(Rich);
        // With German group separators, a soft price of 1000 shows as "1.000".
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // In this menu, index 2 selects the clothing item "Suit", priced at 1000 soft and 10 hard.
        Play.Run("MenuBar.Customize", "CustomizeMenu.SelectWeapon 2");
        Assert.Contains("ItemName: Suit\nSoftPrice: 1.000\nHardPrice: 10\n", Play.Screen);

        // Judging by the balances, false pays the hard price (20 − 10 = 10), and the purchase
        // unlocks, equips and dresses the guard in one step.
        Play.Run("CustomizeMenu.BuyItem false", "ConfirmPurchase.ProcessPayment");
        Assert.Equal(10, Account.instance.HardCurrency);
        Assert.True(Database.instance.Clothing[2].Unlocked);
        Assert.Equal(2, MenuManager.instance.PlayerCustomization.EquippedClothing);
        Assert.Same(MenuManager.instance.PlayerCustomization.Skins[2], MenuStage.instance.menuGuard.material.mainTexture);
        Assert.Equal(1, PlayerPrefs.GetInt("Clothing2Unlocked"));

        // Item 0 is already owned, so the equip button is shown, and equipping writes
        // EquippedClothing as 0.
        Play.Run("CustomizeMenu.SelectWeapon 0");
        Assert.True(CustomizeMenu.instance.EquipButton.activeSelf);
        Play.Run("CustomizeMenu.EquipItem");
        Assert.Equal(0, PlayerPrefs.GetInt("EquippedClothing"));
    }

    [Fact]
    public void PaymentsNeedTheBalanceAndAFailedOneTakesNothing()
    {
        // Only 500 soft is seeded, which is less than the Suit's soft price of 1000.
        Play.Start(() => PlayerPrefs.SetInt("SoftCurrency", 500));
        Play.Run("MenuBar.Customize", "CustomizeMenu.SelectWeapon 2", "CustomizeMenu.BuyItem true");
        Assert.True(ConfirmPurchase.instance.NotEnoughCurrencyScreen.activeSelf);
        Assert.Contains("NotEnoughText: Not enough currency!\n", Play.Screen);
        // Closing the refusal charges nothing and unlocks nothing.
        Play.Run("ConfirmPurchase.CloseNotEnoughCurrency");
        Assert.Equal(500, Account.instance.SoftCurrency);
        Assert.False(Database.instance.Clothing[2].Unlocked);

        // Item 1 costs exactly 500 soft, and the balance goes to 0, so a balance equal to the
        // price is enough.
        Play.Run("CustomizeMenu.SelectWeapon 1", "CustomizeMenu.BuyItem true");
        Assert.True(ConfirmPurchase.instance.EnoughCurrencyScreen.activeSelf);
        Play.Run("ConfirmPurchase.ProcessPayment");
        Assert.Equal(0, Account.instance.SoftCurrency);
        Assert.True(Database.instance.Clothing[1].Unlocked);
    }

    [Fact]
    public void TokensPayOnlyInAKnownToken()
    {
        Play.Start(() => PlayerPrefs.SetInt("RedneckTokens", 4));
        int completed = 0;
        // The first argument picks the token kind, and index 2 draws on RedneckTokens. The second
        // is the amount: after payment 4 − 3 = 1, and the Tokens[2] icon is shown.
        ConfirmPurchase.instance.HandleTokens(2, 3, () => completed++);
        Play.Run("ConfirmPurchase.ProcessPayment");
        Assert.Equal(1, Account.instance.RedneckTokens);
        Assert.True(ConfirmPurchase.instance.Tokens[2].activeSelf);

        // With 1 token left and 3 needed, the refusal screen opens right away, with no
        // ProcessPayment.
        ConfirmPurchase.instance.HandleTokens(2, 3, () => completed++);
        Assert.True(ConfirmPurchase.instance.NotEnoughCurrencyScreen.activeSelf);

        // Kind 7 matches no token, and paying it leaves the tokens at 1 and both currencies at 0.
        ConfirmPurchase.instance.HandleTokens(7, 1, () => completed++);
        Play.Run("ConfirmPurchase.ProcessPayment");
        Assert.Equal(1, Account.instance.RedneckTokens);
        Assert.Equal(0, Account.instance.HardCurrency + Account.instance.SoftCurrency);
        // The refused second call never ran its callback, so the count of 2 comes from the first
        // and third calls.
        Assert.Equal(2, completed);
    }

    [Fact]
    public void ConsumablesAreBoughtCountedAndSaved()
    {
        Play.Start(Rich);
        Play.Run("MenuBar.Consumables");
        // The Nuke costs 300 soft or 3 hard and is sold two at a time.
        Assert.Contains("IAPName: Nuke\nsoftText: 300\nhardText: 3\ninPossession: You already own 0 of these.\nbuyQuantity: BUY x2\n", Play.Screen);
        // true pays in soft currency: 5000 − 300 = 4700. One purchase adds both units, and the
        // count of 2 is saved under IAP0Uses.
        Play.Run("BuyIAP.buyButtonIAP true", "ConfirmPurchase.ProcessPayment");
        Assert.Contains("inPossession: You already own 2 of these.\n", Play.Screen);
        Assert.Equal(4700, Account.instance.SoftCurrency);
        Assert.Equal(2, PlayerPrefs.GetInt("IAP0Uses"));
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndACompletedPurchasePaysOnce()
    {
        Play.Start();
        Play.Run("MenuManager.ShowShop");
        Assert.Contains("Price: 0.99\nReward: 20\n", Play.Screen);
        Assert.Contains("CallToActionText: Best value!\n", Play.Screen);
        // A click and a wait credit nothing, because currency only arrives when a purchase
        // completes.
        Play.Run("Pack2.OnClick", "wait 5");
        Assert.Equal(0, Account.instance.HardCurrency);

        // The first completion is accepted and the duplicate returns false. Pack2 then credits 60
        // once, not 120, and the balance is saved as well.
        Assert.True(Unibill.Unibiller.CompletePurchaseForTest("gold.pack2"));
        Assert.False(Unibill.Unibiller.CompletePurchaseForTest("gold.pack2"));
        Play.Run("wait 1");
        Assert.Equal(60, Account.instance.HardCurrency);
        Assert.Equal(60, PlayerPrefs.GetInt("HardCurrency"));
    }

    [Fact]
    public void TheThirdVideoLocksTheButtonForThreeHoursAcrossRestarts()
    {
        Play.Start();
        Play.Run("MenuManager.ShowShop", "UnibillManager.WatchVideoForGold", "UnibillManager.WatchVideoForGold");
        Assert.True(UnibillManager.instance.VideoRewardButton.interactable);
        Play.Run("UnibillManager.WatchVideoForGold");
        // Three videos give 6 hard, 2 each. Only the third disables the button.
        Assert.Equal(6, Account.instance.HardCurrency);
        Assert.False(UnibillManager.instance.VideoRewardButton.interactable);
        // The countdown shows 3:00:00, or 2:59:xx if a second went by before the screen was
        // rendered.
        Assert.Matches(@"LockedTime: 2:59:\d\d\n|LockedTime: 3:00:00\n", Play.Screen);

        // The lock is read back from PlayerPrefs, so it survives a restart.
        Play.Restart();
        Play.Run("MenuManager.ShowShop");
        Assert.False(UnibillManager.instance.VideoRewardButton.interactable);
        Assert.True(UnibillManager.instance.VideoRewardDisabled.activeSelf);
    }

    [Fact]
    public void TheVideoLockEndsAfterThreeHours()
    {
        // The start is stored as a day of the year plus seconds since midnight. For example, 14:30
        // gives 52200.
        DateTime start = DateTime.Now.AddHours(-4);
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("cooldownStarted", 1);
            PlayerPrefs.SetInt("clicksPerHourCounter", 3);
            PlayerPrefs.SetInt("cooldownStartDay", start.DayOfYear);
            PlayerPrefs.SetInt("cooldownStartTime", (int)start.TimeOfDay.TotalSeconds);
        });
        // A cooldown started four hours ago has passed the three-hour lock. The start clears the
        // flag and enables the button again.
        Assert.True(UnibillManager.instance.VideoRewardButton.interactable);
        Assert.Equal(0, PlayerPrefs.GetInt("cooldownStarted"));
    }

    [Fact]
    public void VideosAndLevelsReward()
    {
        // A seeded FreeGoldCounter of 1 makes the free-gold popup appear at start.
        Play.Start(() => PlayerPrefs.SetInt("FreeGoldCounter", 1));
        Assert.Contains("FreeGoldText: Watch a video for 5 free gold!\n", Play.Screen);
        Play.Run("FreeGoldPopup.ShowVideo");
        Assert.Equal(5, Account.instance.HardCurrency);
        Assert.DoesNotContain("FreeGoldText", Play.Screen);
        // After the popup has paid, it stays hidden after a restart too.
        Play.Restart();
        Assert.DoesNotContain("FreeGoldText", Play.Screen);

        Play.Room(1);
        Play.Run("Player.FireWeapon", "wait 2", "EndScreen.ShowRewardVideo");
        // The end screen's video adds 100 to the level's 200 soft, and its panel hides after use.
        Assert.Equal(200 + 100, Account.instance.SoftCurrency);
        Assert.Contains("VideoAmount: +100\n", Play.Screen);
        Assert.False(UIManager.instance.EndScreen.VideoReward.activeSelf);

        // 350 experience, read when returning to the menu, lifts the player two levels. There is
        // one screen per level, each paying 2 hard on top of the earlier 5.
        Account.instance.Experience = 350;
        Play.Run("UIManager.QuitToMenu");
        Assert.Contains("LevelText: Level 2\nRewardText: +2\n", Play.Screen);
        Play.Run("LevelUpScreen.CloseLevelUp");
        Assert.Contains("LevelText: Level 3\n", Play.Screen);
        Play.Run("LevelUpScreen.CloseLevelUp");
        Assert.Equal(3, Account.instance.PlayerLevel);
        Assert.Equal(5 + 2 + 2, Account.instance.HardCurrency);
    }

    [Fact]
    public void TheTopLevelPaysTenGold()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("PlayerLevel", 19);
            PlayerPrefs.SetInt("Experience", 1900);
        });
        // Level 19 with 1900 experience reaches level 20, whose screen pays 10.
        Assert.Contains("LevelText: Level 20\nRewardText: +10\n", Play.Screen);
    }

    [Fact]
    public void SettingsMuteAndStepTheSensitivityWithinBounds()
    {
        Play.Start(() => PlayerPrefs.SetFloat("AimingSensitivity", 4.95f));
        // The toggle state is set first and the handler is called after it, as a UI click would
        // do. The saved mute value follows isOn.
        Play.Run("MenuBar.Settings", "MusicToggle.isOn true", "SettingsMenu.ToggleMusic");
        Assert.True(SoundManager.instance.MenuMusic.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("MuteMusic"));
        Play.Run("SoundToggle.isOn true", "SettingsMenu.ToggleSound");
        Assert.Equal(1, PlayerPrefs.GetInt("MuteSound"));
        Play.Run("SoundToggle.isOn false", "SettingsMenu.ToggleSound");
        Assert.Equal(0, PlayerPrefs.GetInt("MuteSound"));

        // Each step is 0.05: 4.95 goes to 5.05. The label shows one decimal, so it reads 5.1.
        Play.Run("SettingsMenu.AimingSensitivityUp", "SettingsMenu.AimingSensitivityUp");
        Assert.Equal(5.05f, Account.instance.AimingSensitivity, 3);
        Assert.Contains("Text_AimingSensitivity: 5.1\n", Play.Screen);
        Assert.Equal(5.05f, PlayerPrefs.GetFloat("AimingSensitivity"), 3);

        Account.instance.AimingSensitivity = 0.15f;
        // Two steps down from 0.15 reach 0.05, which shows as 0.1.
        Play.Run("SettingsMenu.AimingSensitivityDown", "SettingsMenu.AimingSensitivityDown");
        Assert.Equal(0.05f, Account.instance.AimingSensitivity, 3);
        Assert.Contains("Text_AimingSensitivity: 0.1\n", Play.Screen);
    }

    [Fact]
    public void BackClosesTheTopmostLayerAndThenAsksToQuit()
    {
        Play.Start();
        Play.Run("MenuBar.Play", "MenuManager.ShowShop", "MenuBar.Settings");
        // Back closes the topmost layer, the shop currency overlay, and leaves settings open.
        Play.Run("TopBar.BackButton");
        Assert.False(MenuManager.instance.ShopCurrency.activeSelf);
        Assert.True(MenuManager.instance.SettingsMenu.activeSelf);
        Play.Run("TopBar.BackButton", "TopBar.BackButton");
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        // On the main menu, Back opens the quit prompt.
        Play.Run("TopBar.BackButton");
        Assert.Contains("QuitText: Quit the game?\n", Play.Screen);

        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed right after the call so it does not fire in later tests.
        Application.quitting += onQuit;
        Play.Run("MenuManager.Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void EveryThirdRoomAsksForARatingUntilRated()
    {
        // A counter of 2 makes the next return from a room the third one, which asks for a rating.
        Play.Start(() => PlayerPrefs.SetInt("AskForRatingCounter", 2));
        Play.Room(1);
        Play.Run("Player.FireWeapon", "wait 2", "UIManager.QuitToMenu");
        Assert.Contains("RatingText: Enjoying the game? Rate us!\n", Play.Screen);
        Assert.Contains("open https://play.google.com/store/apps/details?id=", Printed("MenuManager.Rate"));
        // Rating prints the store link and saves NoRate as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("NoRate"));

        MenuManager.instance.AskToRate = true;
        // Even when AskToRate is forced on, a saved NoRate keeps the prompt hidden.
        Play.Run("UIManager.QuitToMenu");
        Assert.DoesNotContain("RatingText", Play.Screen);
        Assert.Contains("open https://www.facebook.com/", Printed("MenuManager.FollowOnFacebook"));
        Assert.Contains("open https://play.google.com/store/apps/developer", Printed("MenuBar.MoreGames"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Play.Start(Rich);
        Account.instance.YakuzaTokens = 3;
        Account.instance.AimingSensitivity = 2.5f;
        Database.instance.Weapons[3].Unlocked = true;
        Database.instance.Weapons[3].SpeedUpgrade = 2;
        Database.instance.Weapons[3].allmyScopes[1].Unlocked = true;
        WaveManager.instance.iapfunctions.IAPuses[4] = 6;
        GameManager.instance.player.myCustomization.EquippedMuzzle = 1;
        CustomizeItem hat = new GameObject("Hat").AddComponent<CustomizeItem>();
        CustomizeItem glasses = new GameObject("Glasses").AddComponent<CustomizeItem>();
        Database.instance.Hats.Add(hat);
        Database.instance.Glasses.Add(glasses);
        hat.Unlocked = glasses.Unlocked = true;
        // Save writes all of this to PlayerPrefs, and Restart reads it back.
        Account.instance.Save();

        Play.Restart();
        Assert.Equal(5000, Account.instance.SoftCurrency);
        Assert.Equal(3, Account.instance.YakuzaTokens);
        Assert.Equal(2.5f, Account.instance.AimingSensitivity);
        Assert.True(Database.instance.Weapons[3].Unlocked);
        Assert.Equal(2, Database.instance.Weapons[3].SpeedUpgrade);
        Assert.True(Database.instance.Weapons[3].allmyScopes[1].Unlocked);
        Assert.Equal(6, WaveManager.instance.iapfunctions.IAPuses[4]);
        Assert.Equal(1, GameManager.instance.player.myCustomization.EquippedMuzzle);
        // Unlocking weapon 3 also puts it in the weapon inventory that is loaded after a restart.
        Assert.Contains(3, Account.instance.WeaponInventory);

        // The host's scene has no hats or glasses: the same two items again, loaded as at a start.
        Database.instance.Hats.Add(hat = new GameObject("Hat").AddComponent<CustomizeItem>());
        Database.instance.Glasses.Add(glasses = new GameObject("Glasses").AddComponent<CustomizeItem>());
        // Load sets each item's Unlocked flag from the saved prefs in list order.
        Database.instance.Load();
        Assert.True(hat.Unlocked);
        Assert.True(glasses.Unlocked);
    }
}
