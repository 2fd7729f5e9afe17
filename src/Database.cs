/*
 * Keeps the game's item catalogue (weapons with their scopes and muzzles, cosmetics, ammo pools,
 * enemy and player stats) and stores progress in PlayerPrefs. Init publishes the static instance
 * and then runs Load. Load reads each item's state with keys built from the item's position in its
 * list, so reordering a list in the inspector moves saved progress onto other items. Save writes
 * the same keys back, plus IAP use counts held by the WaveManager. Ammo uses two values: Amount is
 * the live count and StartAmount the committed one, which SaveAmmo updates and ResetAmmo restores.
 */
using UnityEngine;
using System.Collections.Generic;

public class Database : MonoBehaviour {

    public static Database instance;
    public Database.CharacterStats PlayerStats;

    public List<Database.AmmoPool> ammoPool = new List<Database.AmmoPool>();

    public List<Weapon> Weapons = new List<Weapon>();
    public List<Scope> Scopes = new List<Scope>();
    public List<Muzzle> Muzzles = new List<Muzzle>();

    public List<CustomizeItem> Clothing = new List<CustomizeItem>();
    public List<CustomizeItem> Hats = new List<CustomizeItem>();
    public List<CustomizeItem> Glasses = new List<CustomizeItem>();

    public List<Database.CharacterStats> Enemies = new List<Database.CharacterStats>();

    public List<int> ExperienceList = new List<int>();

    [System.Serializable]
    public class CharacterStats {
        public string Name;

        public float Health;
        public float MaxHealth;
        public float MoveSpeed;
        public AnimationCurve Difficulty;
        public List<float> HealthList = new List<float>();
        public List<int> WeaponList = new List<int>();
    }

    [System.Serializable]
    public class AmmoPool {
        public string Name;
        public string shopName;
        public Database.AmmoType ammoType;
        public int Amount;
        public int StartAmount;
    }

    public enum WeaponType { Pistol, Machinegun, Rifle, Bazooka };
    public enum AmmoType { mm10_9, mm7_7, gauge10, mm5_56, mm50, mm40, mm80, mm72, mm66 };

    

    /// <summary>
    /// Sets instance before Load, so Database.instance already refers to this object while loading
    /// runs. Load requires Weapons and Clothing to be non-empty, because it forces their first
    /// entries unlocked.
    /// </summary>
    public void Init() {
        instance = this;
        Load();
    }

    /// <summary>
    /// Direct list access: an index outside 0..Count-1 throws instead of returning null, unlike the
    /// by-name overload.
    /// </summary>
    public Weapon GetWeapon(int index) {
        return Weapons[index];
    }

    /// <summary>
    /// Linear search that returns the first weapon whose Name matches exactly, or null when none
    /// does.
    /// </summary>
    public Weapon GetWeapon(string name) {
        for (int i = 0; i < Weapons.Count; i++) {
            if (Weapons[i].Name == name) {
                return Weapons[i];
            }
        }
        return null;
    }

    public Database.CharacterStats GetEnemy(int index) {
        return Enemies[index];
    }

    public Database.CharacterStats GetPlayerStats() {
        return PlayerStats;
    }

    /// <summary>
    /// Returns the first pool of the given type, or null if the type has no pool.
    /// </summary>
    public Database.AmmoPool GetAmmo(Database.AmmoType type) {
        foreach (Database.AmmoPool item in ammoPool) {
            if (item.ammoType == type) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Only the first pool of that type is credited, and a type with no pool is ignored. SaveAmmo
    /// then commits every pool, so a later ResetAmmo keeps the gift. For example, Amount 5 plus 10
    /// gives Amount 15 and StartAmount 15.
    /// </summary>
    public void GiveAmmo(Database.AmmoType ammo, int amount) {
        for (int i = 0; i < ammoPool.Count; i++) {
            if (ammoPool[i].ammoType == ammo) {
                ammoPool[i].Amount += amount;
                SaveAmmo();
                return;
            }
        }
    }

    /// <summary>
    /// Rolls every pool back to the amount last committed by SaveAmmo, discarding ammo spent or
    /// gained since then.
    /// </summary>
    public void ResetAmmo() {
        for (int i = 0; i < ammoPool.Count; i++) {
            ammoPool[i].Amount = ammoPool[i].StartAmount;
        }
    }

    /// <summary>
    /// Commits the live amounts as the new baseline that ResetAmmo returns to.
    /// </summary>
    public void SaveAmmo() {
        for (int i = 0; i < ammoPool.Count; i++) {
            ammoPool[i].StartAmount = ammoPool[i].Amount;
        }
    }

    /// <summary>
    /// Flags only weapons whose LevelRequirement equals the current player level exactly, then
    /// persists the flags through Save.
    /// </summary>
    public void CheckNewContent() {
        for (int i = 0; i < Weapons.Count; i++) {
            if (Weapons[i].LevelRequirement == Account.instance.PlayerLevel) {
                Weapons[i].NewContent = true;
            }
        }
        Save();
    }

    /// <summary>
    /// Each flag is stored as 1 or 0 through Convert.ToInt32, and Load reads it back with
    /// Convert.ToBoolean, where any nonzero value counts as true.
    /// </summary>
    public void Save() {
        for (int i = 0; i < Weapons.Count; i++) {
            PlayerPrefs.SetInt("Weapons" + i + "Unlocked", System.Convert.ToInt32(Weapons[i].Unlocked));
            PlayerPrefs.SetInt("Weapons" + i + "NewContent", System.Convert.ToInt32(Weapons[i].NewContent));
            PlayerPrefs.SetInt("Weapons" + i + "DamageUpgrade", Weapons[i].DamageUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "ClipSizeUpgrade", Weapons[i].ClipSizeUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "SpeedUpgrade", Weapons[i].SpeedUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "ReloadTimeUpgrade", Weapons[i].ReloadTimeUpgrade);
            PlayerPrefs.SetInt("Weapons" + i + "equipedScope", Weapons[i].equipedScope);
            PlayerPrefs.SetInt("Weapons" + i + "equipedMuzzle", Weapons[i].equipedMuzzle);
            // Attachment keys use the "Weapon" prefix while weapon keys use "Weapons"; Load reads
            // the same strings, so both must change together.
            for (int j = 0; j < Weapons[i].allmyScopes.Count; j++) {
                PlayerPrefs.SetInt("Weapon" + i + "Scope" + j + "Unlocked", System.Convert.ToInt32(Weapons[i].allmyScopes[j].Unlocked));
            }
            for (int j = 0; j < Weapons[i].allmyMuzzles.Count; j++) {
                PlayerPrefs.SetInt("Weapon" + i + "Muzzle" + j + "Unlocked", System.Convert.ToInt32(Weapons[i].allmyMuzzles[j].Unlocked));
            }
            
        }
        for (int i = 0; i < Clothing.Count; i++) {
            PlayerPrefs.SetInt("Clothing" + i + "Unlocked", System.Convert.ToInt32(Clothing[i].Unlocked));
        }
        for (int i = 0; i < Hats.Count; i++) {
            PlayerPrefs.SetInt("Hats" + i + "Unlocked", System.Convert.ToInt32(Hats[i].Unlocked));
        }
        for (int i = 0; i < Glasses.Count; i++) {
            PlayerPrefs.SetInt("Glasses" + i + "Unlocked", System.Convert.ToInt32(Glasses[i].Unlocked));
        }
        // Reads the IAP counters through WaveManager.instance, so that static must already be set
        // whenever Save runs.
        for (int i = 0; i < WaveManager.instance.iapfunctions.IAPuses.Length; i++) {
            PlayerPrefs.SetInt("IAP" + i + "Uses", WaveManager.instance.iapfunctions.IAPuses[i]);
        }

        // Writes StartAmount, the value committed by the previous SaveAmmo, and only afterwards
        // commits the current Amount.
        for (int i = 0; i < ammoPool.Count; i++) {
            PlayerPrefs.SetInt("ammoPool" + i + "Amount", ammoPool[i].StartAmount);
        }
        SaveAmmo();
    }

    /// <summary>
    /// Keys that were never written read as 0, so a fresh install starts with everything locked,
    /// every upgrade at 0 and attachment index 0 equipped.
    /// </summary>
    public void Load() {
        for (int i = 0; i < Weapons.Count; i++) {
            Weapons[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Weapons" + i + "Unlocked", 0));
            Weapons[i].NewContent = System.Convert.ToBoolean(PlayerPrefs.GetInt("Weapons" + i + "NewContent", 0));
            Weapons[i].DamageUpgrade = PlayerPrefs.GetInt("Weapons" + i + "DamageUpgrade", 0);
            Weapons[i].ClipSizeUpgrade = PlayerPrefs.GetInt("Weapons" + i + "ClipSizeUpgrade", 0);
            Weapons[i].SpeedUpgrade = PlayerPrefs.GetInt("Weapons" + i + "SpeedUpgrade", 0);
            Weapons[i].ReloadTimeUpgrade = PlayerPrefs.GetInt("Weapons" + i + "ReloadTimeUpgrade", 0);
            Weapons[i].equipedScope = PlayerPrefs.GetInt("Weapons" + i + "equipedScope", 0);
            Weapons[i].equipedMuzzle = PlayerPrefs.GetInt("Weapons" + i + "equipedMuzzle", 0);

            for (int j = 0; j < Weapons[i].allmyScopes.Count; j++) {
                Weapons[i].allmyScopes[j].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Weapon" + i + "Scope" + j + "Unlocked", 0));
            }
            for (int j = 0; j < Weapons[i].allmyMuzzles.Count; j++) {
                Weapons[i].allmyMuzzles[j].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Weapon" + i + "Muzzle" + j + "Unlocked", 0));
            }
        }

        // The first weapon is unlocked on every load, whatever the stored value says.
        Weapons[0].Unlocked = true;

        for (int i = 0; i < Clothing.Count; i++) {
            Clothing[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Clothing" + i + "Unlocked", 0));
        }

        // The first clothing item is forced unlocked in the same way; hats and glasses have no
        // such default.
        Clothing[0].Unlocked = true;

        for (int i = 0; i < Hats.Count; i++) {
            Hats[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Hats" + i + "Unlocked", 0));
        }
        for (int i = 0; i < Glasses.Count; i++) {
            Glasses[i].Unlocked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Glasses" + i + "Unlocked", 0));
        }

        // Finds the WaveManager with a scene search rather than its static instance, and writes
        // the saved IAP counts into its array.
        WaveManager waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;

        for (int i = 0; i < waveManager.iapfunctions.IAPuses.Length; i++) {
            waveManager.iapfunctions.IAPuses[i] = PlayerPrefs.GetInt("IAP" + i + "Uses", 0);
        }
    }

}
