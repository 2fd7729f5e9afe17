/*
 * Describes one product inside an offer and writes its picture, name, values and discount to an
 * instantiated product prefab. SetRef stores the prefab's ProductData, and SetData fills it only
 * after that; OfferContent reads the prices and action when summing and on purchase.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ProductContent {

	public string productName;

	public float starAmount;
	public float powerAmount;

	public Sprite productPic;

	public int oldPrice;
	public int newPrice;
	public bool expanded;

	public GameObject myGOref;
	public ProductData myData;

    public ProductActionType myAction;

    public Weapon myWeapon;

    [Tooltip("0 = nuke,1 = gotcha (r3try),2 = ExplosiveAmmo,3 = headstart,4 = Scoremultiplier")]
    public int IAPIndex;
    public int IAPAmount;

    public int ScopeIndex;

    public int MuzzleIndex;

    private void CreateCallBack()
    {
    }

	public void SetRef (GameObject myRef)
	{
		myGOref = myRef;
		myData = myRef.GetComponent<ProductData>();
	}

	public void SetData()
	{
        if (myData != null)
        {
            Debug.Log("if this shows, values have changed");
            myData.imageLocation.sprite = productPic;
            myData.nameText.text = productName;
            myData.starsValue.text = starAmount.ToString();
            myData.PowerValue.text = powerAmount.ToString();
            // Discount is the price drop as a percentage of oldPrice: old 200 and new 150 give 0.5
            // per unit times 50, shown as 25.
            float percentage = 100f / oldPrice;
            myData.DiscountText.text = ((oldPrice - newPrice) * percentage).ToString();
        }
	}

    public void UnlockWeapon()
    {
        Debug.Log("weapon Unlocked");
    }

    public void UnlockMuzzle()
    {
        Debug.Log("unlock muzzle");
    }

    public void UnlockScope()
    {
        Debug.Log("unlock scope");
    }

    public void AddIAPS()
    {
        Debug.Log("add IAPS");
    }
	
}
