/*
 * Buys ingredient bags in the shop after a round. OpenShop plays past the round's end, deposits
 * the given gold and goes from the results catalog to the market; Stock sums every secret's
 * currAmount. A purchase must take its price from the saved gold, show the bag's cards, and add
 * exactly those cards to the stock and to each secret's pref. With too little gold the shop shows
 * its alert and nothing changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The ingredient shop, opened from the results screen's catalog through its market button.
public class ShopTests
{
    static IngrShopMenu OpenShop(int gold)
    {
        Level.StartRound();
        // Runs past the round's end so the results screen offers the catalog button.
        Engine.Run(35f);
        Level.Get<BankManager>("BankManager").AddGold(gold);
        Level.Tap("BtnResultCatalog");
        Engine.Run(1f);
        Level.Tap("BtnCatalogMarket");
        Engine.Run(1f);
        return Level.Get<IngrShopMenu>("IngrShopMenu");
    }

    static int Stock()
    {
        return Level.Get<IngrManager>("IngredientManager").secrets.Sum(s => s.currAmount);
    }

    [Theory]
    [InlineData(1, 150, 3, "food_get_top1")]
    [InlineData(2, 300, 6, "food_get_top3")]
    [InlineData(3, 600, 3, "food_get_top2")]
    [InlineData(4, 600, 1, "food_get_top4")]
    public void ABagBoughtSpendsItsPriceAndStocksTheCardsShown(int bag, int price, int count, string icon)
    {
        IngrShopMenu shop = OpenShop(1000);
        Assert.Equal("1000", shop.txtGold.text);

        Level.Tap("BtnBag" + bag);
        Engine.Run(3f);

        Assert.Equal(1000 - price, PlayerPrefs.GetInt("gold"));
        Assert.Equal((1000 - price).ToString(), shop.txtGold.text);
        Assert.False(shop.shop.activeSelf);
        Assert.Equal(icon, shop.breadPanel.topPackage.sprite.name);
        Assert.Contains("audio: open_box", Engine.log);
        Sprite[] cards = shop.breadPanel.bread.GetComponentsInChildren<GiftMenuItem>().Select(c => c.GetComponent<Image>().sprite).ToArray();
        // The number of cards also has to match the open_ingr sounds logged.
        Assert.Equal(count, cards.Length);
        Assert.Equal(count, Engine.log.Count(l => l == "audio: open_ingr"));
        // The stock starts at 0 in these tests, so its total equals the number of cards shown.
        Assert.Equal(count, Stock());
        // Each distinct card's pref must equal how many times it was shown; a card shown twice
        // saves 2.
        Assert.All(cards.Distinct(), s => Assert.Equal(cards.Count(c => c == s), PlayerPrefs.GetInt("secret" + s.name)));
        // Bags 1 to 3 give a first pack once: no secret twice.
        Assert.Equal(bag < 4, PlayerPrefs.HasKey("firstpack"));
        if (bag < 4)
        {
            Assert.Equal(count, cards.Distinct().Count());
        }
    }

    [Theory]
    [InlineData(1, 149)]
    [InlineData(4, 599)]
    public void TooLittleGoldShowsTheAlertAndSpendsNothing(int bag, int gold)
    {
        IngrShopMenu shop = OpenShop(gold);

        Level.Tap("BtnBag" + bag);
        Engine.Run(1f);

        Assert.Equal(gold, PlayerPrefs.GetInt("gold"));
        // 149 and 599 are one below the prices of bags 1 and 4, the boundary just short of
        // affording them.
        Assert.Equal(0, Stock());
        Assert.True(shop.shop.activeSelf);
        Assert.Equal("Gold Alert", shop.alert.txtTitle.text);
        Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Alert.NoGold"), shop.alert.txtMessage.text);
        Assert.Contains("audio: alert", Engine.log);

        Level.Tap("BtnAlertOk");
        Engine.Run(1f);
        Assert.False(shop.alert.gameObject.activeSelf);
        Assert.True(shop.gameObject.activeSelf);
    }

    [Fact]
    public void BackClosesThePackAndTheCatalogRecountsTheStock()
    {
        IngrShopMenu shop = OpenShop(300);
        Level.Tap("BtnBag2");
        Engine.Run(3f);

        Level.Tap("BtnBreadOk");
        Engine.Run(1f);

        Assert.False(shop.gameObject.activeSelf);
        Assert.True(shop.shop.activeSelf);
        Assert.False(shop.openAnimation.activeSelf);
        Assert.False(shop.breadPanel.gameObject.activeSelf);
        // Closing empties the pack panel of its cards. The catalog rows must then add up to the 6
        // cards of bag 2, each matching its saved pref.
        Assert.Equal(0, shop.breadPanel.bread.transform.childCount);
        IngrMenuItem[] rows = shop.ingrCatalog.gameObject.GetComponentsInChildren<IngrMenuItem>();
        Assert.Equal(6, rows.Sum(r => int.Parse(r.amount.text)));
        Assert.All(rows, r => Assert.Equal(PlayerPrefs.GetInt("secret" + r.img.sprite.name).ToString(), r.amount.text));
    }
}
