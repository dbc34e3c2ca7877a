using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Loads the level from play/GameScene as the start does, and plays it as a player would.
static class Level
{
    public static void Load(bool tutorialSeen = true)
    {
        Engine.Reset();
        Engine.echo = false;
        if (tutorialSeen)
        {
            PlayerPrefs.SetInt("tutorial1", 1);
        }
        GameScene.Register();
        Engine.LoadLevel(0);
        Engine.Frame();
    }

    // Loads the level and runs the count-down, so the round's clock is running.
    public static MainGameMenuB StartRound()
    {
        Load();
        Engine.Run(5f);
        return Get<MainGameMenuB>("MainPanel");
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
    }

    public static void Tap(string name)
    {
        Engine.Tap(GameObject.Find(name));
    }

    // Plays a round out untouched, to the results screen.
    public static void Results()
    {
        Load();
        Engine.Run(36f);
    }

    // Taps the button of the ingredient the animal wants and lets the animal walk there and eat it.
    public static void Feed()
    {
        string want = Get<UnityEngine.UI.Image>("WantView").sprite.name;
        IngrButton[] buttons = GameObject.Find("MainPanel").GetComponentsInChildren<IngrButton>();
        Engine.Tap(System.Array.Find(buttons, b => b.IsActiveTarget() && b.GetCurrIngr().name == want).gameObject);
        Engine.Run(2f);
    }
}
