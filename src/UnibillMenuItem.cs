/*
 * Shop entry that fills its price, reward, icon and promotional texts from the assigned
 * UnibillPack every time it is enabled, and starts that pack's purchase when clicked. The
 * promotional container is hidden only when the call-to-action text is empty; the promotional text
 * is set either way.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnibillMenuItem : MonoBehaviour
{
    public UnibillPack myPack;
    public Text       Price;
    public Text       Reward;
    public Image      Icon;
    public GameObject PromotionalContainer;
    public Text PromotionalText;
    public Text CallToActionText;

    void OnEnable()
    {
        Price.text = myPack.Price.ToString();
        Reward.text = MenuManager.instance.ConvertToSortedString(myPack.Reward);
        Icon.sprite = myPack.sprite;
        if (myPack.CallToActionText == string.Empty)
        {
            PromotionalContainer.SetActive(false);
        }
        else
        {
            CallToActionText.text = myPack.CallToActionText;
        }
        PromotionalText.text = myPack.PromotionalText;
    }

    public void OnClick()
    {
        myPack.InitiatePurchase();
    }
}
