/*
 * Runs the menu weapon shop: it tracks the open category, the browsed weapon data and that
 * weapon's menu model. It tweens the model between its table and showcase anchors and pushes each
 * selection to the stats panel. Init must run before anything reads instance. Browsing changes the
 * equipped scope and muzzle indices on the weapon objects, and the Equip methods copy these into
 * the player's customization and save the account.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponDealer : MonoBehaviour
{
    public static WeaponDealer instance;
    [System.Serializable]
    public class WeaponCategory
    {
        public string Name;
        public GameObject NewContentImage;
        public List<Weapon> WeaponsInCategory = new List<Weapon>();
    }
    [SerializeField]
    private WeaponCategory curCategory;
    public List<WeaponCategory> weaponCategories = new List<WeaponCategory>();
    public Weapon curWeapon;
    public GameObject WeaponDealerScreen;
    public GameObject UpgradeScreen;
    public WeaponStats weaponStats;

    public WeaponItem curWep;

    /// <summary>
    /// Position of the browsed weapon inside curCategory's list, not its database index.
    /// </summary>
    int curIndex;

    Tween posTween,rotTween;
    public bool canRotate;

    public Slider ArmorSlider;
    int curArmor;
    public Text armorAmountText;

    public void Init()
    {
        instance = this;
    }

    public void Start()
    {

        // Start needs at least one category and browses the first one.
        curCategory = weaponCategories[0];

        // Only the equipped weapon's menu model stays active, parked at its table anchor.
        // curWeapon is read from category 0 at that same database index, so that list must be
        // longer than the equipped index.
        for (int i = 0; i < Database.instance.Weapons.Count; i++)
        {
            WeaponItem weaponItem = Database.instance.Weapons[i].MenuModel;
            if(i == MenuManager.instance.PlayerCustomization.EquippedWeapon)
            {
                weaponItem.WeaponModel.gameObject.SetActive(true);
                weaponItem.WeaponModel.position = weaponItem.TablePosition.position;
                weaponItem.WeaponModel.rotation = weaponItem.TablePosition.rotation;
                curWep = weaponItem;
                curIndex = i;
                curWeapon = curCategory.WeaponsInCategory[curIndex];
                
            }
            else
                weaponItem.WeaponModel.gameObject.SetActive(false);

            
        }
        // Seeds the stats panel with the equipped weapon and its stored scope and muzzle indices.
        weaponStats.SetWeapon(curWeapon);
        weaponStats.SetScope(curWeapon.equipedScope);
        weaponStats.SetMuzzle(curWeapon.equipedMuzzle);
        MenuStage.instance.UpdateGun(MenuManager.instance.PlayerCustomization.EquippedWeapon);
    }

    public void ShowWeaponDealer()
    {
        // Fades out whichever of the main or level selection menu is showing. If neither is
        // active, no fade runs but the stage still switches.
        if (MenuManager.instance.MainMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(), WeaponDealerScreen.GetComponent<CanvasGroup>(), null);
        }

        else if (MenuManager.instance.LevelSelectionMenu.activeSelf)
        {
            FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(), WeaponDealerScreen.GetComponent<CanvasGroup>(), null);
        }

        MenuStage.instance.SwitchState(MenuStage.MenuState.WeaponDealer);

        UpgradeScreen.SetActive(true);

        TweenToSelected();
        weaponStats.SetWeapon(curWeapon);
        canRotate = true;
    }

    public void CloseWeaponDealer()
    {
        // The equipped index points into the database list, whichever category is open.
        curWeapon = Database.instance.Weapons[GameManager.instance.player.myCustomization.EquippedWeapon];
        curWep = curWeapon.MenuModel;
        weaponStats.SetWeapon(curWeapon);
        TweenToTable();
        canRotate = false;
    }

    public void GoBack()
    {
        CloseWeaponDealer();

        if (MenuManager.instance.lastScreenIsLevelSelect)
        {           
            
            MenuManager.instance.ShowLevelSelectionMenu();

        }

        else
        {
            MenuManager.instance.ShowMainMenu();
        }
        MenuManager.instance.menuBar.ShowMenuBar();
    }

    /// <summary>
    /// Kills any running tweens first so two tweens never drive the same model at once. The move
    /// and the rotation both last one second.
    /// </summary>
    void TweenToSelected()
    {
        if(posTween != null)
        {
            posTween.Kill();
        }
        if(rotTween != null)
        {
            rotTween.Kill();
        }

        float time = 1f;
        posTween = curWep.WeaponModel.DOMove(curWep.SelectedPosition.position, time).OnComplete(posComplete);
        rotTween = curWep.WeaponModel.DORotate(curWep.SelectedPosition.eulerAngles, time);
    }

    void TweenToTable()
    {
        if (posTween != null)
        {
            posTween.Kill();
        }
        if (rotTween != null)
        {
            rotTween.Kill();
        }

        float time = 1f;
        weaponStats.SetWeapon(curWeapon);
        posTween = curWep.WeaponModel.DOMove(curWep.TablePosition.position, time).OnComplete(posComplete);
        rotTween = curWep.WeaponModel.DORotate(curWep.TablePosition.eulerAngles, time);
    }

    /// <summary>
    /// Clearing the reference lets the next tween skip calling Kill on a finished tween.
    /// </summary>
    void posComplete()
    {
        posTween = null;
    }

    void rotComplete()
    {
        rotTween = null;
    }


    /// <summary>
    /// Opening a category always starts at its first weapon, and an empty list makes SelectWeapon
    /// throw.
    /// </summary>
    public void ShowWeaponUpgradeScreen(int index)
    {
        curCategory = weaponCategories[index];
        curIndex = 0;
        SelectWeapon(curIndex);
    }

    public void EquipWeapon()
    {
        // Hides the model at curIndex, then equips by the weapon's own myIndex rather than by
        // curIndex. It then reselects the weapon by its position in the open category.
        curCategory.WeaponsInCategory[curIndex].MenuModel.GetComponent<WeaponItem>().WeaponModel.gameObject.SetActive(false);
        GameManager.instance.player.myCustomization.SetWeapon(curWeapon.myIndex);
        GameManager.instance.player.SetWeapon();
        SelectWeapon(curCategory.WeaponsInCategory.IndexOf(curWeapon));
        MenuStage.instance.UpdateGun(MenuManager.instance.PlayerCustomization.EquippedWeapon);
        Account.instance.Save();
    }

    public void EquipScope()
    {
        // Commits the scope index last chosen by browsing to the player, then saves.
        GameManager.instance.player.myCustomization.SetScope(curWeapon.equipedScope);
        SelectScope(curWeapon.equipedScope);
        Account.instance.Save();
    }

    public void EquipMuzzle()
    {
        GameManager.instance.player.myCustomization.SetMuzzle(curWeapon.equipedMuzzle);
        SelectMuzzle(curWeapon.equipedMuzzle);
        Account.instance.Save();
    }

    public void SelectWeapon(int index)
    {
        curWeapon = curCategory.WeaponsInCategory[index];
        curWep = curWeapon.MenuModel;
        weaponStats.SetWeapon(curWeapon);
    }

    /// <summary>
    /// Only the weapon data object changes here; the player keeps its scope until EquipScope runs.
    /// </summary>
    public void SelectScope(int index)
    {
        curWeapon.equipedScope = index;
        weaponStats.SetScope(curWeapon.equipedScope);
    }

    public void SelectMuzzle(int index)
    {
        curWeapon.equipedMuzzle = index;
        weaponStats.SetMuzzle(curWeapon.equipedMuzzle);
    }

    public void NextWeapon(int side)
    {
        // Wraps at both ends for steps of one. With 3 weapons and curIndex 2, side 1 sets curIndex
        // to -1 and then lands on 0; from 0, side -1 sets it to 3 and then lands on 2.
        curCategory.WeaponsInCategory[curIndex].MenuModel.GetComponent<WeaponItem>().WeaponModel.gameObject.SetActive(false);
        if(curIndex + side >= curCategory.WeaponsInCategory.Count)
        {
            curIndex = -1;
        }

        if (curIndex + side < 0)
        {
            curIndex = curCategory.WeaponsInCategory.Count;
        }

        

        SelectWeapon(curIndex += side);
    }

    public void NextScope(int side)
    {        
        // The shown position lives on the menu model, so each model keeps its own place. Wrapping
        // matches NextWeapon: with 4 scopes, index 3 plus 1 gives 0.
        if (curWep.shownScope + side >= curWeapon.allmyScopes.Count)
        {
            curWep.shownScope = -1;
        }

        if (curWep.shownScope + side < 0)
        {
            curWep.shownScope = curWeapon.allmyScopes.Count;
        }

        curWep.shownScope += side;

        SelectScope(curWep.shownScope); 
    }

    public void NextMuzzle(int side)
    {
        // Same wrap over allmyMuzzles, after which SelectMuzzle writes the index onto the weapon
        // data.
        if (curWep.shownMuzzle + side >= curWeapon.allmyMuzzles.Count)
        {
            curWep.shownMuzzle = -1;
        }

        if (curWep.shownMuzzle + side < 0)
        {
            curWep.shownMuzzle = curWeapon.allmyMuzzles.Count;
        }

        curWep.shownMuzzle += side;

        SelectMuzzle(curWep.shownMuzzle);
    }
}
