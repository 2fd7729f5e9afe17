/*
 * Holds the player's progression and settings in one scene-wide instance, reads them from
 * PlayerPrefs on start and writes them back on Save. Awake sets the static instance, initialises
 * Database, loads saved values, then initialises the other managers found in the scene, derives
 * the highest unlocked campaign level and shows the menu. Load rebuilds the weapon inventory from
 * the Database's unlock flags, so Database must be ready before it runs. Currency and experience
 * change through the methods below, which edit fields only; nothing reaches PlayerPrefs until Save
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;

//********************************************************
// Account
// Game script that takes care of all saving/loading for progression
//********************************************************

public class Account : MonoBehaviour 
{
    public static Account instance;

  

	/// <summary>
	/// Last unlocked weapon in Database order, set by SetWeaponInventory; keeps its previous value
	/// if no weapon is unlocked.
	/// </summary>
	public Weapon highestWeapon;

   /// <summary>
   /// Zero-based index of the first locked campaign level, or the campaign's length if all are
   /// unlocked; derived in Awake and not saved.
   /// </summary>
   public int HighestLevelUnlocked;
    public int CampaignLevel;
    public int PlayerLevel;

    public int Experience;

    public int MaxLevel = 20;

    public int SoftCurrency;
    public int HardCurrency;

    public int YakuzaTokens;
    public int ComptonTokens;
    public int RedneckTokens;
    public int CartelTokens;

    public bool MuteMusic;
    public bool MuteSound;

    /// <summary>
    /// Not serialized, so the 2 below is only a starting value; Load replaces it with the saved
    /// value or 1.5.
    /// </summary>
    [System.NonSerialized]
    public float AimingSensitivity = 2;

    /// <summary>
    /// Load sets this back to true each time, and Save does not store it.
    /// </summary>
    public bool UnlimitedAmmo = true;

    public int BodyArmor;

    public int AskForRatingCounter;

    /// <summary>
    /// Indices into Database.instance.Weapons of the unlocked weapons, rebuilt by
    /// SetWeaponInventory rather than saved.
    /// </summary>
    public List<int> WeaponInventory = new List<int>();
	
	void Awake()
    {
        instance = this;

        //init as many managers as you can here, if something is missing the load will throw errors
        if ((FindObjectOfType(typeof(Database)) as Database) != null) (FindObjectOfType(typeof(Database)) as Database).Init();

        // Database.Init runs first because Load ends in SetWeaponInventory, which reads
        // Database.instance.Weapons.
        Load();

        // Each manager is initialised only if one exists in the scene; absent ones are skipped.
        if ((FindObjectOfType(typeof(UIManager)) as UIManager) != null) (FindObjectOfType(typeof(UIManager)) as UIManager).Init();
        if ((FindObjectOfType(typeof(GameManager)) as GameManager) != null) (FindObjectOfType(typeof(GameManager)) as GameManager).Init();
        if ((FindObjectOfType(typeof(SpawnManager)) as SpawnManager) != null) (FindObjectOfType(typeof(SpawnManager)) as SpawnManager).Init();
        if ((FindObjectOfType(typeof(SoundManager)) as SoundManager) != null) (FindObjectOfType(typeof(SoundManager)) as SoundManager).Init();
        if ((FindObjectOfType(typeof(LevelManager)) as LevelManager) != null) (FindObjectOfType(typeof(LevelManager)) as LevelManager).Init();
        if ((FindObjectOfType(typeof(ObjectiveManager)) as ObjectiveManager) != null) (FindObjectOfType(typeof(ObjectiveManager)) as ObjectiveManager).Init();
        if ((FindObjectOfType(typeof(WaveManager)) as WaveManager) != null) (FindObjectOfType(typeof(WaveManager)) as WaveManager).Init();
        if ((FindObjectOfType(typeof(EnvironmentManager)) as EnvironmentManager) != null) (FindObjectOfType(typeof(EnvironmentManager)) as EnvironmentManager).Init();
        if ((FindObjectOfType(typeof(MenuStage)) as MenuStage) != null) (FindObjectOfType(typeof(MenuStage)) as MenuStage).Init();

        if ((FindObjectOfType(typeof(UIManager)) as UIManager) != null) (FindObjectOfType(typeof(UIManager)) as UIManager).Init();
        if ((FindObjectOfType(typeof(MenuManager)) as MenuManager) != null) (FindObjectOfType(typeof(MenuManager)) as MenuManager).Init();
        if ((FindObjectOfType(typeof(WeaponDealer)) as WeaponDealer) != null) (FindObjectOfType(typeof(WeaponDealer)) as WeaponDealer).Init();
        if ((FindObjectOfType(typeof(ConfirmPurchase)) as ConfirmPurchase) != null) (FindObjectOfType(typeof(ConfirmPurchase)) as ConfirmPurchase).Init();
        if ((FindObjectOfType(typeof(CustomizeMenu)) as CustomizeMenu) != null) (FindObjectOfType(typeof(CustomizeMenu)) as CustomizeMenu).Init();
        if ((FindObjectOfType(typeof(PlayerCustomization)) as PlayerCustomization) != null) (FindObjectOfType(typeof(PlayerCustomization)) as PlayerCustomization).SetCharacter();
        if ((FindObjectOfType(typeof(UnibillManager)) as UnibillManager) != null) (FindObjectOfType(typeof(UnibillManager)) as UnibillManager).Init();
        if ((FindObjectOfType(typeof(FadeManager)) as FadeManager) != null) (FindObjectOfType(typeof(FadeManager)) as FadeManager).Init();

        // Starts at the campaign length, then drops to the first locked index; e.g. unlocked,
        // unlocked, locked gives 2. This and ShowMenu read LevelManager.instance and
        // MenuManager.instance, so they run after the Init calls above.
        HighestLevelUnlocked = LevelManager.instance.Campaign.Count;
        for (int i = 0; i < LevelManager.instance.Campaign.Count; i++)
        {
            if(!LevelManager.instance.Campaign[i].Unlocked)
            {
                HighestLevelUnlocked = i;
                break;
            }
        }
        

        MenuManager.instance.ShowMenu();

    }

    /// <summary>
    /// Writes each saved field under a key that Load reads back, then saves the player's
    /// customization and the Database, so GameManager.instance.player must exist.
    /// HighestLevelUnlocked, UnlimitedAmmo and WeaponInventory are not written here.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt("CampaignLevel", CampaignLevel);
        PlayerPrefs.SetInt("SoftCurrency", SoftCurrency);
        PlayerPrefs.SetInt("HardCurrency", HardCurrency);
        PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt("Experience", Experience);
        

        PlayerPrefs.SetFloat("AimingSensitivity", AimingSensitivity);

        // PlayerPrefs has no bool type, so flags are stored as 0 or 1.
        PlayerPrefs.SetInt("MuteMusic", System.Convert.ToInt32(MuteMusic));
        PlayerPrefs.SetInt("MuteSound", System.Convert.ToInt32(MuteSound));

        PlayerPrefs.SetInt("YakuzaTokens", YakuzaTokens);
        PlayerPrefs.SetInt("ComptonTokens", ComptonTokens);
        PlayerPrefs.SetInt("CartelTokens", CartelTokens);
        PlayerPrefs.SetInt("RedneckTokens", RedneckTokens);
        PlayerPrefs.SetInt("BodyArmor", BodyArmor);

        PlayerPrefs.SetInt("AskForRatingCounter", AskForRatingCounter);


        GameManager.instance.player.myCustomization.Save();
        Database.instance.Save();
    }

    public void Load()
    {

        // Defaults apply when a key was never saved: level starts at 1, sensitivity at 1.5,
        // everything else at 0.
        CampaignLevel = PlayerPrefs.GetInt("CampaignLevel", 0);
        SoftCurrency = PlayerPrefs.GetInt("SoftCurrency", 0);
        HardCurrency = PlayerPrefs.GetInt("HardCurrency", 0);
        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", 1);
        Experience = PlayerPrefs.GetInt("Experience", 0);
      

        AimingSensitivity = PlayerPrefs.GetFloat("AimingSensitivity", 1.5f);

        MuteMusic = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteMusic", 0));
        MuteSound = System.Convert.ToBoolean(PlayerPrefs.GetInt("MuteSound", 0));

        YakuzaTokens = PlayerPrefs.GetInt("YakuzaTokens", 0);
        ComptonTokens = PlayerPrefs.GetInt("ComptonTokens", 0);
        CartelTokens = PlayerPrefs.GetInt("CartelTokens", 0);
        RedneckTokens = PlayerPrefs.GetInt("RedneckTokens", 0);

        BodyArmor = PlayerPrefs.GetInt("BodyArmor", 0);

        AskForRatingCounter = PlayerPrefs.GetInt("AskForRatingCounter", 0);

        UnlimitedAmmo = true;

        SetWeaponInventory();
    }

    /// <summary>
    /// Clears and refills the list in Database order, so calling it again after an unlock adds no
    /// duplicates. E.g. with weapons 0 and 2 unlocked, the list is [0, 2] and highestWeapon is
    /// Weapons[2].
    /// </summary>
    public void SetWeaponInventory()
    {
        WeaponInventory.Clear();

        for (int i = 0; i < Database.instance.Weapons.Count; i++)
        {
            if (Database.instance.Weapons[i].Unlocked)
            {
                WeaponInventory.Add(i);
                highestWeapon = Database.instance.Weapons[i];
            }
        }
    }

    /// <summary>
    /// Grants at most one level per call and carries the rest: with Experience 130 and target 100,
    /// PlayerLevel rises by one, Experience becomes 30 and 2 hard currency is added, or 10 when the
    /// new level equals MaxLevel. Progress is saved before the level-up screen is shown and new
    /// content is checked.
    /// </summary>
    public void CheckExperience(int target)
    {
        if (Experience >= target)
        {
            PlayerLevel++;
            Experience -= target;
            int currency = (PlayerLevel == MaxLevel ? 10 : 2);
            HardCurrency += currency;
            Save();

            MenuManager.instance.ShowLevelUp(PlayerLevel, currency);

            Database.instance.CheckNewContent();

        }
    }

    /// <summary>
    /// The increase and decrease methods only change the field; call Save to keep the result. Only
    /// the decrease methods play the buy sound.
    /// </summary>
    public void IncreaseHardCurrency(int Amount)
    {
        HardCurrency += Amount;
    }

    public void DecreaseHardCurrency(int Amount)
    {
        HardCurrency -= Amount;
        SoundManager.instance.PlayBuySound();
    }

    public void IncreaseSoftCurrency(int Amount)
    {
        SoftCurrency += Amount;
    }

    public void DecreaseSoftCurrency(int Amount)
    {
        SoftCurrency -= Amount;
        SoundManager.instance.PlayBuySound();
    }

    /// <summary>
    /// Uses its parameter, not the field of the same name. Integer division drops the remainder: 10
    /// gives 3, 2 gives 0.
    /// </summary>
    public int ConvertSoftToHardCurrency(int SoftCurrency)
    {
        return (SoftCurrency / 3);
    }
}
