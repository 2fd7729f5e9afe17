/*
 * Holds Inspector-assigned references for one purchasable entry's UI: price labels and buttons for
 * each currency, lock-state panels, token icons and a level-requirement label. It has no behaviour
 * of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BuyButton : MonoBehaviour {

    public Text SoftCost;
    public Text HardCost;
    public Text tokenCost;

    public GameObject SoftButton;
    public GameObject HardButton;
    public GameObject tokenButton;

    public GameObject Locked;
    public GameObject NotLocked;
    public GameObject Bought;
    public List<GameObject> TokenIcons = new List<GameObject>();

    public Button SoftButtonComponent;

    public Text LevelRequirementText;

}
