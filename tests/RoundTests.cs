/*
 * Plays rounds through the level and checks what the player sees. Feed picks an active,
 * non-special button whose sprite does or does not match the want, taps it, and steps frames until
 * the button stops being an active target. Clock parses the on-screen seconds and fraction into a
 * float, and time checks allow 0.015 s of frame slack. Most tests start from StartRound, so the
 * count-down has already run. Loop reads the looping audio sources on GameAudioEffect by index.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The round, played through the level: feed, serve, treasure, monster and swipe, hurry, growth, empty ground.
public class RoundTests
{
    static Sprite Want(MainGameMenuB m)
    {
        return m.wantView.GetComponent<Image>().sprite;
    }

    static IngrButton[] Buttons(MainGameMenuB m)
    {
        // Specials are excluded, so feeds only target regular ingredient buttons; First throws
        // when no button matches the wanted or unwanted condition.
        return m.gameObject.GetComponentsInChildren<IngrButton>().Where(b => b.IsActiveTarget() && !b.GetIsSpIngr()).ToArray();
    }

    // Taps a button with (or without) the wanted ingredient, runs until the animal reaches it, then one frame more.
    static IngrButton Feed(MainGameMenuB m, bool wanted = true)
    {
        IngrButton b = Buttons(m).First(i => (i.GetCurrIngr() == Want(m)) == wanted);
        Engine.Tap(b.gameObject);
        // Ninety frames bound the walk. The extra frame after the loop lets the round process the
        // eaten button before anything is asserted.
        for (int i = 0; i < 90 && b.IsActiveTarget(); i++)
        {
            Engine.Frame();
        }
        Engine.Frame();
        return b;
    }

    static float Clock(MainGameMenuB m)
    {
        // Joins the two text fields with a dot and parses them invariantly, so "12" and "34" give
        // 12.34 whatever the machine's culture.
        return float.Parse(m.txtRemainSec.text + "." + m.txtRemainMS.text, CultureInfo.InvariantCulture);
    }

    static AudioSource Loop(int i)
    {
        // In these tests index 1 plays while a monster is out and index 2 while the clock is under
        // five seconds.
        return GameObject.Find("GameAudioEffect").GetComponents<AudioSource>()[i];
    }

    [Fact]
    public void FeedingPaysGoldAndTimeSwapsTheWantAndCombosFromTheSecond()
    {
        // Right after the count-down, so the feed's time is capped at gameInitTime.
        Level.Load();
        Engine.Run(3.6f);
        MainGameMenuB m = Level.Get<MainGameMenuB>("MainPanel");
        float before = Clock(m), t0 = Time.time;

        IngrButton fed = Feed(m);

        float dt = Engine.step;
        // The expected value is the clock before, minus the time run since t0 excluding the final
        // frame, plus addTime, capped at gameInitTime, then less one step for that final frame.
        Assert.Equal(System.Math.Min(m.gameInitTime, before - (Time.time - t0 - dt) + m.addTime) - dt, Clock(m), 0.015);
        Assert.Contains("audio: feed", Engine.log);
        Assert.Equal(4, Buttons(m).Length);
        Assert.DoesNotContain(fed, Buttons(m));
        Assert.Contains(Buttons(m), b => b.GetCurrIngr() == Want(m));
        // One feed shows no combo; the box appears only from the second feed in a row.
        Assert.False(m.comboController.gameObject.activeSelf);

        Feed(m);
        Assert.True(m.comboController.gameObject.activeSelf);
        Assert.Equal("2", m.comboController.txtCombo.text);
        // Waiting initComboTimer lets the combo window lapse and hides the box; gold then reads 10
        // after two feeds and the max combo stays 2.
        Engine.Run(m.initComboTimer);
        Assert.False(m.comboController.gameObject.activeSelf);
        Assert.Equal("10", m.txtGoldCnt.text);
        Assert.Equal("2", m.txtMaxComboCnt.text);
        Assert.Equal(2, Level.Get<ScoreManager>("ScoreManager").GetMaxCombo());
    }

    [Fact]
    public void TheFeedThatFillsTheAnimalServesItAndShowsTheTreasureThere()
    {
        MainGameMenuB m = Level.StartRound();
        Engine.Run(10f);
        GameObject animal = GameObject.Find("Bagel(Clone)");
        Animator box = m.treasure.GetComponent<Animator>();
        Assert.Equal("treasureboxout", box.currentState);
        float before = Clock(m), t0 = Time.time;

        IngrButton last = null;
        for (int i = 0; i < 3; i++)
        {
            last = Feed(m);
        }

        // Three feeds yield four addTime here: the third feed fills the animal and serving it adds
        // one more on top.
        Assert.Equal(before - (Time.time - t0) + 4 * m.addTime, Clock(m), 0.015);
        Assert.Equal("1", m.txtFoodCnt.text);
        Assert.Contains("audio: serve_animal", Engine.log);
        Assert.Equal("treasureboxidea", box.currentState);
        // The treasure box is placed where the last eaten button stood.
        Assert.Equal(last.transform.position.x, m.treasure.transform.position.x);
        Assert.Equal(last.transform.position.y, m.treasure.transform.position.y);
        // After 1.1 s the served animal is destroyed, and a new Bagel starts with no eaten count,
        // wanting the current want sprite.
        Engine.Run(1.1f);
        FoodProxy next = GameObject.Find("Bagel(Clone)").GetComponent<FoodProxy>();
        Assert.True(animal == null);
        Assert.Equal(0, next.GetCurrWantCnt());
        Assert.Same(Want(m), next.GetWantIngr());
    }

    [Theory]
    [InlineData(false, 18, 250)]
    [InlineData(true, 15, 0)]
    public void TheTreasureTappedInTimePaysItsValueAndTheBonusWhenTheCoinsArrive(bool late, int gold, int bonus)
    {
        MainGameMenuB m = Level.StartRound();
        for (int i = 0; i < 3; i++)
        {
            Feed(m);
        }
        // A late tap waits out showTime so the box is gone, while an in-time tap comes 1.1 s after
        // serving. The three feeds pay 15 gold either way; only the in-time tap adds 3 gold and a
        // 250 bonus.
        Engine.Run(late ? m.treasure.showTime : 1.1f);
        Transform animal = GameObject.Find("Bagel(Clone)").transform;
        Vector3 at = animal.position;

        Level.Tap("TreasureBox");
        Engine.Run(2f);

        ScoreManager score = Level.Get<ScoreManager>("ScoreManager");
        Assert.Equal(gold, score.GetCoinCnt());
        Assert.Equal(gold.ToString(), m.txtGoldCnt.text);
        Assert.Equal(bonus, Level.Field<int>(score, "bonusScore"));
        Assert.Equal(late ? "treasureboxout" : "treasureboxclick", m.treasure.GetComponent<Animator>().currentState);
        if (!late)
        {
            // Tapping the box must not move the animal vertically.
            Assert.Equal(at.y, animal.position.y);
        }
    }

    [Fact]
    public void AWrongIngredientMakesAMonsterThatOnlyAFastLongSwipeLeftSendsAway()
    {
        MainGameMenuB m = Level.StartRound();
        Feed(m, false);

        Assert.Contains("audio: turn_monster", Engine.log);
        Assert.True(Loop(1).isPlaying);
        Assert.NotNull(GameObject.Find("Monster1(Clone)"));
        Assert.Equal("monstermask_in", m.monsterMask.GetComponent<Animator>().currentState);
        Assert.Equal("monster_d2", m.monsterMask.GetComponent<Image>().sprite.name);
        Assert.Equal("timeall_monster", m.timerControl.GetComponent<Animator>().currentState);
        Assert.False(m.monsterHand.activeSelf);
        float before = Clock(m);
        // Worked: while the monster is out, 2 s of play takes 4 s off the clock, twice the normal
        // rate.
        Engine.Run(2f);
        Assert.Equal(before - 4f, Clock(m), 0.015);
        Assert.True(m.monsterHand.activeSelf);

        // This swipe is fast but only 40 px, and the next covers 300 px but takes 1 s, so neither
        // sends the monster away; only the 300 px swipe in 0.1 s below does.
        Engine.Swipe(new Vector2(400, 500), new Vector2(360, 500), 0.1f);
        Engine.Swipe(new Vector2(500, 500), new Vector2(200, 500), 1f);
        Assert.True(Loop(1).isPlaying);
        Assert.True(m.monsterHand.activeSelf);

        Engine.Swipe(new Vector2(500, 500), new Vector2(200, 500), 0.1f);
        Assert.False(Loop(1).isPlaying);
        Assert.Contains("audio: monster_swipe", Engine.log);
        Assert.False(m.monsterHand.activeSelf);
        Assert.Equal("idle", m.timerControl.GetComponent<Animator>().currentState);
        before = Clock(m);
        Engine.Run(1.1f);
        // Once the monster is sent away, 1.1 s of play takes exactly 1.1 s off the clock again.
        Assert.Equal(before - 1.1f, Clock(m), 0.015);
        Assert.False(m.monsterMask.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Monster1(Clone)"));
        Assert.Same(Want(m), GameObject.Find("Bagel(Clone)").GetComponent<FoodProxy>().GetWantIngr());
    }

    [Fact]
    public void UnderFiveSecondsTheAnimalsHurryUntilTimeIsGainedBack()
    {
        MainGameMenuB m = Level.StartRound();
        // The InRange check below confirms this puts the clock just under five seconds.
        Engine.Run(23.7f);
        FoodProxy animal = GameObject.Find("Bagel(Clone)").GetComponent<FoodProxy>();
        Animator timer = m.timerControl.GetComponent<Animator>();

        Assert.InRange(Clock(m), 4.5f, 4.99f);
        Assert.Equal("timeall", timer.currentState);
        Assert.True(Loop(2).isPlaying);
        // Hurrying multiplies the animal's speed by 1.5; a feed that lifts the clock to 5 or more
        // restores the base speed and stops the loop.
        Assert.Equal(animal.speed * 1.5f, animal.GetSpeed());

        Feed(m);

        Assert.True(Clock(m) >= 5f);
        Assert.Equal("idle", timer.currentState);
        Assert.False(Loop(2).isPlaying);
        Assert.Equal(animal.speed, animal.GetSpeed());
    }

    [Fact]
    public void FiveFeedsGrowASixthIngredientButton()
    {
        MainGameMenuB m = Level.StartRound();
        for (int i = 0; i < 5; i++)
        {
            Feed(m);
        }
        Assert.Equal(4, Buttons(m).Length);
        // Buttons counts only active regular buttons, so it goes from 4 to 5 once the growth
        // delay, just over 3 s, has passed.
        Engine.Run(3.1f);
        Assert.Equal(5, Buttons(m).Length);
        Assert.Contains("audio: grow_ingredient", Engine.log);
    }

    [Theory]
    [InlineData(28f, 50f)]
    [InlineData(30f, 100f)]
    [InlineData(40f, 200f)]
    public void TheWantWindowShutsFasterFromThirtyAndFortySecondsOfPlay(float play, float speed)
    {
        MainGameMenuB m = Level.StartRound();
        ScoreManager score = Level.Get<ScoreManager>("ScoreManager");
        // Feeding keeps adding time so the round lasts long enough. The shut speed is 50 before 30
        // s of play, 100 from 30 s and 200 from 40 s.
        while (score.GetGameTime() < play)
        {
            Feed(m);
        }
        Assert.Equal(speed, Level.Field<float>(m.wantView, "windowShutSpeed"));
    }

    [Fact]
    public void ATapOnEmptyGroundWalksTheAnimalThereAndFeedsNothing()
    {
        MainGameMenuB m = Level.StartRound();
        Sprite want = Want(m);
        IngrButton[] buttons = Buttons(m);
        FoodProxy animal = GameObject.Find("Bagel(Clone)").GetComponent<FoodProxy>();
        // A screen point away from every button. After 1.5 s the animal must stand at the matching
        // world point, and nothing is fed, swapped or paid.
        Vector3 ground = new Vector3(370, 470, 0);

        Engine.TapScreen(ground);
        Engine.Run(1.5f);

        Vector3 p = Camera.main.ScreenToWorldPoint(ground);
        Assert.Equal(p.x, animal.transform.position.x, 3);
        Assert.Equal(p.y, animal.transform.position.y, 3);
        Assert.Equal(buttons, Buttons(m));
        Assert.Same(want, Want(m));
        Assert.Equal(0, animal.GetCurrWantCnt());
        Assert.Equal("0", m.txtGoldCnt.text);
        Assert.Equal(0, Level.Get<ScoreManager>("ScoreManager").GetMonsterCnt());
        Assert.DoesNotContain("audio: feed", Engine.log);
    }
}
