/*
 * Builds the game's scene in code and sets every reference an editor scene would hold. Build first
 * adds the manager objects, then makes the inactive Prefabs root kept in the static prefabs field.
 * It then calls the section builders in an order where each one reads objects made by an earlier
 * one: weapons from BuildDatabase, screens from BuildMenu, rooms from BuildRooms. Each builder
 * sets its links by hand and then calls Fill, which uses reflection to give every remaining null
 * engine-typed serialized field a blank child or asset. Field and direct GetField calls look
 * members up by name, so renaming those fields in the game's types breaks only at run time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds in code what the game's scene and prefabs would hold: the managers that Account.Awake
/// inits, the menu screens, the player, the rooms and the prefabs the spawners index. Art is blank.
/// Objects are named after the fields that point at them; Fill gives every still-unassigned engine
/// field of a component a new child named after the field.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The database weapons, the player's day and night guns, the menu guard guns and the dealer
    /// table items are all built with this count, so those lists stay equal in length.
    /// </summary>
    const int WeaponCount = 7;
    /// <summary>
    /// RoomNames and DailyNames hold three names each, so a larger count would index past them.
    /// </summary>
    const int RoomCount = 3;
    /// <summary>The layer of the members' bodies: lock-on drops a target when the ray hits Default.</summary>
    const int CharacterLayer = 9;

    /// <summary>
    /// Root for template objects. Children of an inactive parent are not active in the hierarchy,
    /// so templates parented here stay dormant while Prefabs stays off.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// AddComponent on an active object runs that component's Awake at once, before the field
    /// assignments that follow it, so values set here reach only code that reads them later. Order
    /// matters: BuildDatabase fills waves.iapfunctions and the weapon list before BuildMenu and
    /// BuildDealer use them. BuildMenu makes the screens that BuildDealer, BuildCustomize,
    /// BuildRooms, BuildOffers and the Unibill lines reach through menu. BuildTutorial needs the
    /// HUD from BuildUI and the first campaign room from BuildRooms.
    /// </summary>
    public static void Build()
    {
        Add<Account>("Account");

        Database database = Add<Database>("Database");
        UIManager ui = Add<UIManager>("UIManager");
        GameManager game = Add<GameManager>("GameManager");
        SpawnManager spawn = Add<SpawnManager>("SpawnManager");
        SoundManager sound = Fill(Add<SoundManager>("SoundManager"));
        LevelManager levels = Add<LevelManager>("LevelManager");
        Add<ObjectiveManager>("ObjectiveManager");
        WaveManager waves = Add<WaveManager>("WaveManager");
        EnvironmentManager environment = Add<EnvironmentManager>("EnvironmentManager");
        // Menu lighting is a lighter blue sky at full ambient intensity; the in-game settings
        // below are darker, with ambient 0.6.
        environment.menuSettings.skyColor = new Color(0.5f, 0.6f, 0.8f);
        environment.menuSettings.ambientIntensity = 1;
        environment.gameSettings.skyColor = new Color(0.2f, 0.2f, 0.3f);
        environment.gameSettings.ambientIntensity = 0.6f;
        MenuStage stage = Add<MenuStage>("MenuStage");
        MenuManager menu = Add<MenuManager>("MenuManager");
        WeaponDealer dealer = Add<WeaponDealer>("WeaponDealer");
        ConfirmPurchase confirm = Add<ConfirmPurchase>("ConfirmPurchase");
        CustomizeMenu customize = Add<CustomizeMenu>("CustomizeMenu");
        UnibillManager unibill = Add<UnibillManager>("UnibillManager");
        Add<FadeManager>("FadeManager");
        Add<VideoAdHandler>("VideoAdHandler");
        Add<ShowAdOnLoad>("ShowAdOnLoad");
        FreeGoldPopup freeGold = Fill(Add<FreeGoldPopup>("FreeGoldPopup"));
        // Fill made Canvas an active child with a CanvasGroup. The label goes inside it, and then
        // the popup is switched off so it starts hidden.
        Label("FreeGoldText", freeGold.Canvas.transform, "Watch a video for 5 free gold!");
        freeGold.Canvas.SetActive(false);

        // This must exist before BuildPlayer, BuildUI, BuildSpawner and BuildOffers, which parent
        // their templates under it.
        prefabs = Obj("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        BuildDatabase(database, waves);
        Player player = BuildPlayer(game);
        BuildStage(stage, player.myCustomization);
        BuildUI(ui, waves);
        BuildMenu(menu, player.myCustomization, sound, waves.iapfunctions);
        BuildDealer(dealer, database, menu);
        BuildConfirm(confirm);
        BuildCustomize(customize, database, menu);
        // ShopCurrency exists only after BuildMenu, so these links come after it. The
        // disabled-state object starts inactive and holds the LockedTime label.
        unibill.VideoRewardButton = Add<Button>("VideoRewardButton", menu.ShopCurrency.transform);
        unibill.VideoRewardDisabled = Obj("VideoRewardDisabled", menu.ShopCurrency.transform, false);
        unibill.LockedTime = Label("LockedTime", unibill.VideoRewardDisabled.transform);
        BuildSpawner(spawn);
        BuildRooms(levels, menu);
        BuildLoadingScreen();
        BuildTutorial(ui, levels.Campaign[0]);
        BuildOffers(menu);
    }

    // ---------------------------------------------------------------- helpers

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // SetParent with worldPositionStays false keeps the local position, rotation and scale at
        // identity, so the new object sits exactly on its parent.
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        // The object is switched off only after it is parented, so any component added to it
        // afterwards waits for activation before its Awake runs.
        if (!active)
            go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        // With active false, the component is added to an object that is already inactive, so its
        // Awake is deferred until something enables the object. EndScreen, LevelUpScreen and the
        // tutorial are made this way.
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>A menu screen: inactive, with the CanvasGroup the fades need.</summary>
    static GameObject Screen(string name, Transform parent, bool active = false)
    {
        // Screens default to inactive, unlike Obj. Blank passes true, so the GameObject fields
        // Fill creates start visible.
        GameObject go = Obj(name, parent, active);
        go.AddComponent<CanvasGroup>();
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        // Only the text is set, and it defaults to empty.
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static T Field<T>(object owner, string field) where T : UnityEngine.Object
    {
        // GetField(name) finds only public fields, so a private or renamed field gives null and a
        // NullReferenceException here, and a field of another type throws on the cast. The value
        // is read as it stands, which is why callers use this after Fill has created the object.
        return (T)owner.GetType().GetField(field).GetValue(owner);
    }

    /// <summary>
    /// Gives each serialized engine field of c that is still null a new child named after the field
    /// (or a blank asset), and returns c.
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        // The loop walks from the concrete type up through its base classes and stops before
        // MonoBehaviour, so engine base fields are skipped. DeclaredOnly makes each class give
        // only its own fields, so no field is visited twice.
        for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields holding UnityEngine.Object types are filled. Arrays and lists of
                // them, such as EndScreen.tokenImages, are not assignable to UnityEngine.Object
                // and are left to the builders.
                if (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || field.IsDefined(typeof(NonSerializedAttribute)))
                    continue;
                // This follows the engine's serialization rule: public fields, or private ones
                // marked SerializeField.
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    continue;
                // Casting to UnityEngine.Object makes the comparison use the engine's null check,
                // so a destroyed object also counts as empty. Any live value is kept, including
                // one a builder set before calling Fill.
                if ((field.GetValue(c) as UnityEngine.Object) != null)
                    continue;
                // Blank may return null, and then the field stays null.
                object value = Blank(field.FieldType, field.Name, c.transform);
                if (value != null)
                    field.SetValue(c, value);
            }
        }
        return c;
    }

    static object Blank(Type type, string name, Transform parent)
    {
        // GameObject fields become active Screens named after the field, each with a CanvasGroup
        // like the menu screens.
        if (type == typeof(GameObject))
            return Screen(name, parent, true);
        if (type == typeof(Transform))
            return Obj(name, parent).transform;
        // Each Material field gets its own new material on the Standard shader; Shader fields are
        // left null.
        if (type == typeof(Material))
            return new Material(Shader.Find("Standard"));
        if (type == typeof(Shader))
            return null;
        // Namespaces such as UnityEngine.UI also pass this test. Types outside those namespaces,
        // and abstract types, get null, so links to the game's own components must be set by hand.
        bool engine = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
        if (!engine || type.IsAbstract)
            return null;
        // Engine components become a new child carrying that component. For example, the three
        // UpgradeSlider sliders that BuildDealer reads are created this way.
        if (typeof(Component).IsAssignableFrom(type))
            return Obj(name, parent).AddComponent(type);
        // Other engine types are built as bare assets through their parameterless constructor,
        // non-public ones included, and named after the field. They have no parent.
        UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
        asset.name = name;
        return asset;
    }

    // ---------------------------------------------------------------- data

    static void BuildDatabase(Database database, WaveManager waves)
    {
        Transform root = database.transform;
        for (int i = 0; i < WeaponCount; i++)
        {
            // Worked numbers for the third weapon, i = 2: FireRate 0.8, SwaySpeed 1.2, RecoilPower
            // 1.6, ClipSize 7, SoftPrice 2000, HardPrice 20, LevelRequirement 3, Stars 2. The
            // first weapon costs 0 in both currencies. The seventh ends at FireRate 0.4,
            // RecoilPower 0.8 and ClipSize 11.
            Weapon weapon = Add<Weapon>("Weapon" + (i + 1), root);
            weapon.Name = "Weapon" + (i + 1);
            weapon.NameIngame = "Sniper " + (i + 1);
            weapon.SubnameIngame = "Mark " + (i + 1);
            weapon.myIndex = i;
            weapon.FireRate = 1f - i * 0.1f;
            weapon.SwaySpeed = 1f + i * 0.1f;
            weapon.SwayGravity = 1f;
            weapon.RecoilPower = 2f - i * 0.2f;
            weapon.ClipSize = 5 + i;
            weapon.SoftPrice = 1000 * i;
            weapon.HardPrice = 10 * i;
            weapon.LevelRequirement = i + 1;
            weapon.Stars = 1 + i * 0.5f;
            for (int j = 0; j < 2; j++)
            {
                Scope scope = Add<Scope>("Scope" + (j + 1), weapon.transform);
                // Setting name on a component renames its GameObject, so the child made as Scope1
                // ends up named Red Dot 1. The first scope of each pair zooms 30 and is unlocked;
                // the second zooms 20 and starts locked.
                scope.name = (j == 0 ? "Red Dot " : "Long Scope ") + (i + 1);
                scope.zoomLevel = 30 - j * 10;
                scope.Unlocked = j == 0;
                weapon.allmyScopes.Add(scope);

                Muzzle muzzle = Add<Muzzle>("Muzzle" + (j + 1), weapon.transform);
                muzzle.name = (j == 0 ? "Flash Hider " : "Silencer ") + (i + 1);
                // Muzzles follow the same pattern: the Flash Hider is unlocked and the Silencer
                // starts locked.
                muzzle.Unlocked = j == 0;
                weapon.allmyMuzzles.Add(muzzle);
            }
            // Fill runs after the scope and muzzle lists are set, so only the weapon's remaining
            // engine fields get blank children.
            Fill(weapon);
            database.Weapons.Add(weapon);
        }
        // AddRange copies references, so the database's scope and muzzle lists hold the same
        // component objects as the first weapon's lists.
        database.Scopes.AddRange(database.Weapons[0].allmyScopes);
        database.Muzzles.AddRange(database.Weapons[0].allmyMuzzles);

        string[] clothing = { "Street", "Camo", "Suit" };
        for (int i = 0; i < clothing.Length; i++)
        {
            // Prices rise with position: Street costs 0 and 0, Camo 500 and 5, Suit 1000 and 10.
            // Index matches the item's position in database.Clothing.
            CustomizeItem item = Fill(Add<CustomizeItem>(clothing[i], root));
            item.Name = clothing[i];
            item.Index = i;
            item.SoftPrice = 500 * i;
            item.HardPrice = 5 * i;
            database.Clothing.Add(item);
        }

        // Twenty entries, from 100 to 2000 in steps of 100; entry 0 is 100.
        for (int level = 1; level <= 20; level++)
            database.ExperienceList.Add(100 * level);

        // IAPFunctions lives on the Database object, and WaveManager gets the same instance;
        // BuildMenu later hands it to BuyIAP.
        IAPFunctions iap = database.gameObject.AddComponent<IAPFunctions>();
        iap.IAPTitle = new string[] { "Nuke", "Gotcha", "Explosive Ammo", "Headstart", "Score Multiplier" };
        // One use counter per title, five in all, starting at zero. Index 0 is Nuke, which matches
        // NukeData.IAPIndex in BuildMenu.
        iap.IAPuses = new int[iap.IAPTitle.Length];
        waves.iapfunctions = iap;
    }

    // ---------------------------------------------------------------- player and menu stage

    static Player BuildPlayer(GameManager game)
    {
        GameObject go = Obj("Player");
        Player player = go.AddComponent<Player>();
        // The controller, touch look, camera switch and weapon functions all sit on or under the
        // Player object. The cross links between them are set by hand below.
        player.playerController = go.AddComponent<FirstPersonController>();
        player.m_touchLook = go.AddComponent<TouchLook>();
        player.switchController = Add<CharacterSwitch>("CharacterSwitch", go.transform);
        player.weaponFunctions = Add<WeaponFunctions>("WeaponFunctions", go.transform);
        player.mainCam = Add<Camera>("mainCam", go.transform);
        // ~0 sets every bit, so lock-on rays test every layer.
        player.LockOnLayers = ~0;

        CharacterSwitch switcher = player.switchController;
        switcher.touchLook = player.m_touchLook;
        switcher.thePlayer = player;
        switcher.mainCam = player.mainCam;
        // The switch camera is a separate root object and starts disabled.
        switcher.switchCam = Add<Camera>("switchCam");
        switcher.switchCam.enabled = false;

        WeaponFunctions functions = player.weaponFunctions;
        functions.mainCam = player.mainCam;
        functions.switchController = switcher;
        functions.thePlayer = player;
        functions.maxZoom = 60;
        functions.zoomSpeed = 0.3f;
        // Fill comes after the hand-set cameras and references, so it only adds what is still
        // null.
        Fill(functions);

        PlayerCustomization customization = Add<PlayerCustomization>("PlayerCustomization", go.transform);
        // Each weapon index gets a day gun and a night gun, 14 objects in all, in the same order
        // as database.Weapons.
        for (int i = 0; i < WeaponCount; i++)
        {
            customization.Weapons.Add(PlayerGun("Gun" + (i + 1), customization.transform));
            customization.NightWeapons.Add(PlayerGun("NightGun" + (i + 1), customization.transform));
        }
        for (int i = 0; i < 3; i++)
            customization.Skins.Add((Texture2D)Blank(typeof(Texture2D), "Skin" + (i + 1), null));
        Fill(customization);
        player.myCustomization = customization;

        // The kill camera is its own root object, and GameManager keeps only its transform.
        // mainCam is shared with the player.
        game.killCam = Add<Camera>("killCam").transform;
        game.mainCam = player.mainCam;
        // The particle prefabs are empty placeholders under the inactive Prefabs root.
        player.PSDustPrefab = Obj("PSDust", prefabs).transform;
        player.PSExplotionPrefab = Obj("PSExplotion", prefabs).transform;
        // The player's Fill runs last so it sees every field set above.
        Fill(player);
        return player;
    }

    static GameObject PlayerGun(string name, Transform parent)
    {
        // Each gun carries two scope objects and two silencer objects, the same counts as the
        // scopes and muzzles each Weapon gets in BuildDatabase.
        GameObject gun = Obj(name, parent);
        WeaponAttachments attachments = gun.AddComponent<WeaponAttachments>();
        for (int j = 0; j < 2; j++)
        {
            attachments.Scopes.Add(Obj("Scope" + (j + 1), gun.transform));
            attachments.Silencers.Add(Obj("Silencer" + (j + 1), gun.transform));
        }
        return gun;
    }

    static void BuildStage(MenuStage stage, PlayerCustomization customization)
    {
        // The order fixes each anchor's index in MenuPositions: Main 0, Customize 1, WeaponDealer
        // 2, LevelSelect 3. MenuPositions is assigned by index, so it must already hold at least
        // four slots.
        string[] states = { "Main", "Customize", "WeaponDealer", "LevelSelect" };
        for (int i = 0; i < states.Length; i++)
        {
            Transform anchor = Obj(states[i] + "Anchor", stage.transform).transform;
            // Anchors step 2 units along x and turn 20 degrees more about y each time. For
            // example, LevelSelect (i = 3) sits at (6, 1.5, -5) with yaw 60, and every anchor is
            // turned 10 degrees about x.
            anchor.position = new Vector3(i * 2, 1.5f, -5);
            anchor.rotation = Quaternion.Euler(10, i * 20, 0);
            stage.MenuPositions[i] = anchor;
        }
        stage.stageCam = Add<Camera>("stageCam", stage.transform).transform;
        stage.menuGuard = Add<MeshRenderer>("menuGuard", stage.transform);
        // The guard's renderer gets a fresh Standard material. The guard guns under it start
        // hidden, one per weapon.
        stage.menuGuard.material = new Material(Shader.Find("Standard"));
        for (int i = 0; i < WeaponCount; i++)
            stage.menuGuardGuns.Add(Obj("GuardGun" + (i + 1), stage.menuGuard.transform, false));
    }

    // ---------------------------------------------------------------- HUD and end screen

    static void BuildUI(UIManager ui, WaveManager waves)
    {
        Transform root = ui.transform;
        // InterfaceScreen is an inactive screen, so every HUD part made under it shows only once
        // that screen is enabled.
        ui.InterfaceScreen = Screen("InterfaceScreen", root);
        ui.WaveScore = Obj("WaveScore", ui.InterfaceScreen.transform);
        // The wave texts are WaveManager fields, but they live under the HUD's WaveScore group.
        waves.waveNumberText = Label("waveNumberText", ui.WaveScore.transform);
        waves.scoreText = Label("scoreText", ui.WaveScore.transform);
        waves.livesText = Label("livesText", ui.WaveScore.transform);
        waves.MessageParent = Add<MessageCenter>("MessageParent", ui.InterfaceScreen.transform);
        // The message template sits under the inactive Prefabs root rather than in the HUD.
        waves.MessageParent.messageGO = Label("Message", prefabs).gameObject;
        waves.MessageParent.messageGO.AddComponent<RectTransform>();

        ui.CrimeBarContainer = Obj("CrimeBarContainer", ui.InterfaceScreen.transform).transform;
        // The crime bar is likewise a template Slider under Prefabs, while the container for bars
        // lives in the HUD.
        ui.crimeBarTemplate = Add<Slider>("CrimeBar", prefabs);
        ui.ZoomedUI = Obj("ZoomedUI", ui.InterfaceScreen.transform);
        ui.ScopesUI = Obj("ScopesUI", ui.InterfaceScreen.transform);
        ui.UnZoomedUI = Obj("UnZoomedUI", ui.InterfaceScreen.transform);
        ui.DailyIAPs = Obj("DailyIAPs", ui.InterfaceScreen.transform);
        // Two reticles, the same count as the scopes per weapon.
        for (int i = 0; i < 2; i++)
            ui.Recticles.Add(Obj("Recticle" + (i + 1), ui.ScopesUI.transform));
        ui.ScannedTarget = Obj("ScannedTarget", ui.ZoomedUI.transform);
        Label("TargetText", ui.ScannedTarget.transform, "Target locked");
        ui.TargetCrimeProbability = Add<Slider>("TargetCrimeProbability", ui.ScannedTarget.transform);
        // The slider's scale runs 0 to 100, the same range as the CrimeProbability of 50 set on
        // crime nodes in CampaignRoom.
        ui.TargetCrimeProbability.maxValue = 100;
        ui.PauseScreen = Screen("PauseScreen", root);
        Label("PauseTitle", ui.PauseScreen.transform, "Paused");
        ui.retryButton = Add<Button>("Retry", ui.PauseScreen.transform);
        ui.BlackScreen = Screen("BlackScreen", root);
        Fill(ui);

        // The end screen is added inactive so its Awake waits. It gets the CanvasGroup a screen
        // needs and serves as its own holder.
        EndScreen end = Add<EndScreen>("EndScreen", root, false);
        end.gameObject.AddComponent<CanvasGroup>();
        end.EndScreenHolder = end.gameObject;
        // Set to an empty array rather than null, because Fill does not touch arrays.
        end.tokenImages = new Image[0];
        Fill(end);
        // Fill made every label a direct child of the end screen. These lines move them under the
        // Victory, Defeat and reward groups, so switching a group also hides its texts. Header,
        // LoseHeader and FailReason are read by name through Field, so they must stay public.
        Field<Text>(end, "Header").transform.SetParent(end.Victory.transform, false);
        Field<Text>(end, "LoseHeader").transform.SetParent(end.Defeat.transform, false);
        Field<Text>(end, "FailReason").transform.SetParent(end.Defeat.transform, false);
        end.SoftReward.transform.SetParent(end.SoftCurrency.transform, false);
        end.HardReward.transform.SetParent(end.HardCurrency.transform, false);
        end.XPReward.transform.SetParent(end.XP.transform, false);
        end.ParRewardAmount.transform.SetParent(end.ParReward.transform, false);
        ui.EndScreen = end;
    }

    // ---------------------------------------------------------------- menus

    static void BuildMenu(MenuManager menu, PlayerCustomization customization, SoundManager sound, IAPFunctions iap)
    {
        Transform root = menu.transform;
        menu.PlayerCustomization = customization;
        menu.MainMenu = Screen("MainMenu", root);

        menu.TopBar = Screen("TopBar", root);
        // The TopBar component goes on the TopBar screen. Its LevelSlider is a Slider made by
        // Fill, whose lower bound is pinned to 0.
        menu.topBar = Fill(menu.TopBar.AddComponent<TopBar>());
        menu.topBar.LevelSlider.minValue = 0;

        MenuBar bar = Add<MenuBar>("MenuBar", root);
        bar.gameObject.AddComponent<CanvasGroup>();
        // MenuBar is its own thisObject, like the end screen's holder.
        bar.thisObject = bar.gameObject;
        menu.menuBar = Fill(bar);

        menu.SettingsMenu = Screen("SettingsMenu", root);
        SettingsMenu settings = Fill(menu.SettingsMenu.AddComponent<SettingsMenu>());
        settings.MM = menu;
        settings.SM = sound;

        // Added inactive, so the level-up screen's Awake waits until it is shown.
        menu.levelUpScreen = Fill(Add<LevelUpScreen>("LevelUpScreen", root, false));

        menu.ConsumablesMenu = Screen("ConsumablesMenu", root);
        BuyIAP buy = Fill(Add<BuyIAP>("BuyIAP", menu.ConsumablesMenu.transform));
        buy.iapFunctions = iap;
        // A Nuke entry: index 0 in IAPTitle, priced 300 soft or 3 hard, with a buy quantity of 2.
        IAPData nuke = Add<IAPData>("NukeData", menu.ConsumablesMenu.transform);
        nuke.Name = "Nuke";
        nuke.IAPIndex = 0;
        nuke.softPrice = 300;
        nuke.hardPrice = 3;
        nuke.buyQuantity = 2;
        nuke.Description = "Takes out every prisoner in sight.";
        nuke.SetOnAwake = true;

        menu.ShopCurrency = Screen("ShopCurrency", root);
        // Three gold packs. Pack i costs 0.99 + 2i, so 0.99, 2.99 and 4.99 for 20, 60 and 150
        // gold. Only the third carries the call-to-action and promotion texts.
        int[] rewards = { 20, 60, 150 };
        for (int i = 0; i < rewards.Length; i++)
        {
            UnibillPack pack = Add<UnibillPack>("Pack" + (i + 1), menu.ShopCurrency.transform);
            pack.ID = "gold.pack" + (i + 1);
            pack.Price = 0.99f + i * 2;
            pack.Reward = rewards[i];
            pack.CallToActionText = i == 2 ? "Best value!" : "";
            pack.PromotionalText = i == 2 ? "+50%" : "";
            Fill(pack);
            // The menu item shares the pack's object and points back at it; Fill runs on it too,
            // so its own engine fields get children.
            UnibillMenuItem item = Fill(pack.gameObject.AddComponent<UnibillMenuItem>());
            item.myPack = pack;
        }

        // The dealer and customize screens made here are the same objects that BuildDealer and
        // BuildCustomize later fill with content.
        menu.WeaponDealerMenu = Screen("WeaponDealerScreen", root);
        menu.CustomizeMenuScreen = Screen("CustomizeItemScreen", root);
        menu.LevelSelectionMenu = Screen("LevelSelectionMenu", root);
        menu.EndGameScreen = Screen("EndGameScreen", root);
        Label("EndGameText", menu.EndGameScreen.transform, "You cleared every room!");
        menu.QuitConfirm = Screen("QuitConfirm", root);
        Label("QuitText", menu.QuitConfirm.transform, "Quit the game?");
        menu.AskForRating = Screen("AskForRating", root);
        Label("RatingText", menu.AskForRating.transform, "Enjoying the game? Rate us!");
        menu.FacebookFollow = Screen("FacebookFollow", root);
        Label("FacebookText", menu.FacebookFollow.transform, "Follow us on Facebook!");
        menu.lastScreenIsLevelSelect = false;
        Fill(menu);
    }

    static void BuildDealer(WeaponDealer dealer, Database database, MenuManager menu)
    {
        // The dealer uses the menu's dealer screen, so BuildMenu must run first.
        dealer.WeaponDealerScreen = menu.WeaponDealerMenu;
        Transform screen = dealer.WeaponDealerScreen.transform;
        dealer.UpgradeScreen = Obj("UpgradeScreen", screen);

        WeaponStats stats = Add<WeaponStats>("WeaponStats", dealer.UpgradeScreen.transform);
        foreach (string bar in new[] { "FireRate", "Recoil", "Sway", "ClipSize" })
        {
            // Fill creates the UpgradeSlider's three Sliders, and all three get a 0 to 10 range.
            UpgradeSlider slider = Fill(Add<UpgradeSlider>(bar, stats.transform));
            foreach (Slider s in new[] { slider.slideOver, slider.slideCurActual, slider.slideLessShown })
                s.maxValue = 10;
            // The WeaponStats field is found by the bar's name, so WeaponStats needs public fields
            // named FireRate, Recoil, Sway and ClipSize. Fill(stats) after this only fills what
            // remains.
            stats.GetType().GetField(bar).SetValue(stats, slider);
        }
        dealer.weaponStats = Fill(stats);
        dealer.armorAmountText = Label("armorAmountText", dealer.UpgradeScreen.transform);

        // One category holding every weapon, in database order.
        WeaponDealer.WeaponCategory category = new WeaponDealer.WeaponCategory();
        category.Name = "Snipers";
        category.WeaponsInCategory.AddRange(database.Weapons);
        dealer.weaponCategories.Add(category);

        // The table lives under the menu object. Item i becomes the MenuModel of
        // database.Weapons[i], so the list from BuildDatabase must already hold WeaponCount
        // entries.
        Transform table = Obj("Table", menu.transform).transform;
        for (int i = 0; i < WeaponCount; i++)
        {
            WeaponItem item = Add<WeaponItem>("WeaponItem" + (i + 1), table);
            item.WeaponModel = Obj("WeaponModel" + (i + 1), table).transform;
            item.TablePosition = Obj("TablePosition" + (i + 1), table).transform;
            // Table spots line up along x; for example, item 4 sits at (3, 1, 2). Every item
            // shares the selected spot at (0, 1.5, 0), turned 90 degrees.
            item.TablePosition.position = new Vector3(i, 1, 2);
            item.SelectedPosition = Obj("SelectedPosition" + (i + 1), table).transform;
            item.SelectedPosition.position = new Vector3(0, 1.5f, 0);
            item.SelectedPosition.rotation = Quaternion.Euler(0, 90, 0);
            database.Weapons[i].MenuModel = Fill(item);
        }
        Fill(dealer);
    }

    static void BuildConfirm(ConfirmPurchase confirm)
    {
        // Unlike the other screens, this one starts active. Its two currency states sit under it.
        confirm.ConfirmPurchaseScreen = Screen("ConfirmPurchaseScreen", confirm.transform, true);
        Transform screen = confirm.ConfirmPurchaseScreen.transform;
        confirm.EnoughCurrencyScreen = Obj("EnoughCurrencyScreen", screen);
        confirm.AmountLabel = Label("AmountLabel", confirm.EnoughCurrencyScreen.transform);
        confirm.NotEnoughCurrencyScreen = Obj("NotEnoughCurrencyScreen", screen);
        Label("NotEnoughText", confirm.NotEnoughCurrencyScreen.transform, "Not enough currency!");
        // Four token objects go under the enough-currency state.
        foreach (string token in new[] { "YakuzaToken", "ComptonToken", "RedneckToken", "CartelToken" })
            confirm.Tokens.Add(Obj(token, confirm.EnoughCurrencyScreen.transform));
        Fill(confirm);
    }

    static void BuildCustomize(CustomizeMenu customize, Database database, MenuManager menu)
    {
        customize.CustomizeItemScreen = menu.CustomizeMenuScreen;
        Transform screen = customize.CustomizeItemScreen.transform;
        CustomizeMenu.ItemCategory clothing = new CustomizeMenu.ItemCategory();
        clothing.Name = "Clothing";
        clothing.customizeType = CustomizeMenu.CustomizeType.Clothing;
        // The category takes a new list built from database.Clothing.
        clothing.CustomizablesInCategory = new List<CustomizeItem>(database.Clothing);
        customize.itemCategories.Add(clothing);
        // One slot per clothing item, three here; WeaponSlot components serve as the slots.
        for (int i = 0; i < database.Clothing.Count; i++)
            customize.ItemSlots.Add(Fill(Add<WeaponSlot>("Slot" + (i + 1), screen)));
        customize.ScrollBar = Obj("ScrollBar", screen).AddComponent<RectTransform>();
        customize.Slot = Obj("SlotSize", screen).AddComponent<RectTransform>();
        customize.Slot.sizeDelta = new Vector2(200, 200);
        customize.WeaponName = Label("ItemName", screen);
        // The soft and hard price labels live under their buttons.
        customize.SoftButton = Obj("SoftButton", screen);
        customize.SoftPrice = Label("SoftPrice", customize.SoftButton.transform);
        customize.HardButton = Obj("HardButton", screen);
        customize.HardPrice = Label("HardPrice", customize.HardButton.transform);
        customize.EquipButton = Obj("EquipButton", screen);
        Fill(customize);
    }

    // ---------------------------------------------------------------- prefabs

    static void BuildSpawner(SpawnManager spawn)
    {
        GameObject member = Obj("GangMember", prefabs);
        // "Enemy" must be a tag defined in the project's tag settings, because the engine throws
        // on an unknown tag.
        member.tag = "Enemy";
        member.layer = CharacterLayer;
        BoxCollider body = member.AddComponent<BoxCollider>();
        // The body box is 1 by 2 by 1 and centred at height 1, so it covers y 0 to 2.
        body.center = new Vector3(0, 1, 0);
        body.size = new Vector3(1, 2, 1);
        GangMember gang = member.AddComponent<GangMember>();
        gang.lodCheck = Add<LODCharacter>("lodCheck", member.transform);
        Fill(gang);
        // Fill runs first so its children exist. This loop sets the layer on direct children only,
        // not on grandchildren.
        foreach (Transform part in member.transform)
            part.gameObject.layer = CharacterLayer;
        // The order sets the indices: GangMember is 0 and DailyGangmember is 1.
        spawn.EnemiesPool.Add(member);

        DailyGangmember prisoner = Add<DailyGangmember>("DailyGangmember", prefabs);
        prisoner.scoreWorth = 10;
        Fill(prisoner);
        spawn.EnemiesPool.Add(prisoner.gameObject);

        // 32 ordinary characters and 4 bosses, each a separate template built by Character.
        for (int i = 0; i < 32; i++)
            spawn.CharacterPool.Add(Character("Character" + i));
        for (int i = 0; i < 4; i++)
            spawn.BossPool.Add(Character("Boss" + i));
    }

    static GameObject Character(string name)
    {
        CharacterGang character = Add<CharacterGang>(name, prefabs);
        Transform root = character.transform;
        character.animator = character.gameObject.AddComponent<Animator>();
        character.myCollider = character.gameObject.AddComponent<BoxCollider>();
        // The body box covers y 0.1 to 1.7. The head box, centred at 1.75 with size 0.3, covers
        // 1.6 to 1.9 and slightly overlaps the top of the body.
        character.myCollider.center = new Vector3(0, 0.9f, 0);
        character.myCollider.size = new Vector3(0.8f, 1.6f, 0.8f);
        BoxCollider head = Add<BoxCollider>("Base HumanHead", root);
        head.transform.localPosition = new Vector3(0, 1.75f, 0);
        head.size = new Vector3(0.3f, 0.3f, 0.3f);
        // Every slot of myRagdoll gets a Rigidbody child named Bone0, Bone1 and so on. The array's
        // length comes from CharacterGang, and Pelvis takes element 0, so the array needs at least
        // one slot.
        for (int i = 0; i < character.myRagdoll.Length; i++)
            character.myRagdoll[i] = Add<Rigidbody>("Bone" + i, root);
        character.Pelvis = character.myRagdoll[0];
        for (int i = 0; i < 2; i++)
            character.SmallWeights.Add(Obj("SmallWeight" + i, root, false));
        Fill(character);
        // After Fill, the HitCollider Fill made is raised to height 1. The Knife and BigWeights
        // objects, active as Fill makes them, are switched off.
        character.HitCollider.transform.localPosition = new Vector3(0, 1, 0);
        character.Knife.SetActive(false);
        character.BigWeights.SetActive(false);
        // The root and every direct child, bones and head included, go to the character layer.
        character.gameObject.layer = CharacterLayer;
        foreach (Transform part in root)
            part.gameObject.layer = CharacterLayer;
        return character.gameObject;
    }

    // ---------------------------------------------------------------- rooms and level select

    static readonly string[] RoomNames = { "The Yard", "The Gym", "The Docks" };
    /// <summary>
    /// Three names per list, indexed by room position.
    /// </summary>
    static readonly string[] DailyNames = { "Cell Block", "Laundry", "Rooftop" };

    static void BuildRooms(LevelManager levels, MenuManager menu)
    {
        // Rooms are built in index order, so Campaign[0] is The Yard, the room BuildTutorial uses.
        for (int i = 0; i < RoomCount; i++)
            levels.Campaign.Add(CampaignRoom(i));
        for (int i = 0; i < RoomCount; i++)
            levels.Daily.Add(DailyRoom(i));

        GameObject screen = menu.LevelSelectionMenu;
        // LevelSelectionMenu goes on the inactive level-selection screen, so its Awake waits until
        // that screen is shown.
        LevelSelectionMenu select = screen.AddComponent<LevelSelectionMenu>();
        select.MM = menu;
        select.PlayButton = Add<Button>("PlayButton", screen.transform);
        select.DragableWindow = Obj("DragableWindow", screen.transform).AddComponent<RectTransform>();
        // Buttons are added under DragableWindow as Campaign1, Daily1, Campaign2, Daily2 and so
        // on. Each daily button holds its own timer label, so DailyTimers ends up with one per
        // daily room.
        for (int i = 0; i < RoomCount; i++)
        {
            LevelButton(select, "Campaign" + (i + 1), i, false);
            LevelSelectionButton daily = LevelButton(select, "Daily" + (i + 1), i, true);
            select.DailyTimers.Add(Label("DailyTimer" + (i + 1), daily.transform));
        }
        Fill(select);
        // After Fill, the four difficulty stars and the level name and number are moved into
        // SelectionPopup. The stars are found by name, so the fields DifficultyStar_1 to
        // DifficultyStar_4 must stay public.
        for (int i = 1; i <= 4; i++)
            Field<GameObject>(select, "DifficultyStar_" + i).transform.SetParent(select.SelectionPopup.transform, false);
        select.LevelName.transform.SetParent(select.SelectionPopup.transform, false);
        select.LevelNumber.transform.SetParent(select.SelectionPopup.transform, false);
    }

    static LevelSelectionButton LevelButton(LevelSelectionMenu select, string name, int number, bool daily)
    {
        LevelSelectionButton button = Add<LevelSelectionButton>(name, select.DragableWindow);
        button.ML = select;
        // Names are one-based but CampaignNumber is zero-based: Campaign1 gets 0 and Daily3 gets
        // 2.
        button.CampaignNumber = number;
        button.isDaily = daily;
        button.CampaignNumberText = Label(name + "Number", button.transform);
        return Fill(button);
    }

    static Node Node(string name, Transform parent, Vector3 position)
    {
        Node node = Add<Node>(name, parent);
        // The node is parented with local values kept, and then this sets its world position; for
        // rooms at the origin the two agree.
        node.transform.position = position;
        return node;
    }

    static Node.BehaviourOption Option(GangMember.BehaviourType type, int probability, float actionTime)
    {
        Node.BehaviourOption option = new Node.BehaviourOption();
        option.behaviourType = type;
        option.Probability = probability;
        option.ActionTime = actionTime;
        return option;
    }

    /// <summary>
    /// Lookouts under ViewPoints, the first one the player's spawn, facing the room's centre, where
    /// the criminal stands in the line of sight.
    /// </summary>
    static ObjectiveSet Lookouts(GameObject room, Vector3 centre)
    {
        // The set is a component on the room object itself.
        ObjectiveSet set = room.AddComponent<ObjectiveSet>();
        set.ViewPoints = Obj("ViewPoints", room.transform).transform;
        set.ViewPoints.position = centre + new Vector3(0, 1, 0);
        // With centre (100, 0, 0), ViewPoints is at (100, 1, 0) and Lookout1 at (100, 1, -12)
        // faces straight along +z, while Lookout2 at (110, 1, -8) turns toward the centre. All
        // spots share height 1 with ViewPoints, so every look rotation stays level.
        Vector3[] spots = { new Vector3(0, 1, -12), new Vector3(10, 1, -8), new Vector3(-10, 1, -8) };
        for (int i = 0; i < spots.Length; i++)
        {
            Transform lookout = Obj("Lookout" + (i + 1), set.ViewPoints).transform;
            lookout.position = centre + spots[i];
            lookout.rotation = Quaternion.LookRotation(set.ViewPoints.position - lookout.position);
            lookout.gameObject.AddComponent<PlayerSpawn>();
        }
        // The spawn is the first child, Lookout1, though each lookout also carries a PlayerSpawn
        // component.
        set.PlayerSpawn = set.ViewPoints.GetChild(0);
        return set;
    }

    static CampaignLevel CampaignRoom(int index)
    {
        GameObject room = Obj("Room" + (index + 1));
        // Campaign rooms sit 100 units apart on x, at 100, 200 and 300.
        Vector3 centre = new Vector3(100 * (index + 1), 0, 0);
        CampaignLevel level = room.AddComponent<CampaignLevel>();
        level.Index = index;
        level.Name = RoomNames[index];
        // Values rise with the index. For example, the second room (index 1) gives BaseReward 300,
        // BaseXP 75, Par 3 and RecommendedPower 2.
        level.BaseReward = 200 + 100 * index;
        level.VideoReward = 100;
        level.BaseXP = 50 + 25 * index;
        level.ParReward = 50;
        level.RecommendedPower = index + 1;

        ObjectiveSet set = Lookouts(room, centre);
        set.AmountOfEvents = 1;
        set.Par = 2 + index;
        level.ObjectiveSets.Add(set);

        Node hideout = Node("HideoutNode", room.transform, centre + new Vector3(0, 0, 12));
        // The criminal node sits nine units in front of Lookout1 and links to the hideout 15 units
        // behind it. It has a crime probability of 50 and a single Shank option with weight 100
        // and ActionTime 60.
        Node criminal = Node("CriminalNode", room.transform, centre + new Vector3(0, 0, -3));
        criminal.NodeConnections.Add(hideout);
        criminal.CommitsCrime = true;
        criminal.CrimeProbability = 50;
        criminal.BehaviourOptions.Add(Option(GangMember.BehaviourType.Shank, 100, 60));
        Node victim = Node("VictimNode", room.transform, centre + new Vector3(2.5f, 0, -3));
        // The victim stands 2.5 units along x from the criminal and points at it through
        // ActionNodes.
        victim.ActionNodes.Add(criminal);

        Node talker = Node("TalkerNode", room.transform, centre + new Vector3(-4, 0, 0));
        Node listener = Node("ListenerNode", room.transform, centre + new Vector3(-5, 0, 1.5f));
        listener.NPCFillerType = GangMember.FillerType.IdleAndTalking;
        talker.BehaviourOptions.Add(Option(GangMember.BehaviourType.InteractWithOthers, 100, 6));
        // Talker and listener point at each other, and only the talker links to the hideout.
        talker.ActionNodes.Add(listener);
        talker.NodeConnections.Add(hideout);
        listener.ActionNodes.Add(talker);

        Node walkFrom = Node("WalkerNode", room.transform, centre + new Vector3(5, 0, 2));
        Node walkTo = Node("WalkerTurnNode", room.transform, centre + new Vector3(5, 0, 7));
        // The walker pair link both ways, 5 units apart on z, each with a single MoveToPoint
        // option of ActionTime 0.
        walkFrom.NodeConnections.Add(walkTo);
        walkTo.NodeConnections.Add(walkFrom);
        walkFrom.BehaviourOptions.Add(Option(GangMember.BehaviourType.MoveToPoint, 100, 0));
        walkTo.BehaviourOptions.Add(Option(GangMember.BehaviourType.MoveToPoint, 100, 0));

        // Five spawn nodes; the hideout and the walker's turn node are only destinations.
        set.SpawnNodes.AddRange(new[] { criminal, victim, talker, listener, walkFrom });
        return level;
    }

    /// <summary>
    /// Prisoners start at the spawn nodes, pass a bifurcation and escape at an exit node.
    /// </summary>
    static WaveSettings DailyRoom(int index)
    {
        // Daily rooms start inactive and sit far from the campaign rooms, at x 1000, 1100 and
        // 1200.
        GameObject room = Obj("Daily" + (index + 1) + "Room", null, false);
        Vector3 centre = new Vector3(1000 + 100 * index, 0, 0);
        WaveSettings waves = room.AddComponent<WaveSettings>();
        waves.Name = DailyNames[index];
        // Index 0 uses DayCycle, 1 uses Specific and 2 uses Infinit. Only index 1 is at night, and
        // races takes the index cast straight to RaceType.
        waves.spawnStyle = index == 2 ? WaveSettings.SpawnStyle.Infinit : (index == 1 ? WaveSettings.SpawnStyle.Specific : WaveSettings.SpawnStyle.DayCycle);
        waves.races = (DailyGangmember.RaceType)index;
        waves.AtNight = index == 1;
        waves.compareWaves = 2;
        waves.compareMaxEscapes = 3;
        waves.prisonersPerWave = 2;
        waves.spawnInterval = 2;
        // 1 matches the index DailyGangmember takes in EnemiesPool in BuildSpawner.
        waves.prisonerPrefab = 1;
        // Two days: day one rewards 300 and day two 400, both with 60 XP. Gold is 3 + index + day,
        // so the third daily room pays 5 and then 6. Only the second day has teamUp.
        for (int d = 0; d < 2; d++)
        {
            WaveSettings.Day day = new WaveSettings.Day();
            day.BaseReward = 300 + 100 * d;
            day.BaseXP = 60;
            day.VideoReward = 100;
            day.gold = 3 + index + d;
            day.teamUp = d == 1;
            waves.everyDay.Add(day);
        }
        waves.currOneWave = new WaveSettings.OneWave();
        waves.currOneWave.BaseReward = 50;
        waves.currOneWave.BaseXP = 10;
        waves.currOneWave.VideoReward = 20;

        ObjectiveSet set = Lookouts(room, centre);
        // Daily sets have no events and a par of 4, and unlike campaign sets they are added to no
        // list.
        set.AmountOfEvents = 0;
        set.Par = 4;

        Node start = Node("CellNode", room.transform, centre + new Vector3(0, 0, -4));
        Node fork = Node("ForkNode", room.transform, centre + new Vector3(0, 0, 0));
        Node left = Node("LeftNode", room.transform, centre + new Vector3(-3, 0, 3));
        Node right = Node("RightNode", room.transform, centre + new Vector3(3, 0, 3));
        Node exit = Node("ExitNode", room.transform, centre + new Vector3(0, 0, 6));
        // Paths run one way: cell to fork, fork to left or right, and both of those to exit. Exit
        // has no outgoing link, and only the cell node spawns.
        start.NodeConnections.Add(fork);
        fork.NodeConnections.Add(left);
        fork.NodeConnections.Add(right);
        left.NodeConnections.Add(exit);
        right.NodeConnections.Add(exit);
        waves.bifurcationNode.Add(fork);
        set.SpawnNodes.Add(start);
        return waves;
    }

    // ---------------------------------------------------------------- loading screen

    static void BuildLoadingScreen()
    {
        LoadingScreen loading = Add<LoadingScreen>("LoadingScreen");
        loading.gameObject.AddComponent<ShowMediatedAdOnLoad>();
        // The loading screen is a root object, and both overlays start hidden.
        loading.OverLay = Obj("OverLay", loading.transform, false);
        Label("LoadingText", loading.OverLay.transform, "Loading...");
        // Components added to the inactive overlay wait until it is shown before their Awake runs.
        LoadingScreenTip tip = loading.OverLay.AddComponent<LoadingScreenTip>();
        tip.textContainer = Label("LoadingTip", loading.OverLay.transform);
        tip.LoadingTips.AddRange(new[] { "Tip: hold your breath to steady the scope.", "Tip: lock on to read a member's crime probability.", "Tip: shots scare members near the impact." });
        loading.OverLay.AddComponent<LoadingAnimation>().image = Add<Image>("LoadingCircle", loading.OverLay.transform);
        loading.BlackOverLay = Obj("BlackOverLay", loading.transform, false);
    }

    // ---------------------------------------------------------------- tutorial and special offers

    static readonly string[] TutorialSteps =
    {
        "Welcome to the lookout. Tap to go on.",
        "Gang members are planning crimes. Stop them before they happen.",
        "Switch to another lookout.",
        "Zoom in with your scope.",
        "Hold your breath to steady the aim.",
        "Fire!",
        "Drag to look around the room.",
        "Crime bars show who is about to strike. Tap to go on.",
        "Zoom in on a gang member to lock on.",
        "This one is about to commit a crime. Tap to go on.",
        "Stop the crime!"
    };

    /// <summary>
    /// The tutorial of the first room, off until its object is enabled; its member spawns in the
    /// line of sight of the room's first lookout.
    /// </summary>
    static void BuildTutorial(UIManager ui, CampaignLevel room)
    {
        TutorialManager tutorial = Add<TutorialManager>("Tutorial", null, false);
        // Window i shows TutorialSteps[i]; each is an inactive screen, eleven in all.
        for (int i = 0; i < TutorialSteps.Length; i++)
        {
            GameObject window = Screen("TutorialWindow" + i, tutorial.transform);
            Label("TutorialText" + i, window.transform, TutorialSteps[i]);
            tutorial.TutorialWindows.Add(window);
        }
        // The buttons and touch pad are made inside the HUD, and CrimeBar is the HUD's bar
        // container itself.
        Transform hud = ui.InterfaceScreen.transform;
        tutorial.CrimeBar = ui.CrimeBarContainer.gameObject;
        tutorial.FireButton = Obj("FireButton", hud);
        tutorial.BreathButton = Obj("BreathButton", hud);
        tutorial.ZoomButton = Obj("ZoomButton", hud);
        tutorial.SwitchButton = Obj("SwitchButton", hud);
        tutorial.TouchPad = Add<TouchPad>("TouchPad", hud);
        // With The Yard's ViewPoints at (100, 1, 0), the node lands at (100, 0, -6), on the ground
        // between Lookout1 at z -12 and the room centre. It is parented to the room, so BuildRooms
        // must run first.
        tutorial.spawnNode = Node("TutorialNode", room.transform, room.ObjectiveSets[0].ViewPoints.position + new Vector3(0, -1, -6));
    }

    static void BuildOffers(MenuManager menu)
    {
        // The offer manager sits under the inactive MainMenu, so its Awake waits for that screen.
        SpecialOfferManager offers = Add<SpecialOfferManager>("SpecialOffers", menu.MainMenu.transform);
        offers.OfferContainer = Obj("OfferContainer", offers.transform).transform;
        offers.ComboOfferPrefab = Offer("ComboOffer");
        offers.PopUpOfferPrefab = Offer("PopUpOffer");
        // The product template is filled and kept under Prefabs.
        offers.ProductPrefab = Fill(Add<ProductData>("Product", prefabs)).gameObject;

        OfferContent offer = new OfferContent();
        offer.Name = "Starter Pack";
        offer.headerLeft = "Starter Pack";
        offer.headerRight = "Best deal";
        offer.offerExpires = true;
        // The offer expires after 24 hours and bundles two products.
        offer.timeLengthHours = 24;
        // 3 stars for the weapon, giving power 30, with the price cut from 4000 to 3000.
        offer.CollectedProducts.Add(Product("Sniper 3", ProductActionType.UnlockWeapon, 3, 4000, 3000));
        offer.CollectedProducts.Add(Product("Nukes x3", ProductActionType.AddIAP, 1, 800, 600));
        offers.CollectedOffers.Add(offer);
    }

    static GameObject Offer(string name)
    {
        OfferData data = Add<OfferData>(name, prefabs);
        data.gameObject.AddComponent<RectTransform>();
        // The five text fields are set by name and receive Transforms, so OfferData needs public
        // Transform fields with these names.
        foreach (string field in new[] { "headerTextLeft", "headerTextRight", "timeLeftTime", "oldPrice", "newPrice" })
            data.GetType().GetField(field).SetValue(data, Label(field, data.transform).transform);
        data.TimeLeftText = Label("TimeLeftText", data.transform, "Time left (hours):").transform;
        data.productContainter = Obj("productContainter", data.transform).transform;
        return data.gameObject;
    }

    static ProductContent Product(string name, ProductActionType action, float stars, int oldPrice, int newPrice)
    {
        ProductContent product = new ProductContent();
        product.productName = name;
        product.myAction = action;
        product.starAmount = stars;
        // Power is always ten times the star count; for example, 3 stars give 30.
        product.powerAmount = stars * 10;
        product.oldPrice = oldPrice;
        product.newPrice = newPrice;
        return product;
    }
}
