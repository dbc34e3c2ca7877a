/*
 * Checks the gold shop's purchase path. Open plays a round to the results screen, deposits 500
 * gold and opens the shop. Each test then buys a pack and reads three things: the saved "gold"
 * pref, the shown total and the purchase blocker. The static OpenIAB.testPays flag decides whether
 * a purchase answers as paid, so each test puts it back in a finally.
 */
using OnePF;
using UnityEngine;
using Xunit;

// The gold shop, buying through the billing stand-in.
public class GoldMenuTests
{
    static GoldMenu Open()
    {
        Level.Results();
        // The 500 deposited here is the baseline that every assertion below either adds a pack to
        // or expects unchanged.
        Level.Get<BankManager>("BankManager").AddGold(500);
        Level.Tap("BtnResultGold");
        Engine.Run(1f);
        return Level.Get<GoldMenu>("GoldMenu");
    }

    [Fact]
    public void AnUnpaidAnswerLeavesTheBankAndHidesTheBlocker()
    {
        GoldMenu menu = Open();
        Assert.Equal("500", menu.txtGold.text);

        Level.Tap("BtnGold2");

        Assert.Contains("purchaseFailedEvent: not paid: gold_2", Engine.log);
        Assert.False(menu.purchaseBlocker.activeSelf);
        Assert.Equal(500, PlayerPrefs.GetInt("gold"));
    }

    [Theory]
    [InlineData("BtnGold1", 3000)]
    [InlineData("BtnGold2", 6000)]
    [InlineData("BtnGold3", 20000)]
    public void APaidAnswerAddsThePackAndConsumesIt(string button, int gold)
    {
        GoldMenu menu = Open();
        // testPays is static, so leaving it true would make the next test's purchase succeed; the
        // finally restores it even when the tap throws.
        OpenIAB.testPays = true;
        try
        {
            Level.Tap(button);
        }
        finally
        {
            OpenIAB.testPays = false;
        }

        Assert.Equal(500 + gold, PlayerPrefs.GetInt("gold"));
        Assert.Equal((500 + gold).ToString(), menu.txtGold.text);
        Assert.False(menu.purchaseBlocker.activeSelf);
        // errormsg is read by reflection, and "consume success" shows the pack went through the
        // consume step as well as being credited.
        Assert.Equal("consume success", Level.Field<string>(menu, "errormsg"));
    }

    [Fact]
    public void AClosedGoldShopHearsNoPurchase()
    {
        GoldMenu menu = Open();
        Level.Tap("BtnGoldBack");
        Engine.Run(1f);
        Assert.False(menu.gameObject.activeSelf);

        OpenIAB.testPays = true;
        try
        {
            // Buys straight through OpenIAB while the shop is closed; gold must stay at 500, so
            // the closed menu must not credit the answer.
            OpenIAB.purchaseProduct("gold_3");
        }
        finally
        {
            OpenIAB.testPays = false;
        }

        Assert.Equal(500, PlayerPrefs.GetInt("gold"));
    }
}
