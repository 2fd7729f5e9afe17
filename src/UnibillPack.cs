/*
 * One purchasable currency pack. InitiatePurchase hands it to UnibillManager; once the store
 * reports the matching item, CompletePurchase adds Reward to hard currency, refreshes the top bar
 * and saves both Account and Database.
 */
using UnityEngine;

public class UnibillPack : MonoBehaviour
{
    public string ID;
    public float       Price;
    public int        Reward;
    public string CallToActionText;
    public string PromotionalText;

    public Sprite sprite;

    public void InitiatePurchase()
    {
        UnibillManager.instance.BuyPack(this); 
    }

    public void CompletePurchase()
    {
        Account.instance.HardCurrency += Reward;
        MenuManager.instance.UpdateTopbar();
        Account.instance.Save();
        Database.instance.Save();
    }
}
