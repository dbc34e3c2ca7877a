/*
 * Each test drives the simulated engine through the Level and Engine helpers and checks the social
 * features by reading Engine.log, where every platform call leaves one line of text. Sign-in must
 * happen once and survive a level reload. Scores from two rounds must show on the leaderboard,
 * highest first. With no signed-in user nothing is posted, achievements are reported at full
 * progress, and a share logs in only once. Several asserts read Engine.log.Last(), so no other
 * call may log between the tap and the check.
 */
using System.Linq;
using GooglePlayGames;
using Soomla.Profile;
using UnityEngine;
using Xunit;

// Sign-in, the leaderboard, achievements and sharing.
public class SocialTests
{
    /// <summary>
    /// Prefix of the line the leaderboard UI logs; entries follow it as " score, score", and a bare
    /// Board means an empty board.
    /// </summary>
    const string Board = "leaderboard LEADERBOARD_ID_PLACEHOLDER:";

    [Fact]
    public void TheGameCenterSignsInOnceAndIsKeptAcrossLevels()
    {
        Level.Load();
        PocketGameCenter center = PocketGameCenter.instance;

        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        Assert.True(Social.localUser.authenticated);
        // Reloading level 0 and stepping one frame lets the reloaded scene's objects start before
        // the asserts.
        Application.LoadLevelAsync(0);
        Engine.Frame();

        // The same instance after the reload shows that the sign-in object outlives level changes.
        Assert.Same(center, Level.Get<PocketGameCenter>("PocketGameCenter"));
        // Exactly one authentication message proves the reload did not sign in a second time.
        Assert.Single(Engine.log, "Authenticated, checking achievements");
    }

    [Fact]
    public void TwoRoundsScoresAreOnTheBoardHighestFirst()
    {
        Level.StartRound();
        Engine.Run(37f);
        Level.Tap("BtnResultReplay");
        // Lets the replayed round's count-down finish so the feed counts towards the score.
        Engine.Run(4.5f);
        Level.Feed();
        Engine.Run(37f);
        string second = Level.Get<UnityEngine.UI.Text>("TxtScore").text;

        Level.Tap("BtnResultLeaderboard");
        // The first round had no feed and scored 0, so the board reads "second, 0" with the higher
        // score first.
        Assert.Equal(Board + " " + second + ", 0", Engine.log.Last());
        Level.Tap("BtnResultCatalog");
        Engine.Run(1f);
        Level.Tap("BtnCatalogAchievements");
        Assert.Equal(Board + " " + second + ", 0", Engine.log.Last());
    }

    [Fact]
    public void AScoreIsNotPostedWhenNotSignedIn()
    {
        Level.Load();
        // A fresh platform with no signed-in user replaces the active one.
        Social.Active = new PlayGamesPlatform();

        Level.Get<PocketGameCenter>("PocketGameCenter").PostHighScore(500);
        PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");

        // Both calls show an empty board, so the post of 500 never reached it.
        Assert.Equal(new[] { Board, Board }, Engine.log.Skip(Engine.log.Count - 2));
    }

    [Fact]
    public void AchievementsAreReportedInFullAndShown()
    {
        Level.Load();
        PocketGameCenter center = Level.Get<PocketGameCenter>("PocketGameCenter");

        center.PostAchievement("first_serve");
        center.ShowAchievement();

        Assert.Contains("Successfully reported achievement progress", Engine.log);
        Assert.Equal("achievements: first_serve 100%", Engine.log.Last());
    }

    [Fact]
    public void ShareLogsInThenPublishesOnceAndLaterPublishesWithoutLogin()
    {
        // Earlier levels' SocialShare objects stay subscribed to the static event: start it afresh.
        ProfileEvents.OnLoginFinished = delegate {};
        Level.StartRound();
        Engine.Run(37f);
        int logins = 0;
        // Subscribed after the round so it counts only the logins that sharing causes.
        ProfileEvents.OnLoginFinished += (user, payload) => logins++;

        Level.Tap("BtnResultShare");
        Assert.Equal(1, logins);
        string story = Assert.Single(Engine.log, l => l.StartsWith("story: facebook: "));
        Assert.Contains(" | https://play.google.com/store/apps/details?id=com.examplestudio.animalfood | http", story);

        Level.Tap("BtnResultShare");
        SoomlaProfile.Login(Provider.FACEBOOK);
        // The second tap did not log in: the explicit login alone raises the count from 1 to 2.
        Assert.Equal(2, logins);
        // Two identical stories mean the second tap published and the explicit login did not
        // publish again.
        Assert.Equal(2, Engine.log.Count(l => l == story));
    }
}
