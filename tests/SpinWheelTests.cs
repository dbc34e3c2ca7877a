/*
 * Opens the prize wheel from the results screen and checks three things: how a stop angle maps to
 * a prize slot, what each kind of prize gives, and how OK resets the wheel for a new spin.
 * OpenWheel plays a round to its results and opens the wheel. Stock sums the ingredient amounts so
 * a test can compare them before and after a spin. The tests that spin wait 22 seconds for the
 * rotor to stop, then read its angle.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The prize wheel, opened from the results screen's spin button.
public class SpinWheelTests
{
    /// <summary>
    /// Plays one round to its end, taps spin and waits a second for the wheel to open, then returns
    /// the wheel menu that round owns.
    /// </summary>
    static SpinWheelMenu OpenWheel()
    {
        MainGameMenuB mgm = Level.StartRound();
        Engine.Run(35f);
        Level.Tap("BtnResultSpin");
        Engine.Run(1f);
        return mgm.spinWheelMenu;
    }

    /// <summary>
    /// Total current amount over all secret ingredients; ingredient prizes raise it by one per item
    /// given.
    /// </summary>
    static int Stock()
    {
        return Level.Get<IngrManager>("IngredientManager").secrets.Sum(s => s.currAmount);
    }

    /// <summary>
    /// Each slot spans 45 degrees from 22.5: slot 0 covers 22.5 to just under 67.5, and slot 7
    /// wraps from 337.5 through 0 to 22.5.
    /// </summary>
    [Theory]
    [InlineData(0f, 7)]
    [InlineData(22.4f, 7)]
    [InlineData(22.5f, 0)]
    [InlineData(67.4f, 0)]
    [InlineData(67.5f, 1)]
    [InlineData(337.4f, 6)]
    [InlineData(337.5f, 7)]
    public void PrizeSlotsAre45DegreesShiftedByHalfASlot(float angle, int slot)
    {
        Level.Load();

        Assert.Equal(slot, Level.Get<MainGameMenuB>("MainPanel").spinWheelMenu.GetPrizeIndex(angle));
    }

    [Fact]
    public void ASpinGivesThePrizeOfTheSlotItStopsOn()
    {
        SpinWheelMenu wheel = OpenWheel();
        int gold = PlayerPrefs.GetInt("gold");
        int stock = Stock();

        Level.Tap("BtnWheelSpin");
        // The start button is disabled as soon as the spin begins.
        Assert.False(wheel.startButton.interactable);
        Assert.Contains("audio: spin_start", Engine.log);
        Engine.Run(22f);

        // The slot is derived from the rotor's final z angle through the same mapping the theory
        // checks.
        int slot = wheel.GetPrizeIndex(wheel.rotorImg.transform.eulerAngles.z);
        Sprite prize = wheel.rewards[slot].sprite;
        GiftMenuItem[] cards = wheel.breadPanel.gameObject.GetComponentsInChildren<GiftMenuItem>();
        Assert.All(cards, c => Assert.Same(c.giftSprite, c.GetComponent<Image>().sprite));
        // Slot 0 gives one ingredient card and "food_get_top1" gives three, each card adding one
        // to the stock.
        if (slot == 0 || prize.name == "food_get_top1")
        {
            Assert.Equal(slot == 0 ? 1 : 3, cards.Length);
            Assert.Equal(stock + cards.Length, Stock());
        }
        else if (prize.name == "wheel_gold1")
        {
            int won = PlayerPrefs.GetInt("gold") - gold;
            // A gold prize adds between 70 and 115, shows "x N" in the alert and closes the wheel.
            Assert.InRange(won, 70, 115);
            Assert.Equal("x " + won, wheel.alert.txtMessage.text);
            Assert.Same(prize, wheel.alert.img.sprite);
            Assert.False(wheel.gameObject.activeSelf);
        }
        else
        {
            Assert.Equal(stock + 1, Stock());
            // Any other prize adds one named secret, stored under "secret" plus the sprite name.
            Assert.Equal(1, PlayerPrefs.GetInt("secret" + prize.name));
            Assert.Same(prize, wheel.alert.img.sprite);
        }
    }

    [Fact]
    public void OkResetsTheWheelForTheNextRound()
    {
        SpinWheelMenu wheel = OpenWheel();
        Level.Tap("BtnWheelSpin");
        Engine.Run(22f);

        // Gold and single secrets open the alert; card prizes open the bread panel instead.
        Level.Tap(wheel.alert.gameObject.activeSelf ? "BtnAlertOk" : "BtnBreadOk");
        Engine.Run(1f);

        Assert.False(wheel.gameObject.activeSelf);
        Assert.False(wheel.alert.gameObject.activeSelf);
        Assert.False(wheel.openAnimation.activeSelf);
        Assert.False(wheel.breadPanel.gameObject.activeSelf);
        Assert.Equal(0, wheel.breadPanel.bread.transform.childCount);
        Assert.True(wheel.bigWheel.activeSelf);

        Level.Tap("BtnResultReplay");
        Engine.Run(40f);
        Level.Tap("BtnResultSpin");
        Engine.Run(1f);
        // The next round's wheel starts enabled again, and it locks once more on the next spin.
        Assert.True(wheel.startButton.interactable);
        Level.Tap("BtnWheelSpin");
        Assert.False(wheel.startButton.interactable);
    }
}
