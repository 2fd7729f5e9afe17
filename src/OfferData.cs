/*
 * Holds the UI references of an offer prefab and forwards its buy button to the OfferContent
 * registered through SetCallBackRef.
 */
using UnityEngine;

public class OfferData : MonoBehaviour 
{
	public Transform headerTextRight;
	public Transform headerTextLeft;
    public Transform TimeLeftText;

    public Transform timeLeftTime;

	public Transform productContainter;

    public Transform oldPrice;
    public Transform newPrice;

    public OfferContent myContent;

    public void SetCallBackRef(OfferContent contentRef)
    {
        myContent = contentRef;
    }

    /// <summary>
    /// Needs SetCallBackRef to have run first; myContent is otherwise unset.
    /// </summary>
    public void BuyButton()
    {
        myContent.OnPurchaseSuccess();
    }

}
