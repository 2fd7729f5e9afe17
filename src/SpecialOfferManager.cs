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
	


	public void SetOfferTransforms ()
    {
        for (int i = 0; i < CollectedOffers.Count; i++)
        {
            CollectedOffers[i].myGOref.GetComponent<RectTransform>().anchoredPosition = new Vector2(400 * i+200, 0);
            CollectedOffers[i].myGOref.GetComponent<RectTransform>().localScale = new Vector2(1,1);
        }
	}
	
}
