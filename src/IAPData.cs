/*
 * Holds a purchasable item's prices, quantity and text. When SetOnAwake is set, enabling it passes
 * this object to the first BuyIAP found in the scene.
 */
using UnityEngine;

public class IAPData : MonoBehaviour {

    public string Name;
    public int IAPIndex;
    public int softPrice;
    public int hardPrice;
    public int buyQuantity;
    public string Description;
    public bool SetOnAwake;

    void OnEnable()
    {
        if (SetOnAwake)
            (FindObjectOfType(typeof(BuyIAP)) as BuyIAP).setData(this);
    }
}
