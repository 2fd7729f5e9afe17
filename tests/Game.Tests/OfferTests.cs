/*
 * Checks the starter pack's screen text on the main menu, where 4800 cut by 25% gives 3600. It
 * then clicks the buy button with Console.Error captured, so the product actions' log lines can be
 * asserted. The finally block restores the writer even if the click throws.
 */
using System;
using System.IO;
using Xunit;

public class OfferTests
{
    [Fact]
    public void TheMainMenuShowsTheOfferAndItsBuyButtonRunsTheProductActions()
    {
        Play.Start();
        Assert.Contains("headerTextLeft: Starter Pack\ntimeLeftTime: 24\noldPrice: 4800\nnewPrice: 3600\nTimeLeftText: Time left (hours):\n", Play.Screen);
        Assert.Contains("nameText: Sniper 3\nstarsValue: 3\nPowerValue: 30\nDiscountText: 25\n", Play.Screen);
        Assert.Contains("nameText: Nukes x3\nstarsValue: 1\nPowerValue: 10\nDiscountText: 25\n", Play.Screen);

        TextWriter log = Console.Error;
        StringWriter written = new StringWriter();
        Console.SetError(written);
        try
        {
            Play.Run("ComboOffer(Clone).BuyButton");
        }
        finally
        {
            Console.SetError(log);
        }
        Assert.Contains("weapon Unlocked", written.ToString());
        Assert.Contains("add IAPS", written.ToString());
    }
}
