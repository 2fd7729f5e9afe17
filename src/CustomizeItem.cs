/*
 * Describes one cosmetic shop entry; Database saves only its Unlocked flag, keyed by list
 * position.
 */
using UnityEngine;

public class CustomizeItem : MonoBehaviour {

    public string Name;
    public bool Unlocked;
    public int SoftPrice;
    public int HardPrice;

    public int Index;

    public WeaponItem MenuModel;
    public Sprite MenuIcon;

    public Material MenuMaterial;

}
