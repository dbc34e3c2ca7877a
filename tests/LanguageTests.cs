using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tutorials and the shop's alert speak the system language (LANG). The language manager lives as long as the process,
// as in the game, where each run is a new process: each test starts and ends in English and restores LANG.
public class LanguageTests : IDisposable
{
    readonly string lang = Environment.GetEnvironmentVariable("LANG");

    public LanguageTests()
    {
        LanguageManager.Instance.ChangeLanguage("en");
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        LanguageManager.Instance.ChangeLanguage("en");
    }

    static string Text(string name)
    {
        return Level.Get<Text>(name).text;
    }

    // Plays the first round from its tutorial, then opens the food catalog from the results screen.
    static void PlayToCatalog()
    {
        Level.Tap("BtnTutOk");
        Engine.Run(40f);
        Level.Tap("BtnResultCatalog");
        Engine.Run(1f);
    }

    [Theory]
    [InlineData("ja_JP.UTF-8", "動物が欲しがっている食材をタップして食べさせよう。", "違う食材をあげるとモンスターになるよ。スワイプして追い払おう！", "時間切れになる前に、どんどん食べさせよう！", "ラウンドの最初に登場する動物を選ぼう。", "秘密の食材を使って、フードをレベルアップしよう。", "ゴールドが足りないので、この袋は買えません。")]
    [InlineData("zh_CN.UTF-8", "点击动物想要的食材来喂它。", "喂错食材会变出怪兽。滑动把它们赶走！", "在时间用完之前，快快喂它们吧！", "选择本回合最先出场的动物。", "使用秘密食材来升级你的食物。", "金币不足，无法购买这个袋子。")]
    [InlineData("zh_TW.UTF-8", "點擊動物想要的食材來餵牠。", "餵錯食材會變出怪獸。滑動把牠們趕走！", "在時間用完之前，快快餵牠們吧！", "選擇本回合最先出場的動物。", "使用秘密食材來升級你的食物。", "金幣不足，無法購買這個袋子。")]
    [InlineData("fr_FR.UTF-8", "Tap the ingredient the animal wants to feed it.", "Wrong ingredients make monsters. Swipe them away!", "Feed them fast before time runs out!", "Choose the animal that starts the round.", "Spend secret ingredients to level up your foods.", "Not enough gold to buy this bag.")]
    [InlineData(null, "Tap the ingredient the animal wants to feed it.", "Wrong ingredients make monsters. Swipe them away!", "Feed them fast before time runs out!", "Choose the animal that starts the round.", "Spend secret ingredients to level up your foods.", "Not enough gold to buy this bag.")]
    public void TutorialsAndAlertSpeakTheSystemLanguage(string system, string tut1, string tut2, string tut3, string catalog1, string catalog2, string noGold)
    {
        Environment.SetEnvironmentVariable("LANG", system);
        Level.Load(false);
        Assert.Equal(new[] { tut1, tut2, tut3 }, new[] { Text("TxtTutMsg1"), Text("TxtTutMsg2"), Text("TxtTutMsg3") });

        PlayToCatalog();
        Assert.Equal(new[] { catalog1, catalog2 }, new[] { Text("TxtTut2Msg1"), Text("TxtTut2Msg2") });
        Level.Tap("BtnTut2Ok");
        Level.Tap("BtnCatalogMarket");
        Engine.Run(1f);
        Level.Tap("BtnBag1");
        Engine.Run(1f);
        Assert.Equal(noGold, Text("TxtAlertMessage"));
    }

    // On a 640 x 960 screen the canvas (matched to 640 wide) is 960 high; on the reference 640 x 1136 both scales are 1.
    [Fact]
    public void TutorialsFitTheScreen()
    {
        Engine.Reset();
        Screen.SetResolution(640, 960, true);
        Engine.echo = false;
        GameScene.Register();
        Engine.LoadLevel(0);
        Level.Get<RectTransform>("Canvas").sizeDelta = new Vector2(640, 960);
        Engine.Run(0.1f);
        Assert.Equal(0.845f, Level.Get<Tut2M>("Tutorial").display.transform.localScale.x, 3);

        PlayToCatalog();
        Transform display = Level.Get<Tut2>("CatalogTutorial").display.transform;
        Assert.Equal(88f, display.localPosition.y);
        Assert.Equal(0.845f, display.localScale.x, 3);
    }
}
