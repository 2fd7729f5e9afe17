/*
 * Shows one consumable offer and buys it through the shared confirmation dialog. setData fills the
 * labels from an IAPData record and hides the soft-currency button for negative soft prices.
 * buyButtonIAP hands the chosen price to ConfirmPurchase with IncreaseIAP as the completion
 * callback. IncreaseIAP then adds the pack quantity to the owned count in iapFunctions.IAPuses,
 * refreshes the labels through setData, saves, and logs an analytics event for the currency used.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyIAP : MonoBehaviour
{

    public IAPFunctions iapFunctions;

    public Text Description;
    public Text IAPName;

    public GameObject SoftButton;
    public Text softText;
    public Text hardText;
    public Text inPossession;
    public Text buyQuantity;

    public int currIndex;
    public int currQuantity;

    IAPData myData;

    /// <summary>
    /// Remembered by buyButtonIAP so that the later IncreaseIAP callback can log which currency
    /// paid.
    /// </summary>
    bool buyWithSoft = false;

    public void MakeChildrenInteractable()
    {
        foreach (Transform child in gameObject.transform)
        {
            // Each direct child is expected to carry a Button component.
            child.GetComponent<Button>().interactable = true;
        }
    }


    public void setData(IAPData _myData = null)
    {
        // A null argument leaves the previous data and labels untouched.
        if(_myData == null)
            return;

        myData = _myData;

        currIndex = myData.IAPIndex;
        currQuantity = myData.buyQuantity;

        inPossession.text = ("You already own " + iapFunctions.IAPuses[currIndex].ToString() + " of these.");

        IAPName.text = (iapFunctions.IAPTitle[myData.IAPIndex]);
        Description.text = (myData.Description);
        buyQuantity.text = ("BUY x" + myData.buyQuantity.ToString());


        // A negative soft price marks the offer as hard-currency only; a price of zero still shows
        // the soft button.
        if(myData.softPrice < 0)
        {
            SoftButton.gameObject.SetActive(false);
        }
        else
        {
            SoftButton.gameObject.SetActive(true);
        }

        softText.text = MenuManager.instance.ConvertToSortedString(myData.softPrice);
        hardText.text = MenuManager.instance.ConvertToSortedString(myData.hardPrice);
    }

    public void buyButtonIAP(bool withSoft)
    {
        int Amount = withSoft ? myData.softPrice : myData.hardPrice;
        buyWithSoft = withSoft;
        ConfirmPurchase.instance.HandlePayment(Amount, withSoft, IncreaseIAP);
    }

    public void IncreaseIAP()
    {
        // currQuantity was copied from myData.buyQuantity in setData, so a pack of 5 raises an
        // owned count of 3 to 8.
        iapFunctions.IAPuses[currIndex] += currQuantity;
        setData(myData);
        Database.instance.Save();

        if (buyWithSoft)
        {
            GoogleAnalyticsV3.instance.LogEvent("Bought IAP with Soft Currency", myData.Name);
        }
        else
        {
            GoogleAnalyticsV3.instance.LogEvent("Bought IAP with Hard Currency", myData.Name);
        }

    }


}
