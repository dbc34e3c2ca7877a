/*
 * Checks how the game opens: the first-run tutorial and the count-down that follows it, a reload
 * that skips the tutorial, and the text console run through Program.Main.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start: the first run's tutorial, the count-down, a second load, and the console's answers.
public class StartTests
{
    [Fact]
    public void TheFirstRunShowsTheTutorialAndDismissingItStartsTheCountDownAndTheClock()
    {
        Level.Load(false);
        MainGameMenuB m = Level.Get<MainGameMenuB>("MainPanel");
        // Five seconds pass with the tutorial open, yet the clock stays at 30.00 and no count
        // sound plays.
        Engine.Run(5f);

        Assert.Equal(new[] { "Tap the ingredient the animal wants to feed it.", "Wrong ingredients make monsters. Swipe them away!",
            "Feed them fast before time runs out!" }, new[] { "TxtTutMsg1", "TxtTutMsg2", "TxtTutMsg3" }.Select(n => Level.Get<Text>(n).text));
        Assert.Equal("30", m.txtRemainSec.text);
        Assert.Equal("00", m.txtRemainMS.text);
        Assert.Equal("0", m.txtGoldCnt.text);
        Assert.True(m.wantView.window.activeInHierarchy);
        Assert.DoesNotContain("audio: count", Engine.log);

        Level.Tap("BtnTutOk");
        Engine.Run(5f);

        Assert.False(m.tutorial.activeSelf);
        Assert.Equal(3, Engine.log.Count(l => l == "audio: count"));
        Assert.Contains("audio: go", Engine.log);
        // Three counts and "go" take most of the five seconds, so the clock has dropped only to
        // 28.
        Assert.Equal("28", m.txtRemainSec.text);
    }

    [Fact]
    public void ASecondLoadWithTheTutorialSeenGoesStraightToTheCountDown()
    {
        Level.Load(false);
        // Reloading after the tutorial was seen must skip it.
        Application.LoadLevelAsync(0);
        Engine.Frame();
        Engine.Run(4f);

        Assert.Null(GameObject.Find("TutDisplay"));
        Assert.Equal(3, Engine.log.Count(l => l == "audio: count"));
        Assert.Contains("audio: go", Engine.log);
    }

    [Fact]
    public void TheConsoleAnswersUnknownCommandsAndBadTapsAndEndsWithItsInput()
    {
        Engine.Reset();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // An unknown command, a tap on an index not listed, then show; the input ends after that,
        // which lets Main return.
        Console.SetIn(new StringReader("fly\ntap 99\nshow\n"));
        Console.SetOut(output);
        try
        {
            Program.Main(new string[0]);
        }
        finally
        {
            // Standard output is restored even if Main throws, so later tests still write to the
            // real console.
            Console.SetOut(console);
        }

        Assert.Contains("commands: show, tap N|NAME, swipe left|right|up|down, wait SECONDS, quit", output.ToString());
        Assert.Contains("no [99] in the last show", output.ToString());
        // Show lists the tutorial text, since the tutorial is still open.
        Assert.Contains("TxtTutMsg1", output.ToString());
    }
}
