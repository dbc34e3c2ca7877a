/*
 * Checks the settings panel opened from the round. The sound and music toggles write the "sound"
 * and "music" prefs and act on the audio, and the link buttons log the address they open. Effects
 * gathers every AudioSource on four named audio objects so muting is checked across all of them.
 * Muting is checked again after a reload, to show that the saved choice is applied when the level
 * loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The settings panel, opened from the round's settings button.
public class SettingsTests
{
    static SettingMenu Open()
    {
        Level.Tap("BtnSettings");
        // Half a second lets the panel finish opening before its component is looked up.
        Engine.Run(0.5f);
        return Level.Get<SettingMenu>("SettingMenu");
    }

    static IEnumerable<AudioSource> Effects()
    {
        return new[] { "GameAudioEffect", "UIAudio", "ClickAudio", "SpinAudio" }.SelectMany(n => GameObject.Find(n).GetComponents<AudioSource>());
    }

    [Fact]
    public void SoundButtonMutesTheEffectsAndALaterLoadKeepsIt()
    {
        Level.Load();
        Open();
        Level.Tap("TglSetSound");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.All(Effects(), s => Assert.True(s.mute));

        Application.LoadLevelAsync(0);
        // After the reload the sources start muted, and the toggle and icon show off, both taken
        // from the saved pref.
        Engine.Run(0.1f);
        Assert.All(Effects(), s => Assert.True(s.mute));
        SettingMenu menu = Open();
        Assert.False(menu.soundToggle.isOn);
        Assert.False(menu.soundIcon.isOn);

        Level.Tap("TglSetSound");
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.All(Effects(), s => Assert.False(s.mute));
    }

    [Fact]
    public void MusicButtonStoresTheChoiceAndFadesOutOrPlaysTheMusic()
    {
        Level.Load();
        SettingMenu menu = Open();
        Animator music = Level.Get<Animator>("SoundManager");

        Level.Tap("TglSetMusic");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.Equal("fadeoutmain", music.currentState);
        Assert.False(menu.musicIcon.isOn);

        // Clearing the log first means music_main can only come from this second tap.
        Engine.log.Clear();
        Level.Tap("TglSetMusic");
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal("fadeinmain", music.currentState);
        Assert.Contains("audio: music_main", Engine.log);
    }

    [Theory]
    [InlineData("BtnSetRate", "market://details?id=com.examplestudio.animalfood")]
    [InlineData("BtnSetEmail", "mailto:support@studio.example?subject=")]
    [InlineData("BtnSetWebsite", "https://www.facebook.com/examplestudiopage")]
    public void LinksOpenTheirAddress(string button, string url)
    {
        Level.Load();
        Open();

        Level.Tap(button);

        // Assert.Single requires exactly one opened-url line per tap.
        string line = Assert.Single(Engine.log, l => l.StartsWith("open url: "));
        if (button == "BtnSetEmail")
        {
            // The subject is escaped with %20 for its spaces, never a space or a '+'.
            Assert.StartsWith("open url: " + url, line);
            // Everything after the fixed prefix is the escaped subject followed by "&body=".
            string subject = line.Substring(("open url: " + url).Length);
            Assert.EndsWith("&body=", subject);
            Assert.DoesNotContain(" ", subject);
            Assert.DoesNotContain("+", subject);
            Assert.Contains("%20", subject);
        }
        else
        {
            Assert.Equal("open url: " + url, line);
        }
    }
}
