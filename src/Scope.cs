/*
 * Inspector data for one scope attachment: crosshair sprite, zoom level, and shop unlock and price
 * fields.
 */
using UnityEngine;

public class Scope : MonoBehaviour {

    [Header("Scope")]
    public string name;
    public Sprite crosshair;
    public float zoomLevel;


    [Header("Shop")]
    public bool Unlocked;
    public bool NewContent;
    public int SoftPrice;
    public int HardPrice;
    public int LevelRequirement;
    public float Stars;
}
