// The level (0) as its Unity scene and prefabs would hold it: managers, camera, background, the round's UI and its menus.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds level 0 entirely in code: Register hands Build to Engine.AddLevel, and Build creates
/// everything the level holds. Build first resets the shared sprite cache and root list. It then
/// registers the Resources prefabs and builds the manager roots, camera and background. Next comes
/// a Canvas whose round panel, menus and shared pack and alert panels get their fields and button
/// listeners wired to each other. Last, it activates every root in creation order. The helper
/// methods create GameObjects under a parent or as roots, and Sp hands back one Sprite per name
/// through the static dictionary, so both sprites and roots must be set (as Build does first)
/// before any helper that touches them runs.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Name-keyed Sprite cache that Sp fills and reads; it stays null until Build runs, so calling
    /// Sp earlier would fail on the null dictionary.
    /// </summary>
    static Dictionary<string, Sprite> sprites;
    /// <summary>
    /// GameObjects created by Root in creation order; Build's last loop activates them in exactly
    /// that order, and a new list per build keeps earlier builds' roots out of it.
    /// </summary>
    static List<GameObject> roots;

    public static void Register()
    {
        // Register builds nothing itself; the scene exists only once Engine invokes the stored
        // Build delegate for level 0.
        Engine.AddLevel(0, Build);
    }

    // Everything is built inactive and filled in, then woken root by root, managers first, as a scene loads.
    static void Build()
    {
        // Both collections are replaced on every build, so sprites are shared by name only within
        // one build and the activation loop sees only this build's roots.
        sprites = new Dictionary<string, Sprite>();
        roots = new List<GameObject>();

        // Prefabs must run after the cache exists, because it calls Sp; the click effect template
        // it returns is kept until MainGameMenuB is wired below.
        GameObject clickEffect = Prefabs();
        // The index of each name matters twice: rarities pairs with it position by position, and
        // Foods picks requirements from these indices.
        string[] secretNames = { "sp_salt", "sp_sugar", "sp_butter", "sp_honey", "sp_cinnamon", "sp_vanilla",
            "sp_saffron", "sp_maple", "sp_cocoa", "sp_truffle", "sp_goldflake", "sp_secretsauce" };
        // Parallel to secretNames by index, so sp_secretsauce (index 11) gets rarity 10 and
        // sp_truffle gets 3; a shorter array would make rarities[i] throw in the loop below.
        int[] rarities = { 1, 1, 1, 1, 1, 1, 2, 2, 2, 3, 3, 10 };

        AnimalManager animals = Root("AnimalManager").AddComponent<AnimalManager>();
        animals.foodList = Foods(secretNames);
        // Three monster templates named Monster1 to Monster3, each with sprite monster1 to
        // monster3 from i + 1, one 0.8 second "out" clip and a FoodMonster.
        animals.monsters = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject m = Engine.NewTemplate("Monster" + (i + 1));
            m.AddComponent<SpriteRenderer>().sprite = Sp("monster" + (i + 1));
            Animator a = m.AddComponent<Animator>();
            a.AddClip("out", 0.8f);
            m.AddComponent<FoodMonster>();
            animals.monsters[i] = m;
        }

        IngrManager ingredients = Root("IngredientManager").AddComponent<IngrManager>();
        // Sized from secretNames, so each of the 12 names becomes one SecretIngredient carrying
        // its matching rarity.
        ingredients.secrets = new SecretIngredient[secretNames.Length];
        for (int i = 0; i < secretNames.Length; i++)
        {
            ingredients.secrets[i] = new SecretIngredient { item = Sp(secretNames[i]), rarity = rarities[i] };
        }
        // Eight ordinary ingredient sprites, separate from the secret ones above.
        ingredients.ingredients = new Sprite[] { Sp("ingr_carrot"), Sp("ingr_fish"), Sp("ingr_cheese"), Sp("ingr_apple"),
            Sp("ingr_bone"), Sp("ingr_milk"), Sp("ingr_egg"), Sp("ingr_corn") };

        // These three managers get no fields here, only their components.
        Root("ScoreManager").AddComponent<ScoreManager>();
        Root("StatsManager").AddComponent<StatsManager>();
        Root("BankManager").AddComponent<BankManager>();

        GameObject sound = Root("SoundManager");
        SoundManager soundMgr = sound.AddComponent<SoundManager>();
        // Music and effects both start enabled; the three sources below all live on this one
        // GameObject, with main and menu music looping and the game over clip playing once.
        soundMgr.musicEnable = true;
        soundMgr.sfxEnable = true;
        soundMgr.mainMusic = Source(sound, "music_main", true);
        soundMgr.menuMusic = Source(sound, "music_menu", true);
        soundMgr.goMusic = Source(sound, "game_over", false);
        // Six transition clips of one second each on the sound manager's own Animator.
        Animator music = sound.AddComponent<Animator>();
        foreach (string s in new string[] { "fadeinmain", "fadeoutmain", "fadeinmenu", "fadeoutmenu", "menutomain", "maintomenu" })
        {
            music.AddClip(s, 1f);
        }

        // Three AudioSources without clips are added before the GameAudioEffect component: the
        // first does not loop, the other two do.
        GameObject gameAudioObj = Root("GameAudioEffect");
        Source(gameAudioObj, null, false);
        Source(gameAudioObj, null, true);
        Source(gameAudioObj, null, true);
        GameAudioEffect gameAudio = gameAudioObj.AddComponent<GameAudioEffect>();
        // Each Clip call creates a fresh AudioClip, so these fields never share an instance with
        // the sources' clips even where names match.
        gameAudio.countAudio = Clip("count");
        gameAudio.goAudio = Clip("go");
        gameAudio.closeWindowAudio = Clip("close_window");
        gameAudio.monsterSwipeAudio = Clip("monster_swipe");
        gameAudio.serveAnimalAudio = Clip("serve_animal");
        gameAudio.turnMonsterAudio = Clip("turn_monster");
        gameAudio.feedAudio = Clip("feed");
        gameAudio.bombBlowAudio = Clip("bomb_blow");
        gameAudio.powerUpAudio = Clip("power_up");
        gameAudio.growIngredientAudio = Clip("grow_ingredient");
        gameAudio.monsterHowlAudio = Clip("monster_howl");
        gameAudio.hurryAudio = Clip("hurry");

        GameObject uiAudioObj = Root("UIAudio");
        Source(uiAudioObj, null, false);
        UIAudio uiAudio = uiAudioObj.AddComponent<UIAudio>();
        uiAudio.openIngrAudio = Clip("open_ingr");
        uiAudio.openBoxAudio = Clip("open_box");
        uiAudio.updateAnimalAudio = Clip("update_animal");
        uiAudio.unlockAnimalAudio = Clip("unlock_animal");
        uiAudio.spinWheelAudio = Clip("spin_wheel");
        uiAudio.yeahAudio = Clip("yeah");
        uiAudio.feedAnimalAudio = Clip("feed_animal");
        uiAudio.registerAudio = Clip("register");
        uiAudio.countScoreAudio = Clip("count_score");
        uiAudio.enterGameAudio = Clip("enter_game");
        uiAudio.rewardAudio = Clip("reward");
        uiAudio.alertAudio = Clip("alert");
        uiAudio.blowUpAudio = Clip("blow_up");

        // ClickAudio is a root holding only a non-looping "click" source, with no script of its
        // own.
        Source(Root("ClickAudio"), "click", false);

        GameObject spinAudioObj = Root("SpinAudio");
        // The spin sound has a start clip that plays once and a looping middle clip, plus two one
        // second Animator clips.
        Animator spinAnim = spinAudioObj.AddComponent<Animator>();
        spinAnim.AddClip("beginspin", 1f);
        spinAnim.AddClip("fadespin", 1f);
        SpinAudio spinAudio = spinAudioObj.AddComponent<SpinAudio>();
        spinAudio.startsource = Source(spinAudioObj, "spin_start", false);
        spinAudio.midsource = Source(spinAudioObj, "spin_mid", true);

        // Both roots get only their components, no fields.
        Root("PocketGameCenter").AddComponent<PocketGameCenter>();
        Root("SocialShare").AddComponent<SocialShare>();

        GameObject cam = Root("Main Camera");
        // At z -10 the camera sits behind objects placed at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        // 5.68 is half of 11.36 world units, which equals the canvas's 1136 pixel height times its
        // 0.01 scale.
        cam.AddComponent<Camera>().orthographicSize = 5.68f;
        cam.AddComponent<CamController>();

        GameObject scene = Root("MainScene");
        scene.AddComponent<SpriteRenderer>().sprite = Sp("bg_main");
        scene.AddComponent<BgSprite>();

        GameObject canvas = Root("Canvas");
        // At scale 0.01 the 640 by 1136 canvas spans 6.4 by 11.36 world units.
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(640, 1136);
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);
        canvas.AddComponent<Canvas>();
        Transform c = canvas.transform;

        // The round: MainPanel is at world scale 1 (ingredient buttons, animal area, coins and combo in world units);
        // its Hud holds the pixel-sized UI.
        GameObject main = Ui("MainPanel", c, 0, 0);
        // Canvas 0.01 times 100 gives MainPanel a world scale of 1, and Hud's 0.01 brings it back
        // to 0.01, so Hud positions are in canvas pixels.
        main.transform.localScale = new Vector3(100, 100, 1);
        Transform hud = Ui("Hud", main.transform, 0, 0).transform;
        hud.localScale = new Vector3(0.01f, 0.01f, 1);

        // Hud elements sit near the top edge: timer bar at y 530, with the timer, gold and food
        // counters at y 480.
        Image timerBar = Img("TimerBar", hud, 0, 530, "timer_bar");
        GameObject timer = Ui("Timer", hud, 0, 480);
        Animator timerAnim = timer.AddComponent<Animator>();
        timerAnim.AddClip("timeall", 1f);
        timerAnim.AddClip("timeall_monster", 1f);
        timerAnim.AddClip("idle", 1f);
        TimeUIControl timeUI = timer.AddComponent<TimeUIControl>();
        // Seconds and the smaller part of the remaining time are two Text objects 60 pixels apart,
        // each written by MainGameMenuB through its fields.
        Text txtSec = Txt("TxtRemainSec", timer.transform, -30, 0, "");
        Text txtMS = Txt("TxtRemainMS", timer.transform, 30, 0, "");
        Text txtGold = Txt("TxtGold", hud, -220, 480, "0");
        // The gold counter gets a 0.5 second "txtgold" clip and a GoldAmountUI with incrPeriod 30.
        txtGold.gameObject.AddComponent<Animator>().AddClip("txtgold", 0.5f);
        txtGold.gameObject.AddComponent<GoldAmountUI>().incrPeriod = 30;
        Text txtFood = Txt("TxtFoodCnt", hud, 200, 480, "0");
        Text txtCombo = Txt("TxtMaxCombo", hud, 200, 440, "0");
        Button pauseB = Btn("BtnPause", hud, 270, 530);
        Button settingsB = Btn("BtnSettings", hud, -270, 530);

        // WantView has no sprite of its own; its window image hangs 70 pixels below it.
        Image want = Img("WantView", hud, 150, 330, null);
        WantView wantView = want.gameObject.AddComponent<WantView>();
        wantView.window = Img("Window", want.transform, 0, -70, "want_window").gameObject;

        Image mask = Img("MonsterMask", hud, 0, 0, "monster_d2");
        Animator maskAnim = mask.gameObject.AddComponent<Animator>();
        maskAnim.AddClip("monstermask_in", 0.5f);
        // DoneMoveOut fires at 0.5 seconds, the end of the out clip, whose name the mask's control
        // method matches.
        maskAnim.AddClip("monstermask_out", 0.5f, Ev(0.5f, "DoneMoveOut"));
        MonsterMaskControl monsterMask = mask.gameObject.AddComponent<MonsterMaskControl>();

        Image start = Img("StartGame", hud, 0, 100, "countdown");
        // The 3.6 second start clip fires three countdown events one second apart from 0.05
        // seconds, "Go" at 3 seconds, and DoneMoveIn at the clip's end.
        start.gameObject.AddComponent<Animator>().AddClip("startgame", 3.6f, Ev(0.05f, "EventCountDownThree"),
            Ev(1f, "EventCountDownTwo"), Ev(2f, "EventCountDownOne"), Ev(3f, "EventCountDownGo"), Ev(3.6f, "DoneMoveIn"));
        StartGameControl startControl = start.gameObject.AddComponent<StartGameControl>();

        // The game over banner shares StartGame's position at (0, 100) on Hud.
        Image over = Img("GameOver", hud, 0, 100, "time_up");
        over.gameObject.AddComponent<Animator>().AddClip("gameover", 1f, Ev(1f, "DoneMoveIn"));
        GameOverControl overControl = over.gameObject.AddComponent<GameOverControl>();

        // Tutorial is switched off itself, so it stays hidden when the Canvas root is activated at
        // the end.
        GameObject tut = Ui("Tutorial", hud, 0, 0);
        tut.SetActive(false);
        Tut2M tut2m = tut.AddComponent<Tut2M>();
        tut2m.display = Img("TutDisplay", tut.transform, 0, 0, "tutorial1").gameObject;
        tut2m.msg1 = Txt("TxtTutMsg1", tut2m.display.transform, 0, 200, "");
        tut2m.msg2 = Txt("TxtTutMsg2", tut2m.display.transform, 0, 50, "");
        tut2m.msg3 = Txt("TxtTutMsg3", tut2m.display.transform, 0, -100, "");
        // The OK button's listener is attached only once MainGameMenuB exists, further down.
        Button tutB = Btn("BtnTutOk", tut2m.display.transform, 0, -350);

        // PowerUpMgr sits under MainPanel, not Hud, so it works in world units; it holds six
        // power-up sprites.
        PowerUpMgr powerups = Ui("PowerUpMgr", main.transform, 0, 0).AddComponent<PowerUpMgr>();
        powerups.powerup = new Sprite[] { Sp("powerup_time"), Sp("powerup_timesub"), Sp("powerup_lock"), Sp("powerup_half"),
            Sp("powerup_any"), Sp("powerup_bomb") };

        // Placed at (-2.6, 4.8) in world units; the attractor's coinEffect is this same
        // GameObject.
        GameObject coin = Ui("CoinEffect", main.transform, -2.6f, 4.8f);
        coin.AddComponent<SpriteRenderer>().sprite = Sp("coin");
        Animator coinAnim = coin.AddComponent<Animator>();
        coinAnim.AddClip("goldidle", 1f);
        coinAnim.AddClip("gold_blow_up1", 0.5f);
        ParticleAttractor attractor = coin.AddComponent<ParticleAttractor>();
        attractor.coinEffect = coin;
        attractor.affectDistance = 0.3f;
        attractor.attractSpeed = 12f;

        ParticleSystem coins = Ui("CoinParticles", main.transform, 0, 0).AddComponent<ParticleSystem>();
        // Up to 12 coin particles, handed to the treasure box below.
        coins.maxParticles = 12;

        Image box = Img("TreasureBox", main.transform, 0, 0, "treasure_box");
        Animator boxAnim = box.gameObject.AddComponent<Animator>();
        boxAnim.AddClip("treasureboxidea", 0.5f);
        boxAnim.AddClip("treasureboxclick", 0.5f);
        boxAnim.AddClip("treasureboxout", 0.5f);
        boxAnim.Play("treasureboxout"); // the controller's default state: hidden until a serve shows it
        TreasureBox treasure = box.gameObject.AddComponent<TreasureBox>();
        treasure.coinParticleSys = coins;
        treasure.coinAttractor = attractor;
        // Tapping the box calls TreasureBox.PressOpen through a Button added to its own
        // GameObject.
        Button boxB = box.gameObject.AddComponent<Button>();
        boxB.onClick.AddListener(treasure.PressOpen);

        GameObject combo = Ui("Combo", main.transform, 1.6f, 2.6f);
        combo.AddComponent<Animator>().AddClip("combol1", 0.8f);
        ComboControl comboControl = combo.AddComponent<ComboControl>();
        GameObject comboText = Ui("TxtCombo", combo.transform, 0, 0);
        // The combo count uses a TextMesh with a MeshRenderer, not a UI Text.
        comboControl.txtCombo = comboText.AddComponent<TextMesh>();
        comboText.AddComponent<MeshRenderer>();

        GameObject hand = Ui("MonsterHand", main.transform, 1f, 0f);
        hand.AddComponent<SpriteRenderer>().sprite = Sp("monster_hand");

        GameObject plate = Ui("Plate", main.transform, 0, 1.3f);
        plate.AddComponent<SpriteRenderer>().sprite = Sp("plate");
        // The plate's one second clip fires DoneDance at its end.
        plate.AddComponent<Animator>().AddClip("plate", 1f, Ev(1f, "DoneDance"));
        PlateControl plateControl = plate.AddComponent<PlateControl>();

        GameObject mouse = Ui("MouseEffect", main.transform, 0, 0);
        // Up to 10 particles for the mouse effect, which MainGameMenuB receives as a GameObject.
        mouse.AddComponent<ParticleSystem>().maxParticles = 10;

        // Added last, so the controls it drives have had their Start first.
        MainGameMenuB mgm = main.AddComponent<MainGameMenuB>();
        // Every round part built above is handed over here; the pause panel, results menu and
        // wheel are assigned further down, once they exist.
        mgm.gameInitTime = 30;
        mgm.txtRemainSec = txtSec;
        mgm.txtRemainMS = txtMS;
        mgm.txtGoldCnt = txtGold;
        mgm.txtFoodCnt = txtFood;
        mgm.txtMaxComboCnt = txtCombo;
        mgm.timerBar = timerBar;
        mgm.wantView = wantView;
        mgm.coinEffect = coin;
        mgm.comboController = comboControl;
        mgm.mouseEffect = mouse;
        mgm.clickIngrEffect = clickEffect;
        mgm.coinAttractor = attractor;
        mgm.tutorial = tut;
        mgm.monsterMask = monsterMask;
        mgm.timerControl = timeUI;
        mgm.startControl = startControl;
        mgm.gameOverControl = overControl;
        mgm.plate = plateControl;
        mgm.monsterHand = hand;
        mgm.treasure = treasure;
        mgm.powerupMgr = powerups;
        // Pause and tutorial dismissal go straight to MainGameMenuB, which is why those buttons
        // are wired only here.
        pauseB.onClick.AddListener(mgm.ClickPause);
        tutB.onClick.AddListener(mgm.PressDismissTutorial);

        // The results screen.
        GameObject result = Menu("GameOverMenu", c, "uimovein", "uimoveout", 0.6f,
            Ev(0.2f, "BlowUp"), Ev(0.4f, "CountScore"), Ev(0.6f, "DoneMoveIn"));
        // The three move-in events at 0.2, 0.4 and 0.6 seconds fall within the 0.6 second clip,
        // the last at its end.
        GameOverMenu overMenu = result.AddComponent<GameOverMenu>();
        overMenu.txtScore = Txt("TxtScore", result.transform, 0, 380, "");
        overMenu.txtTime = Txt("TxtTime", result.transform, 100, 300, "");
        overMenu.txtFoodAnimal = Txt("TxtFoodAnimal", result.transform, 100, 240, "");
        overMenu.txtFoodMonster = Txt("TxtFoodMonster", result.transform, 100, 180, "");
        overMenu.txtMaxCombo = Txt("TxtResultCombo", result.transform, 100, 120, "");
        overMenu.txtGold = Txt("TxtResultGold", result.transform, 100, 60, "");
        overMenu.ingrCntBox = Img("IngrCntBox", result.transform, 0, 0, "ingr_box").gameObject;
        overMenu.txtIngrCnt = Txt("TxtIngrCnt", overMenu.ingrCntBox.transform, 40, 0, "");
        overMenu.imgDog = Img("ImgDog", result.transform, 0, -290, "result_dog").gameObject;
        overMenu.blowUp = Img("BlowUp", result.transform, 0, 200, "blow_up").gameObject;
        // The blow-up image is hidden until used.
        overMenu.blowUp.SetActive(false);
        overMenu.replayB = Btn("BtnResultReplay", result.transform, 0, -150);
        overMenu.spinB = Btn("BtnResultSpin", result.transform, 0, -250);
        // spinB and spinButton name the same Button instance.
        overMenu.spinButton = overMenu.spinB;
        overMenu.homeB = Btn("BtnResultHome", result.transform, -200, -450);
        overMenu.ingrB = Btn("BtnResultCatalog", result.transform, -100, -450);
        overMenu.achieveB = Btn("BtnResultLeaderboard", result.transform, 100, -450);
        overMenu.socialB = Btn("BtnResultShare", result.transform, 200, -450);
        // The gold button is not stored on GameOverMenu; only its listener reaches PressGoldMenu.
        Button resultGoldB = Btn("BtnResultGold", result.transform, 200, 480);
        overMenu.mainUI = main;
        // Replay and spin go through MainGameMenuB, while home, catalog, leaderboard and share go
        // to GameOverMenu itself.
        overMenu.replayB.onClick.AddListener(mgm.ResetGame);
        overMenu.spinB.onClick.AddListener(mgm.PressOpenSpinWheel);
        overMenu.homeB.onClick.AddListener(overMenu.ClickHome);
        overMenu.ingrB.onClick.AddListener(overMenu.PressIngrCatalog);
        overMenu.achieveB.onClick.AddListener(overMenu.ClickAchievement);
        overMenu.socialB.onClick.AddListener(overMenu.ClickSocial);
        resultGoldB.onClick.AddListener(overMenu.PressGoldMenu);
        // MainGameMenuB and GameOverMenu now refer to each other.
        mgm.gameOverPanel = overMenu;

        GameObject pause = Menu("PauseMenu", c, "uimovein", "uimoveout", 0.4f, Ev(0.4f, "DoneMoveIn"));
        PauseMenu pauseMenu = pause.AddComponent<PauseMenu>();
        pauseMenu.img = Img("PauseBoard", pause.transform, 1, 280, "pause_board").gameObject;
        // Icons get no listener and so are display only; the toggles beside them call the
        // PauseMenu handlers, and all four start on.
        pauseMenu.musicDisplay = Tgl("IconPauseMusic", pause.transform, -150, 100, null);
        pauseMenu.soundDisplay = Tgl("IconPauseSound", pause.transform, -150, 0, null);
        pauseMenu.musicToggle = Tgl("TglPauseMusic", pause.transform, 100, 100, pauseMenu.PressMusicChange);
        pauseMenu.soundToggle = Tgl("TglPauseSound", pause.transform, 100, 0, pauseMenu.PressSoundChange);
        // Continue and replay are handled by MainGameMenuB, home by PauseMenu.
        Btn("BtnPauseContinue", pause.transform, 0, -100).onClick.AddListener(mgm.ClickContinue);
        Btn("BtnPauseReplay", pause.transform, 0, -200).onClick.AddListener(mgm.ClickReplayGame);
        Btn("BtnPauseHome", pause.transform, 0, -300).onClick.AddListener(pauseMenu.ClickMain);
        mgm.pausePanel = pause;

        // PrepareTutorial fires at 0.45 seconds, just before DoneMoveIn at the 0.5 second end.
        GameObject catalog = Menu("FoodCatalogMenu", c, "uimovein", "uimoveout", 0.5f,
            Ev(0.45f, "PrepareTutorial"), Ev(0.5f, "DoneMoveIn"));
        FoodCatalogMenu catalogMenu = catalog.AddComponent<FoodCatalogMenu>();
        catalogMenu.resultUI = result;
        // Normal and selected row backgrounds are built hidden, each with its catalog row sprite.
        catalogMenu.bgObj1 = Ui("BgNormal", catalog.transform, 0, 0);
        catalogMenu.bgObj1.AddComponent<SpriteRenderer>().sprite = Sp("catalog_row");
        catalogMenu.bgObj1.SetActive(false);
        catalogMenu.bgObj2 = Ui("BgSelected", catalog.transform, 0, 0);
        catalogMenu.bgObj2.AddComponent<SpriteRenderer>().sprite = Sp("catalog_row_selected");
        catalogMenu.bgObj2.SetActive(false);
        // The food list's view: its origin is its top edge, where the scroll panel is anchored (the row culling counts
        // from there); its ScrollRect brings the panel back from where Load puts it.
        catalogMenu.foodView = (RectTransform)Ui("FoodView", catalog.transform, 0, 410).transform;
        // As wide as the 640 pixel canvas and 880 pixels tall; hidden until shown.
        catalogMenu.foodView.sizeDelta = new Vector2(640, 880);
        catalogMenu.foodView.gameObject.SetActive(false);
        catalogMenu.scrollPanel = (RectTransform)Ui("FoodScroll", catalogMenu.foodView, 0, 0).transform;
        // The ScrollRect is added after the scroll panel exists, so its content can point at it.
        catalogMenu.foodView.gameObject.AddComponent<ScrollRect>().content = catalogMenu.scrollPanel;
        catalogMenu.ingrView = (RectTransform)Ui("IngrView", catalog.transform, 0, -40).transform;
        // The ingredient catalog's script lives on IngrView itself, with its own scroll panel and
        // a hidden loading image.
        IngrCatalogMenu ingrCatalog = catalogMenu.ingrView.gameObject.AddComponent<IngrCatalogMenu>();
        ingrCatalog.scrollPanel = (RectTransform)Ui("IngrScroll", catalogMenu.ingrView, 0, 0).transform;
        ingrCatalog.loading = Img("IngrLoading", catalogMenu.ingrView, 0, 0, "loading").gameObject;
        ingrCatalog.loading.SetActive(false);
        catalogMenu.loading = Img("Loading", catalog.transform, 0, 0, "loading").gameObject;
        catalogMenu.loading.SetActive(false);
        // Three tabs across the top at y 450, with back and help buttons in the top corners at y
        // 520.
        Btn("BtnCatalogFood", catalog.transform, -150, 450).onClick.AddListener(catalogMenu.ClickFoodCatalog);
        Btn("BtnCatalogIngr", catalog.transform, 0, 450).onClick.AddListener(catalogMenu.ClickIngrCatalog);
        Btn("BtnCatalogMarket", catalog.transform, 150, 450).onClick.AddListener(catalogMenu.ClickMarket);
        Btn("BtnCatalogAchievements", catalog.transform, 150, -500).onClick.AddListener(catalogMenu.PressAchievements);
        Btn("BtnCatalogHelp", catalog.transform, 250, 520).onClick.AddListener(catalogMenu.PressTutorial);
        Btn("BtnCatalogBack", catalog.transform, -250, 520).onClick.AddListener(catalogMenu.ClickBack);
        // The catalog tutorial starts off; its OK button goes to FoodCatalogMenu, not to the
        // tutorial script.
        GameObject tut2 = Ui("CatalogTutorial", catalog.transform, 0, 0);
        tut2.SetActive(false);
        Tut2 tut2c = tut2.AddComponent<Tut2>();
        tut2c.display = Img("Tut2Display", tut2.transform, 0, 0, "tutorial2").gameObject;
        tut2c.msg1 = Txt("TxtTut2Msg1", tut2c.display.transform, 0, 150, "");
        tut2c.msg2 = Txt("TxtTut2Msg2", tut2c.display.transform, 0, 0, "");
        Btn("BtnTut2Ok", tut2c.display.transform, 0, -300).onClick.AddListener(catalogMenu.PressDismissTutorial);
        catalogMenu.tutorial = tut2;
        // GameOverMenu gets the catalog as a GameObject, not as its FoodCatalogMenu component.
        overMenu.catalogMenu = catalog;

        GameObject shop = Menu("IngrShopMenu", c, "uislidein", "uislideout", 0.4f, Ev(0.4f, "DoneMoveIn"));
        IngrShopMenu shopMenu = shop.AddComponent<IngrShopMenu>();
        shopMenu.txtGold = Txt("TxtShopGold", shop.transform, 200, 480, "");
        shopMenu.shop = Ui("Shop", shop.transform, 0, 0);
        // Four bag buttons in a 2 by 2 grid, 150 pixels either side of the centre.
        Btn("BtnBag1", shopMenu.shop.transform, -150, 150).onClick.AddListener(shopMenu.ClickIngrBag1);
        Btn("BtnBag2", shopMenu.shop.transform, 150, 150).onClick.AddListener(shopMenu.ClickIngrBag2);
        Btn("BtnBag3", shopMenu.shop.transform, -150, -150).onClick.AddListener(shopMenu.ClickIngrBag3);
        Btn("BtnBag4", shopMenu.shop.transform, 150, -150).onClick.AddListener(shopMenu.ClickIngrBag4);
        Btn("BtnShopBack", shop.transform, -250, 520).onClick.AddListener(shopMenu.ClickBack);
        shopMenu.ingrCatalog = ingrCatalog;
        shopMenu.foodCatalog = catalogMenu;
        // The cast relies on Ui having added a RectTransform to the shop object; the shop links to
        // both catalogs and the catalog back to the shop.
        catalogMenu.marketView = (RectTransform)shop.transform;
        overMenu.ingrShop = shopMenu;

        GameObject wheel = Menu("SpinWheelMenu", c, "uimovein", "uimoveout", 0.4f, Ev(0.4f, "DoneMoveIn"));
        SpinWheelMenu wheelMenu = wheel.AddComponent<SpinWheelMenu>();
        wheelMenu.bigWheel = Ui("BigWheel", wheel.transform, 0, 50);
        wheelMenu.rotorImg = Img("Rotor", wheelMenu.bigWheel.transform, 0, 0, "wheel_rotor");
        wheelMenu.rewards = new Image[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight rewards are spaced 45 degrees apart on a 180 pixel radius around the rotor: i
            // = 2 gives angle pi/2 and position (about 0, 180), i = 4 gives (-180, about 0).
            double a = i * System.Math.PI / 4;
            wheelMenu.rewards[i] = Img("Reward" + i, wheelMenu.rotorImg.transform, (float)(180 * System.Math.Cos(a)), (float)(180 * System.Math.Sin(a)),
                i == 0 ? "food_get_top4" : null);
        }
        wheelMenu.startButton = Btn("BtnWheelSpin", wheel.transform, 0, -350);
        wheelMenu.startButton.onClick.AddListener(wheelMenu.Spin);
        wheelMenu.particles = Ui("WheelParticles", wheel.transform, 0, 50).AddComponent<ParticleSystem>();
        // MainGameMenuB and GameOverMenu both hold this one wheel menu.
        mgm.spinWheelMenu = wheelMenu;
        overMenu.spinner = wheelMenu;

        GameObject gold = Menu("GoldMenu", c, "uislidein", "uislideout", 0.4f, Ev(0.4f, "DoneMoveIn"));
        GoldMenu goldMenu = gold.AddComponent<GoldMenu>();
        goldMenu.display = Ui("GoldDisplay", gold.transform, 0, 0);
        goldMenu.txtGold = Txt("TxtBankGold", goldMenu.display.transform, 0, 300, "");
        Btn("BtnGold1", goldMenu.display.transform, 0, 100).onClick.AddListener(goldMenu.ClickBuyGoldLevel1);
        Btn("BtnGold2", goldMenu.display.transform, 0, 0).onClick.AddListener(goldMenu.ClickBuyGoldLevel2);
        Btn("BtnGold3", goldMenu.display.transform, 0, -100).onClick.AddListener(goldMenu.ClickBuyGoldLevel3);
        // The purchase blocker is built hidden.
        goldMenu.purchaseBlocker = Img("PurchaseBlocker", gold.transform, 0, 0, "blocker").gameObject;
        goldMenu.purchaseBlocker.SetActive(false);
        Btn("BtnGoldBack", gold.transform, -250, 520).onClick.AddListener(goldMenu.ClickBack);
        overMenu.goldMenu = gold;

        GameObject setting = Menu("SettingMenu", c, "uislidein", "uislideout", 0.4f, Ev(0.4f, "DoneMoveIn"));
        SettingMenu settingMenu = setting.AddComponent<SettingMenu>();
        settingMenu.musicIcon = Tgl("IconSetMusic", setting.transform, -150, 200, null);
        settingMenu.soundIcon = Tgl("IconSetSound", setting.transform, -150, 100, null);
        settingMenu.musicToggle = Tgl("TglSetMusic", setting.transform, 100, 200, settingMenu.ClickMusic);
        settingMenu.soundToggle = Tgl("TglSetSound", setting.transform, 100, 100, settingMenu.ClickSound);
        Btn("BtnSetRate", setting.transform, 0, -50).onClick.AddListener(settingMenu.ClickRate);
        Btn("BtnSetEmail", setting.transform, 0, -150).onClick.AddListener(settingMenu.ClickEmail);
        Btn("BtnSetWebsite", setting.transform, 0, -250).onClick.AddListener(settingMenu.ClickWebsite);
        Btn("BtnSetBack", setting.transform, -250, 520).onClick.AddListener(settingMenu.ClickBack);
        // The lambda captures both locals, activating the settings menu before calling MoveIn on
        // it.
        settingsB.onClick.AddListener(() => { setting.SetActive(true); settingMenu.MoveIn(); });

        // Shared by the ingredient shop and the prize wheel: the pack opening, its contents and one alert.
        GameObject open = Ui("OpenAnimation", c, 0, 0);
        open.SetActive(false);
        Image pack = Img("PackOpen", open.transform, 0, 100, "food_get_box");
        // The pack opening clip lasts one second and fires DoneOpenPackage at its end; its
        // contents panel is BreadPanel.
        pack.gameObject.AddComponent<Animator>().AddClip("food_open", 1f, Ev(1f, "DoneOpenPackage"));
        PackageOpen packOpen = pack.gameObject.AddComponent<PackageOpen>();

        GameObject bread = Ui("BreadPanel", c, 0, 0);
        bread.SetActive(false);
        BreadPanel breadPanel = bread.AddComponent<BreadPanel>();
        breadPanel.topPackage = Img("TopPackage", bread.transform, 0, 300, null);
        breadPanel.bread = Img("Bread", bread.transform, 0, -120, "bread").gameObject;
        ((RectTransform)breadPanel.bread.transform).sizeDelta = new Vector2(560, 400);
        breadPanel.theButton = Btn("BtnBreadOk", bread.transform, 0, -150).gameObject;
        // The bread OK button goes to GameOverMenu.PressAutoCloseIngrPack, whether the shop or the
        // wheel opened the pack.
        breadPanel.theButton.GetComponent<Button>().onClick.AddListener(overMenu.PressAutoCloseIngrPack);
        packOpen.contentPanel = bread;

        GameObject alert = Menu("AlertMenu", c, "uislidein", "uislideout", 0.4f, Ev(0.4f, "DoneMoveIn"));
        AlertMenu alertMenu = alert.AddComponent<AlertMenu>();
        alertMenu.board = Img("AlertBoard", alert.transform, 0, 0, "alert_board").gameObject;
        alertMenu.txtTitle = Txt("TxtAlertTitle", alertMenu.board.transform, 0, 150, "");
        alertMenu.txtMessage = Txt("TxtAlertMessage", alertMenu.board.transform, 0, 0, "");
        // The alert icon has no sprite and starts hidden.
        alertMenu.img = Img("AlertIcon", alertMenu.board.transform, 0, 70, null);
        alertMenu.img.gameObject.SetActive(false);
        Button alertB = Btn("BtnAlertOk", alertMenu.board.transform, 0, -150);
        alertB.onClick.AddListener(alertMenu.PressOK);

        // The shop and the wheel share one pack animation, one bread panel and one alert, so what
        // one of them leaves in these objects the other sees next.
        shopMenu.openAnimation = open;
        shopMenu.breadPanel = breadPanel;
        shopMenu.alert = alertMenu;
        wheelMenu.openAnimation = open;
        wheelMenu.breadPanel = breadPanel;
        wheelMenu.alert = alertMenu;
        // The wheel's prize alert also readies the wheel for its next spin.
        alertB.onClick.AddListener(wheelMenu.Reset);

        // The fader is the canvas's last child, with the fader sprite and a SceneFader.
        GameObject fader = Ui("Fader", c, 0, 0);
        fader.AddComponent<Image>().sprite = Sp("fader");
        fader.AddComponent<SceneFader>();

        // Activation follows creation order: the managers first, then audio, camera, background
        // and finally the Canvas; children turned off earlier stay off.
        foreach (GameObject g in roots)
        {
            g.SetActive(true);
        }
    }

    /// <summary>
    /// Builds five food entries, each from an animal template with six Animator clips, a FoodProxy
    /// whose values rise with the index, a FoodControl and a list of secret ingredient
    /// requirements.
    /// </summary>
    static FoodInfo[] Foods(string[] secretNames)
    {
        string[] names = { "Bagel", "Donut", "Pretzel", "Waffle", "Croissant" };
        int[] maxLevels = { 3, 3, 4, 4, 5 };
        FoodInfo[] foods = new FoodInfo[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject animal = Engine.NewTemplate(names[i]);
            animal.AddComponent<SpriteRenderer>().sprite = Sp("animal_" + names[i].ToLower());
            Animator a = animal.AddComponent<Animator>();
            a.AddClip("idle", 1f);
            a.AddClip("move", 0.5f);
            a.AddClip("stop", 0.2f);
            a.AddClip("feed", 0.5f);
            a.AddClip("pressed", 0.3f);
            a.AddClip("complete", 1f);
            FoodProxy proxy = animal.AddComponent<FoodProxy>();
            // Values by index i: speed 5 + 0.5i, wantCnt 3 + i / 2 by integer division, gold 5 +
            // 2i; for Croissant (i = 4) that is speed 7, wantCnt 5, gold 13, and for Waffle (i =
            // 3) wantCnt 4.
            proxy.speed = 5f + i * 0.5f;
            proxy.wantCnt = 3 + i / 2;
            proxy.goldValue = 5 + i * 2;
            animal.AddComponent<FoodControl>();

            // Two secrets for the first two foods, three for the others (a rare one among them).
            int n = i < 2 ? 2 : 3;
            SecretRequire[] secrets = new SecretRequire[n];
            for (int k = 0; k < n; k++)
            {
                // The first two come from the six common names, the third from index 6 + i % 5:
                // Bagel (i = 0) needs sp_salt and sp_sugar, Croissant (i = 4) needs sp_cinnamon,
                // sp_vanilla and sp_goldflake at index 10.
                string s = k < 2 ? secretNames[(i + k) % 6] : secretNames[6 + i % 5];
                // Requirement counts are 1, 2 and 3 in slot order.
                secrets[k] = new SecretRequire { item = Sp(s), requirement = k + 1 };
            }
            // foodid equals the array index; maxLevels is parallel to names, so a Croissant's
            // maxLevel is 5.
            foods[i] = new FoodInfo { foodid = i, prefab = animal, maxLevel = maxLevels[i], secrets = secrets };
        }
        return foods;
    }

    // The prefabs the scripts load from Resources; returns the click effect, a prefab the level refers to.
    static GameObject Prefabs()
    {
        // Three ingredient button prefabs with the same layout, differing only in name and
        // Resources key.
        IngrButtonPrefab("IngrButton");
        IngrButtonPrefab("SpIngrButton");
        IngrButtonPrefab("PowerupButton");

        // The click effect is a template with up to 6 particles, returned instead of stored in
        // Resources.
        GameObject effect = Engine.NewTemplate("ClickIngrEffect");
        effect.AddComponent<ParticleSystem>().maxParticles = 6;
        effect.AddComponent<particle>();

        // One gray Material shared by all three row slots and the ingredient menu item.
        Material gray = new Material();
        gray.name = "gray";
        GameObject row = Engine.NewTemplate("FoodDisplay");
        row.AddComponent<RectTransform>();
        FoodDisplay fd = row.AddComponent<FoodDisplay>();
        // The row's background is its own Image, and clicking the row calls ClickSelect.
        fd.background = row.AddComponent<Image>();
        row.AddComponent<Button>().onClick.AddListener(fd.ClickSelect);
        fd.foodImage = Img("FoodImage", row.transform, -200, 0, null);
        fd.txtLevel = Txt("TxtLevel", row.transform, -60, 50, "");
        fd.ingrDisplays = new MenuIngrDisplay[3];
        for (int i = 0; i < 3; i++)
        {
            // Slots step 110 pixels apart: x is -40, 70 and 180 for i = 0, 1 and 2.
            GameObject slot = Ui("IngrSlot" + i, row.transform, -40 + 110 * i, -30);
            Button b = slot.AddComponent<Button>();
            MenuIngrDisplay d = slot.AddComponent<MenuIngrDisplay>();
            d.imgIngr = Img("ImgIngr", slot.transform, 0, 0, null);
            d.txtAmount = Txt("TxtAmount", slot.transform, 30, -30, "");
            d.parentDisplay = fd;
            d.hsvMat = gray;
            // Each slot's click calls Upgrade on its own display, which links back to the row
            // through parentDisplay.
            b.onClick.AddListener(d.Upgrade);
            fd.ingrDisplays[i] = d;
        }
        Resources.Add("FoodDisplay", row);

        GameObject gift = Engine.NewTemplate("GiftMenuItem");
        gift.AddComponent<RectTransform>();
        gift.AddComponent<Image>().sprite = Sp("gift_back");
        gift.AddComponent<GiftMenuItem>();
        Resources.Add("GiftMenuItem", gift);

        GameObject item = Engine.NewTemplate("IngrMenuItem");
        item.AddComponent<RectTransform>();
        IngrMenuItem mi = item.AddComponent<IngrMenuItem>();
        mi.img = Img("Img", item.transform, 0, 0, null);
        mi.amount = Txt("TxtAmount", item.transform, 30, -40, "");
        mi.grayMat = gray;
        Resources.Add("IngrMenuItem", item);

        // PackSprite1 to 4 are stored under "ui/food_get/PackSprite" plus i, each showing
        // food_get_top1 to 4.
        for (int i = 1; i <= 4; i++)
        {
            GameObject p = Engine.NewTemplate("PackSprite" + i);
            p.AddComponent<SpriteRenderer>().sprite = Sp("food_get_top" + i);
            Resources.Add("ui/food_get/PackSprite" + i, p);
        }
        // These entries are Sprites, not GameObjects; monster_d2 is the same cached Sprite as the
        // MonsterMask image.
        Resources.Add("ui/wheel/wheel_gold1", Sp("wheel_gold1"));
        Resources.Add("powerup_d", Sp("powerup_d"));
        Resources.Add("monster_d2", Sp("monster_d2"));
        return effect;
    }

    // Child 0 holds the ingredient's Image and the Animator, as IngrButton expects.
    static void IngrButtonPrefab(string name)
    {
        GameObject root = Engine.NewTemplate(name);
        root.AddComponent<RectTransform>();
        Button b = root.AddComponent<Button>();
        IngrButton ib = root.AddComponent<IngrButton>();
        ib.myBtn = b;
        b.onClick.AddListener(ib.ButtonDown);
        // The Ingr image is the only child added, so it is child 0; adding another child first
        // would break that.
        Img("Ingr", root.transform, 0, 0, null).gameObject.AddComponent<Animator>();
        Resources.Add(name, root);
    }

    /// <summary>
    /// A root has no parent and starts inactive; only Build's final loop switches it on.
    /// </summary>
    static GameObject Root(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        roots.Add(g);
        return g;
    }

    /// <summary>
    /// The RectTransform comes before parenting; position and scale are then set locally, with
    /// scale reset to 1 after SetParent.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x, float y)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<RectTransform>();
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.transform.localScale = new Vector3(1, 1, 1);
        return g;
    }

    // A menu beside MainPanel: inactive until opened, with its move-in clip (events given) and move-out clip.
    static GameObject Menu(string name, Transform parent, string inClip, string outClip, float inLength, params AnimationEvent[] inEvents)
    {
        // Every menu's out clip lasts 0.4 seconds and fires DoneMoveOut at its end, while the
        // move-in length and events vary by caller.
        GameObject g = Ui(name, parent, 0, 0);
        g.SetActive(false);
        Animator a = g.AddComponent<Animator>();
        a.AddClip(inClip, inLength, inEvents);
        a.AddClip(outClip, 0.4f, Ev(0.4f, "DoneMoveOut"));
        return g;
    }

    static Image Img(string name, Transform parent, float x, float y, string sprite)
    {
        // A null name leaves the Image without a sprite, as WantView and the reward slots use.
        Image img = Ui(name, parent, x, y).AddComponent<Image>();
        if (sprite != null)
        {
            img.sprite = Sp(sprite);
        }
        return img;
    }

    static Text Txt(string name, Transform parent, float x, float y, string text)
    {
        Text t = Ui(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, float x, float y)
    {
        // Only a Button is added, with no Image and no listener; callers attach their own.
        return Ui(name, parent, x, y).AddComponent<Button>();
    }

    // A toggle that starts on; one without a listener only displays.
    static Toggle Tgl(string name, Transform parent, float x, float y, UnityAction<bool> changed)
    {
        // isOn is set before any listener is attached, so the starting value triggers no callback.
        Toggle t = Ui(name, parent, x, y).AddComponent<Toggle>();
        t.isOn = true;
        if (changed != null)
        {
            t.onValueChanged.AddListener(changed);
        }
        else
        {
            t.interactable = false;
        }
        return t;
    }

    static AudioSource Source(GameObject g, string clip, bool loop)
    {
        AudioSource s = g.AddComponent<AudioSource>();
        // A null name gives a source with no clip, as the game and UI effect roots use.
        s.clip = clip == null ? null : Clip(clip);
        s.loop = loop;
        return s;
    }

    static AnimationEvent Ev(float time, string function)
    {
        // The event fires at time seconds into its clip and names the method to be called.
        return new AnimationEvent(time, function);
    }

    static Sprite Sp(string name)
    {
        Sprite s;
        // The first request for a name creates and stores its Sprite; later ones, such as a second
        // Sp("coin"), return that same instance.
        if (!sprites.TryGetValue(name, out s))
        {
            s = new Sprite();
            s.name = name;
            sprites[name] = s;
        }
        return s;
    }

    static AudioClip Clip(string name)
    {
        // Unlike Sp there is no cache, so each call yields a separate AudioClip even for the same
        // name.
        AudioClip a = new AudioClip();
        a.name = name;
        return a;
    }
}
