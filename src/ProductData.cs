/*
 * Holds the image and text fields that ProductContent.SetData fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductData : MonoBehaviour 
{
	public Image imageLocation;

	public Text nameText;
	public Text starsValue;
	public Text PowerValue;
    public Text DiscountText;
	
}
