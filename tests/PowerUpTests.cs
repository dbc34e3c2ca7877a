/*
 * Exercises power-ups and special ingredients inside a live round. The field initializers start a
 * fresh round for each test instance. Grow zeroes the spawn timer frame by frame until a button of
 * the wanted prefab appears. Use then swaps that button's ingredient for a chosen power-up and
 * taps it, and Reach waits until the max combo is 1, which marks the animal arriving. Private
 * fields such as spAppearTime, gameTime, ingrButtonsList and windowShutSpeed are read or set by
 * reflection, so renaming them breaks these tests.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Power-ups and special ingredients grow on the round's own timer; each power-up acts when the animal reaches it.
public class PowerUpTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so these initializers give each test its own
    /// started round and score manager.
    /// </summary>
    MainGameMenuB game = Level.StartRound();
    ScoreManager score = Level.Get<ScoreManager>("ScoreManager");

    // Runs the round's timer out until a button of that prefab grows (65 in 100 are power-ups).
    GameObject Grow(string prefab)
    {
        for (int i = 0; i < 25; i++)
        {
            // Zeroing the private spAppearTime makes the next frame spawn; after 25 frames without
            // the prefab Grow returns null, and callers that use the result then fail on it.
            typeof(MainGameMenuB).GetField("spAppearTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(game, 0f);
            Engine.Frame();
            GameObject grown = GameObject.Find(prefab + "(Clone)");
            if (grown != null)
            {
                Assert.Contains("audio: grow_ingredient", Engine.log);
                return grown;
            }
        }
        return null;
    }

    // Taps the button and runs until the animal has reached it (the combo counts it).
    void Reach(GameObject button)
    {
        Engine.Tap(button);
        // Stops at the first frame the combo counts the button, or after 90 frames; the assert
        // below fails the test if the animal never got there.
        for (int i = 0; i < 90 && score.GetMaxCombo() == 0; i++)
        {
            Engine.Frame();
        }
        Assert.Equal(1, score.GetMaxCombo());
    }

    IngrButton Use(int index)
    {
        IngrButton button = Grow("PowerupButton").GetComponent<IngrButton>();
        // Confirms the grown button really holds a power-up before replacing it, so the index
        // passed in picks the power-up under test.
        Assert.Contains(button.GetCurrIngr(), game.powerupMgr.powerup);
        button.ChangeIngr(game.powerupMgr.GetPowerUpAt(index));
        Reach(button.gameObject);
        return button;
    }

    ArrayList Buttons()
    {
        return Level.Field<ArrayList>(game, "ingrButtonsList");
    }

    [Theory]
    [InlineData(0, 180)]
    [InlineData(1, 0)]
    [InlineData(2, 240)]
    [InlineData(3, 0)]
    [InlineData(4, 300)]
    [InlineData(5, 200)]
    public void PowerUpLeavesAndAddsItsBonusToTheFinalScore(int index, int bonus)
    {
        IngrButton button = Use(index);

        Assert.DoesNotContain(button, Buttons().Cast<IngrButton>());
        // Index 5 is the bomb, which plays its own sound; every other index here shares power_up.
        Assert.Contains("audio: " + (index == 5 ? "bomb_blow" : "power_up"), Engine.log);
        // Forty seconds runs the round out. Nothing else scored, so TxtScore shows only the
        // power-up's bonus, which is 0 for indices 1 and 3.
        Engine.Run(40f);
        Assert.Equal(bonus.ToString(), Level.Get<Text>("TxtScore").text);
    }

    [Theory]
    [InlineData(0, 3f)]
    [InlineData(1, -3f)]
    public void TimePowerUpsChangeTheClockWithinTheStartTime(int index, float change)
    {
        Use(index);

        // Worked: with gameInitTime 30 and GetGameTime 2, index 0 (+3) expects min(30, 31) = 30,
        // while index 1 (-3) expects 25.
        float expected = Math.Min(game.gameInitTime, game.gameInitTime - score.GetGameTime() + change);
        Assert.Equal(expected, Level.Field<float>(game, "gameTime"), 2);
    }

    [Theory]
    [InlineData(2, 5f)]
    [InlineData(3, 10f)]
    public void WindowPowerUpsLastTheirTime(int index, float seconds)
    {
        Use(index);
        Func<bool> mode = index == 2 ? game.wantView.GetIsPowerLockMode : game.wantView.GetIsPowerHalfWindowMode;

        // Checking 0.3 s before and 0.3 s after the nominal length brackets it: the mode must
        // still be on at seconds - 0.3 and off at seconds + 0.3.
        Engine.Run(seconds - 0.3f);
        Assert.True(mode());
        if (index == 2)
        {
            Assert.Equal(65f, game.wantView.window.GetComponent<RectTransform>().anchoredPosition.y);
        }
        Engine.Run(0.6f);
        Assert.False(mode());
    }

    [Fact]
    public void AnythingAcceptsAWrongIngredientForFiveSeconds()
    {
        Use(4);
        Image want = Level.Get<Image>("WantView");
        Assert.Equal("powerup_any", want.sprite.name);
        Assert.Equal("powerup_d", Level.Get<Image>("MonsterMask").sprite.name);

        // The want is read from the private foodAvatar, so any button with another sprite is a
        // wrong ingredient.
        Sprite wanted = Level.Field<FoodProxy>(game, "foodAvatar").GetWantIngr();
        IngrButton wrong = Buttons().Cast<IngrButton>().First(b => b.GetCurrIngr().name != wanted.name);
        Engine.Tap(wrong.gameObject);
        Engine.Run(1.5f);
        Assert.Equal(0, score.GetMonsterCnt());
        Assert.True(score.GetCoinCnt() > 0);

        // At 1.5 + 4.5 = 6 s after use, past the five-second span, the want returns to a normal
        // ingredient and the shut speed is back at 50.
        Engine.Run(4.5f);
        Assert.StartsWith("ingr_", want.sprite.name);
        Assert.Null(GameObject.Find("MonsterMask"));
        Assert.Equal(50f, Level.Field<float>(game.wantView, "windowShutSpeed"));
    }

    [Fact]
    public void BombReplacesEveryButtonWithFourNewOnes()
    {
        // The buttons are captured before the bomb so the four new ones can be shown to share none
        // with them. After 1.1 s the old ones are destroyed, which Unity's overloaded == reports
        // as null.
        IngrButton[] before = Buttons().Cast<IngrButton>().ToArray();
        Use(5);

        IngrButton[] after = Buttons().Cast<IngrButton>().ToArray();
        Assert.Equal(4, after.Length);
        Assert.Empty(after.Intersect(before));
        Assert.Contains(after, b => b.GetCurrIngr() == Level.Get<Image>("WantView").sprite);
        Engine.Run(1.1f);
        Assert.All(before, b => Assert.True(b == null));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SpecialIngredientEatenBeforeItLeavesGoesToTheStock(bool tapped)
    {
        GameObject button = Grow("SpIngrButton");
        SecretIngredient secret = Level.Get<IngrManager>("IngredientManager").GetSecret(button.GetComponent<IngrButton>().GetCurrIngr());
        int stock = secret.currAmount;
        if (tapped)
        {
            Reach(button);
        }

        // 4.5 s is long enough for an untapped special to leave. Either way no monster is counted.
        Engine.Run(4.5f);
        Assert.True(button == null);
        Assert.Equal(0, score.GetMonsterCnt());
        Engine.Run(40f);
        int eaten = tapped ? 1 : 0;
        // Only an eaten special adds one to its saved stock and 200 to the final score.
        Assert.Equal(stock + eaten, PlayerPrefs.GetInt("secret" + secret.item.name));
        Assert.Equal(tapped, GameObject.Find("IngrCntBox") != null);
        Assert.Equal((200 * eaten).ToString(), Level.Get<Text>("TxtScore").text);
        if (tapped)
        {
            Assert.Equal("1", Level.Get<Text>("TxtIngrCnt").text);
        }
    }

    // Draws the given index, wherever the list ends.
    class Draw : System.Random
    {
        public int index;

        /// <summary>
        /// Ignores maxValue, so the round's draw lands on exactly the slot the test sets.
        /// </summary>
        public override int Next(int maxValue)
        {
            return index;
        }
    }

    [Fact]
    public void ADrawOnASpecialWithOnlySpecialsAfterItStillWantsANormalIngredient()
    {
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        FoodProxy animal = Level.Field<FoodProxy>(game, "foodAvatar");
        Grow("PowerupButton");
        typeof(MainGameMenuB).GetField("spAppearTime", flags).SetValue(game, 0f);
        Engine.Frame();
        IngrButton[] buttons = Buttons().Cast<IngrButton>().ToArray();
        // After a power-up grows and one more spawn frame, the last two buttons must both be
        // specials, the layout this draw aims at.
        Assert.True(buttons[buttons.Length - 2].GetIsSpIngr() && buttons[buttons.Length - 1].GetIsSpIngr());

        // Swapping the private rand for Draw and invoking AssignWantFood directly forces the draw
        // onto buttons.Length - 2. The assertion then requires the want to land on a normal button
        // anyway.
        typeof(MainGameMenuB).GetField("rand", flags).SetValue(game, new Draw { index = buttons.Length - 2 });
        typeof(MainGameMenuB).GetMethod("AssignWantFood", flags).Invoke(game, new object[] { animal });

        Assert.Contains(buttons, b => !b.GetIsSpIngr() && b.GetCurrIngr() == animal.GetWantIngr());
    }
}
