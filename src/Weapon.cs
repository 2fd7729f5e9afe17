/*
 * Holds one weapon's inspector configuration: firing stats, audio, shop pricing, upgrade ranges,
 * and the scopes and muzzles it can mount. Database saves and loads Unlocked, NewContent, the four
 * upgrade counters, both equipped indices and each attachment's Unlocked flag. It keys them by the
 * weapon's position in Database.Weapons, not by myIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon : MonoBehaviour {

    public string Name;
    public string NameIngame;
    public string SubnameIngame;

    [Header("Weapon stats")]
    public float FireRate;
    public float SwaySpeed;
    public float SwayGravity;
    public float RecoilPower;
    public int ClipSize;
    /// <summary>
    /// NonSerialized, so Unity neither saves nor shows it; the current clip exists only at runtime.
    /// </summary>
    [System.NonSerialized]
    public int CurrentClip;
    public float ReloadSpeed;

    [Header("Properties")]
    public Sprite Icon;
    public int myIndex;
    public Database.AmmoType ammoType;
    public WeaponItem MenuModel;

    [Header("Audio")]
    public AudioSource audio;
    public bool OneShotAudio;
    public AudioSource ReloadSound;
    public AudioSource HitSound;
    public AnimationClip animation;

    [Header("Shop")]
    public bool Unlocked;
    public bool NewContent;
    public int SoftPrice;
    public int HardPrice;
    public int TokenPrice;
    public int TokenID;
    public int LevelRequirement;
    public float Stars;
    public int equipedScope;
    public int equipedMuzzle;

    [Header("Upgrade Values")]
    public int ClipSizeStart, ClipSizeEnd;
    public float SpeedStart, SpeedEnd;
    public float ReloadTimeStart, ReloadTimeEnd;

    [Header("Upgrade Counters")]
    public int DamageUpgrade;
    public int ClipSizeUpgrade;
    public int SpeedUpgrade;
    public int ReloadTimeUpgrade;

    [Header("Upgrade Costs")]
    public int FullUpgradeGoldPrice;

    [Header("Atachments")]
    public List<Scope> allmyScopes = new List<Scope>();
    public List<Muzzle> allmyMuzzles = new List<Muzzle>();

    public List<int> UpgradePrices = new List<int>();
}
