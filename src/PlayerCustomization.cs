/*
 * Stores the equipped clothing, weapon, scope and muzzle indices and applies them to the day and
 * night character models. SetCharacter loads the four indices from PlayerPrefs, each defaulting to
 * 0, and then applies the weapon before the clothing. Save writes the same four keys back.
 * SetScope and SetMuzzle only store an index, which takes effect on the next SetWeapon call.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCustomization : MonoBehaviour {
    public int EquippedClothing;
    public List<Texture2D> Skins = new List<Texture2D>();

    public int EquippedWeapon;
    public List<GameObject> Weapons = new List<GameObject>();
    public List<GameObject> NightWeapons = new List<GameObject>();

    public int EquippedScope;
    public int EquippedMuzzle;

    public Material playerMaterial;
    public GameObject curWeapon;

    public Material nightMaterial;
    public GameObject DayCharacter;
    public GameObject NightCharacter;

    public void SetCharacter() {
        Load();
        CustomizeCharacter(EquippedClothing, EquippedWeapon);
    }

    public void CustomizeCharacter(int Clothing, int Weapon) {
        SetWeapon(Weapon);
        SetClothing(Clothing);
    }

    public void SetNight(bool state) {
        // Exactly one of the two character models is active: the night one when state is true.
        DayCharacter.SetActive(!state);
        NightCharacter.SetActive(state);
    }

    public void SetClothing(int Clothing) {
        // The day and night materials share one skin texture, so the index has to be within Skins.
        playerMaterial.mainTexture = Skins[Clothing];
        nightMaterial.mainTexture = Skins[Clothing];
    }
    public void SetMuzzle(int Muzzle) {
        EquippedMuzzle = Muzzle;
    }

    public void SetScope(int Scope) {
        EquippedScope = Scope;
    }

    public void SetWeapon(int Weapon) {
        // Every day and night weapon model is hidden first, so only the chosen one from each list
        // stays active. Both lists need an entry at the given index.
        foreach(GameObject weapon in Weapons) {
            weapon.SetActive(false);
        }
        foreach(GameObject weapon in NightWeapons) {
            weapon.SetActive(false);
        }
        EquippedWeapon = Weapon;
        curWeapon = Weapons[Weapon];
        curWeapon.SetActive(true);

        NightWeapons[Weapon].SetActive(true);

        // Scope and muzzle are applied to the day weapon model only.
        curWeapon.GetComponent<WeaponAttachments>().SetAttachments(EquippedScope, EquippedMuzzle);
    }

    public void Save() {
        PlayerPrefs.SetInt("EquippedClothing", EquippedClothing);
        PlayerPrefs.SetInt("EquippedWeapon", EquippedWeapon);
        PlayerPrefs.SetInt("EquippedScope", EquippedScope);
        PlayerPrefs.SetInt("EquippedMuzzle", EquippedMuzzle);
    }

    public void Load() {
        EquippedClothing = PlayerPrefs.GetInt("EquippedClothing", 0);
        EquippedWeapon = PlayerPrefs.GetInt("EquippedWeapon", 0);
        EquippedScope = PlayerPrefs.GetInt("EquippedScope", 0);
        EquippedMuzzle = PlayerPrefs.GetInt("EquippedMuzzle", 0);
    }
}
