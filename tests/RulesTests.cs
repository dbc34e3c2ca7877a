/*
 * Checks the rules in the game's own managers on a freshly loaded level: drawn ingredient packs,
 * bank updates, food unlocking and background fitting. Stock, gold and food levels persist through
 * PlayerPrefs, so the tests read the prefs to prove each change was saved. Reloading the level
 * through LoadLevelAsync shows that a new manager picks the saved values back up.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on in the game's own classes, on the level as the start builds it.
public class RulesTests
{
    static int Rarity(IngrManager ingr, object sprite)
    {
        return ingr.GetSecret((Sprite)sprite).rarity;
    }

    [Fact]
    public void IngredientDrawsFollowTheWeightsAndAddToTheStock()
    {
        Level.Load();
        IngrManager ingr = Level.Get<IngrManager>("IngredientManager");
        // The stock total is taken first so the draws below can be counted: three 30-card packs
        // and one 300-card pack add 390.
        int before = ingr.secrets.Sum(s => s.currAmount);

        // Weights 1,0,0 draw only rarity 1 and weights 0,1,0 only rarity 2, while GenSpPack draws
        // rarity 3.
        ArrayList common = ingr.GenRankedPack(30, 1, 0, 0);
        Assert.Equal(30, common.Count);
        Assert.All(common.Cast<object>(), s => Assert.Equal(1, Rarity(ingr, s)));
        Assert.All(ingr.GenRankedPack(30, 0, 1, 0).Cast<object>(), s => Assert.Equal(2, Rarity(ingr, s)));
        Assert.All(ingr.GenSpPack(30).Cast<object>(), s => Assert.Equal(3, Rarity(ingr, s)));

        // With equal weights on the three ranks, 300 draws must hold some rarity 3 but never
        // rarity 10.
        ArrayList mixed = ingr.GenRankedPack(300, 100, 100, 100);
        Assert.DoesNotContain(mixed.Cast<object>(), s => Rarity(ingr, s) == 10);
        Assert.Contains(mixed.Cast<object>(), s => Rarity(ingr, s) == 3);

        // Every card drawn is in the stock, and the stock is saved.
        Assert.Equal(before + 30 * 3 + 300, ingr.secrets.Sum(s => s.currAmount));
        Assert.All(ingr.secrets, s => Assert.Equal(s.currAmount, PlayerPrefs.GetInt("secret" + s.item.name)));
    }

    [Fact]
    public void FirstPackHoldsNoSecretTwice()
    {
        Level.Load();
        IngrManager ingr = Level.Get<IngrManager>("IngredientManager");
        int common = ingr.secrets.Count(s => s.rarity == 1);

        // The pack asks for as many cards as there are common secrets, with weight only on rarity
        // 1, so holding none twice means holding each common secret once.
        ArrayList pack = ingr.GenFirstRankedPack(common, 1, 0, 0);

        Assert.Equal(common, pack.Cast<Sprite>().Select(s => s.name).Distinct().Count());
    }

    [Fact]
    public void SpendingLowersTheBankAndTellsTheTotal()
    {
        Level.Load();
        BankManager bank = Level.Get<BankManager>("BankManager");
        int told = -1;
        // OnGoldUpdate is static, so the listener is removed in a finally to keep it from
        // outliving the test. Worked: 500 - 150 = 350 for the balance, the event and the pref.
        BankManager.GoldAction listen = total => told = total;
        BankManager.OnGoldUpdate += listen;
        try
        {
            bank.AddGold(500);
            bank.AddGold(-150);
        }
        finally
        {
            BankManager.OnGoldUpdate -= listen;
        }

        Assert.Equal(350, bank.GetGoldAmount());
        Assert.Equal(350, told);
        Assert.Equal(350, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void FoodUnlocksWhenThePreviousIsMaxedAndLevelsAreSaved()
    {
        Level.Load();
        AnimalManager animals = Level.Get<AnimalManager>("AnimalManager");
        FoodInfo first = animals.foodList[0];

        Assert.True(animals.GetIsUnlocked(0));
        Assert.False(animals.GetIsUnlocked(1));
        // Maxing the first food's level unlocks food 1 but not food 2. completeCnt is set to 7 to
        // check that it survives Save.
        first.level = first.maxLevel;
        first.completeCnt = 7;
        Assert.True(animals.GetIsUnlocked(1));
        Assert.False(animals.GetIsUnlocked(2));
        animals.Save();

        // Reloads the scene, after which the new AnimalManager must read back the saved level and
        // count.
        Application.LoadLevelAsync(0);
        Engine.Frame();
        AnimalManager loaded = Level.Get<AnimalManager>("AnimalManager");

        Assert.NotSame(animals, loaded);
        Assert.Equal(first.maxLevel, loaded.foodList[0].level);
        Assert.Equal(7, loaded.foodList[0].completeCnt);
        Assert.True(loaded.GetIsUnlocked(1));
    }

    [Theory]
    [InlineData(640, 1386, 2.5f, 0f, 1f)]
    [InlineData(768, 1136, 0f, 1.28f, 1.2f)]
    public void BackgroundFitsTallerAndWiderScreens(int width, int height, float heightDelta, float widthDelta, float scale)
    {
        // Worked: 768 / 640 gives the 1.2 scale of the wider screen, while 640 x 1386 keeps scale
        // 1 and gives a heightDelta of 2.5.
        Engine.Reset();
        Screen.SetResolution(width, height, true);
        Engine.echo = false;
        PlayerPrefs.SetInt("tutorial1", 1);
        GameScene.Register();
        Engine.LoadLevel(0);
        BgSprite bg = Level.Get<BgSprite>("MainScene");

        Assert.Equal(heightDelta, bg.heightDelta, 3);
        Assert.Equal(widthDelta, bg.widthDelta, 3);
        Assert.Equal(scale, bg.screenScale, 3);
        Assert.Equal(scale, bg.transform.localScale.x, 3);
    }
}
