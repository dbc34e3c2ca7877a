/*
 * Plays rounds through the Level helpers and the engine clock to check what happens at and after
 * the end of a round. It covers banking and saving, the results labels, ad and leaderboard lines
 * in Engine.log, replay, pause with its music and sound toggles, and both ways home. Text and
 * Clock read UI labels by object name. Timing comes from Engine.Run: 37 seconds carries a
 * just-started round through to the results screen, and 4 seconds carries a new round past its
 * StartGame count-in. The 30-second label shows the round's length.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The end of a round, the results screen, replay, pause and the way home.
public class GameOverTests
{
    static string Text(string name)
    {
        return Level.Get<Text>(name).text;
    }

    /// <summary>
    /// Joins the two timer labels with a dot: "29" and "45" give "29.45". Comparing these strings
    /// shows whether the timer moved.
    /// </summary>
    static string Clock()
    {
        return Text("TxtRemainSec") + "." + Text("TxtRemainMS");
    }

    // The round's own normal ingredient buttons: a power-up or special that was leaving when the round ended can come back.
    static int ActiveButtons()
    {
        return GameObject.Find("MainPanel").GetComponentsInChildren<IngrButton>().Count(b => b.IsActiveTarget() && !b.GetIsSpIngr());
    }

    [Fact]
    public void GameOverBanksTheGoldSavesAndShowsTheResultsThenAnAd()
    {
        Level.StartRound();
        // Gold 100 is seeded so the bank check proves the round's coins are added to it rather
        // than replacing it.
        PlayerPrefs.SetInt("gold", 100);
        Level.Feed();
        ScoreManager score = Level.Get<ScoreManager>("ScoreManager");
        int gold = score.GetCoinCnt();
        // Nothing is saved during the round; both keys must exist only after game over.
        Assert.False(PlayerPrefs.HasKey("foodlevel0") || PlayerPrefs.HasKey("secretsp_salt"));

        // Steps frames until the game-over menu exists, capped at 1500 so a round that never ends
        // fails the later asserts instead of hanging.
        for (int i = 0; i < 1500 && GameObject.Find("GameOverMenu") == null; i++)
        {
            Engine.Frame();
        }
        // No ad line may appear within 0.9 s of the menu showing, but one must appear by 1.1 s.
        Engine.Run(0.9f);
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("ad: "));
        Engine.Run(0.2f);
        Assert.Contains("ad: defaultZone", Engine.log);
        Engine.Run(2f);

        Assert.Null(GameObject.Find("MainPanel"));
        Assert.True(gold > 0);
        Assert.Equal(100 + gold, Level.Get<BankManager>("BankManager").GetGoldAmount());
        Assert.True(PlayerPrefs.HasKey("foodlevel0") && PlayerPrefs.HasKey("secretsp_salt"));
        Assert.Contains("audio: blow_up", Engine.log);
        Assert.Contains("audio: music_menu", Engine.log);
        // One feed, combo 1, no monster: the time played plus 100.
        int final = (int)score.GetGameTime() + 100;
        // The expected labels are score, time with two decimals and "s", one animal fed, no
        // monsters, combo 1 and the coins. For example, a game time of 30.5 gives "130" and
        // "30.50s".
        Assert.Equal(new[] { final.ToString(), score.GetGameTime().ToString("0.00") + "s", "1", "0", "1", gold.ToString() },
            new[] { "TxtScore", "TxtTime", "TxtFoodAnimal", "TxtFoodMonster", "TxtResultCombo", "TxtResultGold" }.Select(Text));
        Assert.Null(GameObject.Find("IngrCntBox"));
        Assert.NotNull(GameObject.Find("BtnResultSpin"));

        Level.Tap("BtnResultLeaderboard");
        // The leaderboard tap must log the final score, under the placeholder board id, as the
        // newest log line.
        Assert.Equal("leaderboard LEADERBOARD_ID_PLACEHOLDER: " + final, Engine.log.Last());
    }

    [Fact]
    public void ReplayStartsAFreshRoundAfterTheCountDownAndTheBankKeepsTheGold()
    {
        Level.StartRound();
        Level.Feed();
        // 37 s carries the fed round to the results screen, where its gold is banked.
        Engine.Run(37f);
        int bank = Level.Get<BankManager>("BankManager").GetGoldAmount();
        Assert.True(bank > 0);

        Level.Tap("BtnResultReplay");
        // Half a second after replay, the new round is set up but held in its count-in: four
        // buttons, a full "30", zero gold and food, a Bagel and the StartGame banner.
        Engine.Run(0.5f);

        Assert.Null(GameObject.Find("GameOverMenu"));
        Assert.Equal(4, ActiveButtons());
        Assert.Equal(new[] { "30", "0", "0" }, new[] { "TxtRemainSec", "TxtGold", "TxtFoodCnt" }.Select(Text));
        Assert.NotNull(GameObject.Find("Bagel(Clone)"));
        Assert.NotNull(GameObject.Find("StartGame"));
        // Four more seconds end the count-in and the clock starts, 30 to 29. Replay leaves the
        // banked gold as it was.
        Engine.Run(4f);
        Assert.Null(GameObject.Find("StartGame"));
        Assert.Equal("29", Text("TxtRemainSec"));
        Assert.Equal(bank, Level.Get<BankManager>("BankManager").GetGoldAmount());
    }

    [Fact]
    public void PauseStopsTheRoundContinuesOrReplaysAndStoresTheToggles()
    {
        Level.Load();
        // This tap comes straight after loading and opens no pause menu; after 5 s the same tap
        // does.
        Level.Tap("BtnPause");
        Assert.Null(GameObject.Find("PauseMenu"));

        Engine.Run(5f);
        Level.Tap("BtnPause");
        // While paused the clock must not move for 2 s, and no ingredient buttons exist.
        string clock = Clock();
        Engine.Run(2f);
        Assert.Equal(clock, Clock());
        Assert.Null(GameObject.Find("IngrButton(Clone)"));
        // Turning both toggles off stores music and sound as 0 and mutes every AudioSource on
        // GameAudioEffect.
        Level.Tap("TglPauseMusic");
        Level.Tap("TglPauseSound");
        Assert.Equal(0, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sound"));
        Assert.All(Level.Get<GameAudioEffect>("GameAudioEffect").GetComponents<AudioSource>(), s => Assert.True(s.mute));

        // Continue hides the menu, restarts the clock and brings back four ingredient buttons.
        Level.Tap("BtnPauseContinue");
        Engine.Run(1f);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.NotEqual(clock, Clock());
        Assert.Equal(4, ActiveButtons());

        Level.Tap("BtnPause");
        // Replay from pause resets the clock to 30 and runs the count-in again before 29 shows.
        Level.Tap("BtnPauseReplay");
        Engine.Run(0.5f);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal("30", Text("TxtRemainSec"));
        Engine.Run(4f);
        Assert.Equal("29", Text("TxtRemainSec"));
    }

    [Theory]
    [InlineData("BtnResultHome")]
    [InlineData("BtnPauseHome")]
    public void HomeLoadsLevelZeroAnewWithTheKeptManagersSingle(string button)
    {
        // The first round's panel. Assert.False(panel) later depends on the object converting to
        // false once it is destroyed.
        GameObject panel = Level.StartRound().gameObject;
        SoundManager sound = SoundManager.instance;
        PlayerPrefs.SetInt("gold", 70);
        // The pause route opens the pause menu at once; the results route lets the round run out
        // first.
        if (button == "BtnPauseHome")
        {
            Level.Tap("BtnPause");
        }
        else
        {
            Engine.Run(37f);
        }

        Level.Tap(button);
        Engine.Run(2f);

        Assert.False(panel);
        Assert.NotNull(GameObject.Find("MainPanel"));
        Assert.Null(GameObject.Find("TutDisplay"));
        Assert.NotNull(GameObject.Find("StartGame"));
        // Engine.roots is internal, so it is read by reflection. Each kept manager must be a root
        // exactly once, so loading level 0 again must not add a second copy.
        List<GameObject> roots = (List<GameObject>)typeof(Engine).GetField("roots", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        foreach (string kept in new[] { "SoundManager", "ScoreManager", "BankManager", "PocketGameCenter", "SocialShare" })
        {
            Assert.Single(roots, g => g.name == kept);
        }
        // The same SoundManager instance survives, the 70 gold stays banked, and no error line is
        // logged.
        Assert.Same(sound, Level.Get<SoundManager>("SoundManager"));
        Assert.Equal(70, Level.Get<BankManager>("BankManager").GetGoldAmount());
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("error"));
    }
}
