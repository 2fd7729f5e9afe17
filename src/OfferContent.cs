/*
 * Describes one offer and its products and ties them to an instantiated offer prefab. SetRef
 * stores the prefab's OfferData, takes its product container and registers this object for the buy
 * button; SetData then writes headers, expiry display and summed prices to that prefab. When the
 * prefab's buy button is pressed, OnPurchaseSuccess runs each product's action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class OfferContent {

    public string Name;
    public Transform ProductContainer;
    public List<ProductContent> CollectedProducts = new List<ProductContent>();

    public GameObject myGOref;
    public OfferData myData;

    public string headerLeft;
    public string headerRight;

    public bool offerExpires;
    public float timeLengthHours;

    public bool newOffer;

    public string aboutMessage;

    int totalOld;
    int totalNew;


	public void SetRef (GameObject myRef)
    {
        myGOref = myRef;
        myData = myRef.GetComponent<OfferData>();
        ProductContainer = myData.productContainter;
        myData.SetCallBackRef(this);
    }
	
    /// <summary>
    /// Product action types without a case are skipped.
    /// </summary>
    public void OnPurchaseSuccess()
    {
        foreach (ProductContent prod in CollectedProducts)
        {
            switch (prod.myAction)
            {
                case ProductActionType.UnlockWeapon:
                    prod.UnlockWeapon();
                    break;
                case ProductActionType.UnlockScope:
                    prod.UnlockScope();
                    break;
                case ProductActionType.UnlockMuzzle:
                    prod.UnlockMuzzle();
                    break;
                case ProductActionType.AddIAP:
                    prod.AddIAPS();
                    break;
                default:
                    break;
            }
        }
    }

    public void SetData()
    {
        // Does nothing until SetRef has supplied the OfferData.
        if (myData != null)
        {
            myData.headerTextRight.GetComponent<Text>().text = headerRight;
            myData.headerTextLeft.GetComponent<Text>().text = headerLeft;

            // An expiring offer shows its time-left text in place of the right header; otherwise
            // the header shows and the time text is hidden.
            myData.TimeLeftText.gameObject.SetActive(offerExpires);
            myData.headerTextRight.gameObject.SetActive(!offerExpires);
            myData.timeLeftTime.GetComponent<Text>().text = timeLengthHours.ToString();

            SetMoney();
        }
    }

    void SetMoney()
    {
       // Totals reset first so repeated calls do not accumulate; e.g. products priced 100 to 80
       // and 50 to 40 show 150 and 120.
       totalOld = 0;
       totalNew = 0;

        for (int i = 0; i < CollectedProducts.Count; i++)
        {
            totalOld += CollectedProducts[i].oldPrice;
            totalNew += CollectedProducts[i].newPrice;
        }

        myData.oldPrice.GetComponent<Text>().text = totalOld.ToString();
        myData.newPrice.GetComponent<Text>().text = totalNew.ToString();
    }
}
