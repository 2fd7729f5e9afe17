/*
 * Runs a confirm-and-pay dialog shared by shop screens. A caller starts it with HandlePayment for
 * soft or hard currency, or with HandleTokens for one of four token balances. Each of these stores
 * the amount, the currency and the completion callback in fields, compares the matching Account
 * balance with the amount to pick the enough or not-enough panel, and fades the dialog in.
 * ProcessPayment subtracts the stored amount from the stored currency, invokes the callback,
 * refreshes the top bar, saves the account and fades the dialog out. The Close methods fade it out
 * without charging.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ConfirmPurchase : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init, and callers reach the dialog only through this reference, so Init must run
    /// before any purchase.
    /// </summary>
    public static ConfirmPurchase instance = null;

    /// <summary>
    /// Supplied by the caller and run by ProcessPayment once the charge has been applied.
    /// </summary>
    private System.Action onPurchaseComplete;
    /// <summary>
    /// Selects the token branch in ProcessPayment. It is reset on every exit path so that a later
    /// currency purchase is not charged in tokens.
    /// </summary>
    private bool withTokens;
    private int Amount;
    private int TokenID;
    /// <summary>
    /// Chooses soft over hard currency when the payment is not in tokens.
    /// </summary>
    private bool withSoft = true;

    public GameObject ConfirmPurchaseScreen;
    public GameObject EnoughCurrencyScreen;
    public Text AmountLabel;
    public GameObject SoftIcon;
    public GameObject HardIcon;
    public GameObject NotEnoughSoft;
    public GameObject NotEnoughHard;
    public GameObject NotEnoughCurrencyScreen;

    public List<GameObject> Tokens = new List<GameObject>();

    public void Init()
    {
        instance = this;
        ConfirmPurchaseScreen.SetActive(false);
    }

    public void HandlePayment(int amount, bool soft, System.Action onComplete)
    {
        withTokens = false;
        Amount = amount;
        withSoft = soft;
        onPurchaseComplete = onComplete;

        int balance = soft ? Account.instance.SoftCurrency : Account.instance.HardCurrency;

        // An equal balance and price counts as enough: a balance of 100 against a price of 100
        // gives 0, which passes.
        if (balance - amount < 0)
            NotEnoughCurrency();
        else
            EnoughCurrency();

        FadeManager.instance.DoFade(null, ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null);
    }

    public void HandleTokens(int token, int amount, System.Action onComplete)
    {
        withTokens = true;
        Amount = amount;
        onPurchaseComplete = onComplete;

        // Token ids 0 to 3 map to the four Account token balances. Any other id skips both panel
        // setups, leaving the panels as they were, and the dialog still fades in.
        bool knownToken = true;
        int balance = 0;

        switch (token)
        {
            case 0:
                balance = Account.instance.YakuzaTokens;
                break;
            case 1:
                balance = Account.instance.ComptonTokens;
                break;
            case 2:
                balance = Account.instance.RedneckTokens;
                break;
            case 3:
                balance = Account.instance.CartelTokens;
                break;
            default:
                knownToken = false;
                break;
        }

        if (knownToken)
        {
            if (balance - amount < 0)
                NotEnoughCurrency();
            else
                EnoughTokens(token);
        }

        // Stored for ProcessPayment, which switches on the same ids to pick the balance to reduce.
        TokenID = token;
        FadeManager.instance.DoFade(null, ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null);
    }

    private void EnoughTokens(int token)
    {
        AmountLabel.text = MenuManager.instance.ConvertToSortedString(Amount);

        SoftIcon.SetActive(false);
        HardIcon.SetActive(false);
        HideTokenIcons();
        // Tokens is indexed by token id, so the list order must match the switch in HandleTokens.
        Tokens[token].SetActive(true);

        NotEnoughCurrencyScreen.SetActive(false);
        EnoughCurrencyScreen.SetActive(true);
    }

    private void EnoughCurrency()
    {
        AmountLabel.text = MenuManager.instance.ConvertToSortedString(Amount);

        SoftIcon.SetActive(withSoft);
        HardIcon.SetActive(!withSoft);
        HideTokenIcons();

        NotEnoughCurrencyScreen.SetActive(false);
        EnoughCurrencyScreen.SetActive(true);
    }

    private void HideTokenIcons()
    {
        foreach (GameObject icon in Tokens)
        {
            icon.SetActive(false);
        }
    }

    public void CloseEnoughCurrency()
    {
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null, null);
        withTokens = false;
    }

    private void NotEnoughCurrency()
    {
        NotEnoughCurrencyScreen.SetActive(true);
        EnoughCurrencyScreen.SetActive(false);
        withTokens = false;
    }

    public void CloseNotEnoughCurrency()
    {
        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null, null);
        withTokens = false;
    }

    public void ProcessPayment()
    {
        if (withTokens)
        {
            switch (TokenID)
            {
                case 0:
                    // No balance check happens here; the amount was checked when the dialog
                    // opened.
                    Account.instance.YakuzaTokens -= Amount;
                    break;
                case 1:
                    Account.instance.ComptonTokens -= Amount;
                    break;
                case 2:
                    Account.instance.RedneckTokens -= Amount;
                    break;
                case 3:
                    Account.instance.CartelTokens -= Amount;
                    break;
            }
            withTokens = false;
        }
        else if (withSoft)
        {
            Account.instance.SoftCurrency -= Amount;
        }
        else
        {
            Account.instance.HardCurrency -= Amount;
        }

        // Account.instance.Save runs after the callback, so anything the callback changes on
        // Account is saved together with the reduced balance.
        onPurchaseComplete.Invoke();
        MenuManager.instance.UpdateTopbar();
        Account.instance.Save();

        FadeManager.instance.DoFade(ConfirmPurchaseScreen.GetComponent<CanvasGroup>(), null, null);
        withTokens = false;
    }
}
