/*
 * Builds the offer UI from OfferContent entries set up in the inspector: each offer gets an
 * instance of the chosen prefab, its products get product prefabs inside it, and the offers are
 * then placed side by side.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialOfferManager : MonoBehaviour {

	public GameObject ComboOfferPrefab;
	public GameObject PopUpOfferPrefab;
    public GameObject ProductPrefab;

    public Transform OfferContainer;

    public enum OfferType { ComboOffer, Popup }
    public OfferType myOfferType;

	public List<OfferContent> CollectedOffers = new List<OfferContent>();
    public List<OfferContent> CurrentOffers = new List<OfferContent>();

    /// <summary>
    /// Builds each collected offer from the prefab of myOfferType, with its products, then lays
    /// the offers out.
    /// </summary>
    void Start()
    {
        GameObject offerPrefab = (myOfferType == OfferType.ComboOffer) ? ComboOfferPrefab : PopUpOfferPrefab;
        foreach (OfferContent offer in CollectedOffers)
        {
            GameObject offerGO = Instantiate(offerPrefab);
            // false keeps the prefab's local layout instead of its world position.
            offerGO.transform.SetParent(OfferContainer, false);
            // SetRef must run before the product loop, because it sets offer.ProductContainer that
            // the products are parented to.
            offer.SetRef(offerGO);

            foreach (ProductContent product in offer.CollectedProducts)
            {
                GameObject productGO = Instantiate(ProductPrefab);
                productGO.transform.SetParent(offer.ProductContainer, false);
                product.SetRef(productGO);
                product.SetData();
            }
            offer.SetData();
        }
        SetOfferTransforms();
    }

	public void SetOfferTransforms ()
    {
        for (int i = 0; i < CollectedOffers.Count; i++)
        {
            // Offers are 400 units apart starting at x 200: index 0 at 200, index 1 at 600.
            CollectedOffers[i].myGOref.GetComponent<RectTransform>().anchoredPosition = new Vector2(400 * i+200, 0);
            CollectedOffers[i].myGOref.GetComponent<RectTransform>().localScale = new Vector2(1,1);
        }
	}
	
}
