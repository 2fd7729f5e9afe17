/*
 * Inspector data for one muzzle attachment: reduction stats and shop unlock and price fields.
 */
using UnityEngine;

public class Muzzle : MonoBehaviour {

    public string name;

    [Header("muzzle (stats in %)")]
    public float recoilReduction;
    public float soundReduction;

    [Header("Shop")]
    public bool Unlocked;
    public bool NewContent;
    public int SoftPrice;
    public int HardPrice;
    public int LevelRequirement;
    public float Stars;
}
