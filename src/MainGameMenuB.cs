/*
 * Runs one round of a feeding game. Each frame, Update counts down the round clock (twice as fast
 * while a monster is waiting), reads mouse or touch input, and walks the current animal toward the
 * pressed point or toward a clicked ingredient button. When the animal arrives, UpdateMoveFood
 * settles the target: a power-up, a special ingredient, the wanted ingredient (gold, time, combo,
 * and a new animal once the current one is complete) or a wrong one (the animal turns into a
 * monster until a left swipe clears it). Buttons sit on grid slots that SetupGridSlots builds in
 * Start. ingrButtonsList, foodList and monsterList are the shared state that pause, reset and game
 * over walk through. Static events hooked in OnEnable start the run (GameStart) and end it
 * (DoneGameOver).
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using System;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.Security.Cryptography;
using SmartLocalization;

public class MainGameMenuB : MonoBehaviour
{
    /// <summary>
    /// Tolerance in degrees: a swipe within 30 degrees of an axis counts as a swipe in that
    /// direction.
    /// </summary>
    private const float mAngleRange = 30;
    /// <summary>
    /// On release, a swipe needs more than this many screen pixels of travel and more than
    /// mMinVelocity pixels per second.
    /// </summary>
    private const float mMinSwipeDist = 50.0f;
    private const float mMinVelocity = 500.0f;

    public delegate void EventAction();

    public GameObject pausePanel = null;
    public GameOverMenu gameOverPanel = null;
    public SpinWheelMenu spinWheelMenu = null;

    /// <summary>
    /// Seconds added per correct feed, and added again when the animal is completed; AddGameTime
    /// caps the total at gameInitTime.
    /// </summary>
    public float addTime = 1.2f;
    /// <summary>
    /// Starting clock value. It is also the clock's upper bound and the divisor for the timer bar's
    /// fill.
    /// </summary>
    public float gameInitTime;
    /// <summary>
    /// Remaining seconds in the round. Update subtracts frame time from it, doubled in monster
    /// mode, and CheckGameOver ends the round once it reaches 0 or less.
    /// </summary>
    private float gameTime;

    StatsManager stats;

    private readonly Vector2 mXAxis = new Vector2(1.0f, 0.0f);
    private readonly Vector2 mYAxis = new Vector2(0.0f, 1.0f);

    public Text txtRemainSec = null;
    public Text txtRemainMS = null;
    public Text txtGoldCnt = null;
    public Text txtFoodCnt = null;
    public Text txtMaxComboCnt = null;
    public Image timerBar = null;
    public WantView wantView = null;
    public GameObject coinEffect = null;

    private AnimalManager animalMgr = null;
    private IngrManager ingrMgr = null;
    private ScoreManager scoreMgr = null;
    private SoundManager soundMgr = null;
    private GameAudioEffect gameAudio = null;

    public float foodDeliverySpeed = 5.0f;

    // Combo
    private int comboCounter = 0; // if it is greater than 0, combo is on
    private int maxComboCounter = 0;
    /// <summary>
    /// Seconds left before the combo lapses. ProcessCombo refills it to initComboTimer and
    /// UpdateCombo drains it every frame.
    /// </summary>
    private float comboTimer = 0.0f;
    public float initComboTimer = 2.2f;
    public ComboControl comboController = null;
    
    /////////////////////////////////////////////
    // Touch/mouse controls
    Vector2 mStartPosition = new Vector2();
    /// <summary>
    /// Time.time at the press. The release uses it to turn swipe length into pixels per second.
    /// </summary>
    float mSwipeStartTime = 0.0f;

    public GameObject mouseEffect;
    public GameObject clickIngrEffect = null;

    // colliders
    public ParticleAttractor coinAttractor;

    /// <summary>
    /// The animal being steered and fed. SpawnAnimal replaces it, and it keeps pointing at a killed
    /// animal while a monster waits to be swiped away.
    /// </summary>
    FoodProxy foodAvatar = null;
    bool bAvatarMove = false;

    /// <summary>
    /// Countdown to the next power-up or special ingredient button, redrawn between 8 and 30
    /// seconds each time.
    /// </summary>
    float spAppearTime = 0;

    /// <summary>
    /// World point the animal walks toward, with z forced to 0. A new press only clears the current
    /// target when it differs from this point in x or y.
    /// </summary>
    Vector3 destPos;
    /// <summary>
    /// True while the animal is walking to destPos; cleared on any arrival.
    /// </summary>
    bool moveFood = false;

    System.Random rand = new System.Random();

    /// <summary>
    /// IngrButton components of every button on the board: normal, special and power-up.
    /// </summary>
    ArrayList ingrButtonsList = null;
    /// <summary>
    /// Size of the pick window used by AddTrunkRandomize.
    /// </summary>
    public int numButtons = 8;
    public int maxButtons = 8;

    /// <summary>
    /// targetIngr and targetButton are set by ClickIngrButton and cleared by a press on open
    /// ground. A non-null targetIngr on arrival is what triggers feeding.
    /// </summary>
    Sprite targetIngr = null;
    IngrButton targetButton = null;

    /// <summary>
    /// True while fewer than 5 seconds remain. Animals spawned in this mode start out hurried.
    /// </summary>
    bool hurryMode = false;
    /// <summary>
    /// True while a monster waits to be swiped. It doubles the clock's drain and runs the hint-hand
    /// timer.
    /// </summary>
    bool monsterMode = false;

    /// <summary>
    /// foodList holds the animals in the scene. monsterList holds monsters in creation order, and a
    /// left swipe removes index 0 first.
    /// </summary>
    ArrayList foodList = null;
    ArrayList monsterList = null;

    /// <summary>
    /// Gates all per-frame play logic in Update. Pause, game over, the tutorial and GameStart
    /// switch it.
    /// </summary>
    bool runGame = false;
    /// <summary>
    /// Cell count of a 6-column grid (6 rows here). SetupGridSlots drops 6 or 12 cells on tall
    /// screens, then 6 skipped cells, after which it equals gridSlots.Length.
    /// </summary>
    int slots = 20 + 16;
    GridLocation[] gridSlots = null;
    /// <summary>
    /// Cell edge in world units, set to areaWidth / 5 by SetupGridSlots.
    /// </summary>
    float gridSize = 1.0f;
    float minx;
    float miny;
    float areaWidth;
    float areaHeight;

    //////////////////////////////////////////////////////
    /////// User Interface

    public GameObject tutorial = null;
    public MonsterMaskControl monsterMask = null;
    public TimeUIControl timerControl = null;
    public StartGameControl startControl = null;
    public GameOverControl gameOverControl = null;

    public PlateControl plate = null;

    /// <summary>
    /// Clamp rectangle for the animal, extending half a cell beyond the outermost grid cells.
    /// CropPosToMovableArea reads it.
    /// </summary>
    Vector2 moveTopLeft = new Vector2();
    Vector2 moveBottomRight = new Vector2();

    /// <summary>
    /// Height at which new animals are placed, always at x = 0.
    /// </summary>
    float animalDropHeight = 0;

    /// <summary>
    /// Seconds of monster mode before the swipe hint hand appears.
    /// </summary>
    public float monsterHandTime = 1.8f;
    public GameObject monsterHand;
    float currMonsterHandTime = 0;
    bool monsterTutActive = false;

    //Winning Prize
    bool endGame = false;
    public TreasureBox treasure;

    //Power Ups
    public PowerUpMgr powerupMgr;
    /// <summary>
    /// Seconds left of the "anything" power-up. While bPowerup is true, any ingredient counts as
    /// the wanted one.
    /// </summary>
    float powerUpDuration = 0.0f;
    bool bPowerup = false;

    // Spawn Ingr
    int maxIngrCnt = 4;
    /// <summary>
    /// Delay before an extra ingredient button appears, once UpdateIngrSpawn arms it through
    /// bIngrSpawn.
    /// </summary>
    float ingrSpawnTimer = 3;
    bool bIngrSpawn = false;

    /// <summary>
    /// Normal-ingredient count at which the next permanent extra button is armed. It steps by 5.
    /// </summary>
    int nextSpawnIngr = 5;

    /// <summary>
    /// A negative value means a random animal on each spawn. Start and ResetGame overwrite it with
    /// PlayerPrefs "firstfoodindex", which GetInt returns as 0 when absent, so later spawns use
    /// that fixed index unless a negative value is stored.
    /// </summary>
    int animalIndex = -1;
    string error = "No Error";

    /// <summary>
    /// Uniform value in [min, max); for example (8, 30) with a sample of 0.5 gives 19.
    /// </summary>
    double NextDouble(System.Random rng, double min, double max)
    {
        return min + rng.NextDouble() * (max - min);
    }

    /// <summary>
    /// Turns the trail particle emission on while the button is held and off on release. It does
    /// nothing if mouseEffect has no ParticleSystem.
    /// </summary>
    public void SetEnableMouseEffect(bool b)
    {
        ParticleSystem ps = mouseEffect.GetComponent<ParticleSystem>();
        if (ps)
        {
            ps.enableEmission = b;
        }
    }

    void UpdateMouseEffect()
    {
        if (mouseEffect.activeSelf)
        {
            Vector3 mousePos = Input.mousePosition;
            // Sets the depth to the camera-to-effect distance so ScreenToWorldPoint lands on the
            // effect's own z plane.
            mousePos.z = mouseEffect.transform.position.z - Camera.main.transform.position.z;
            mouseEffect.transform.position = Camera.main.ScreenToWorldPoint(mousePos);
        }
    }

    void CreateFootPrint()
    {
    }

    public void DisableWantView()
    {
        wantView.SetShow(false);
    }

    /// <summary>
    /// A press starts a walk toward the pressed point and records where and when a swipe begins. A
    /// release classifies the gesture by speed, distance and angle.
    /// </summary>
    void UpdateInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A press exactly on the current destination keeps any clicked ingredient target. Any
            // other press drops the target, so arrival there just stops the walk.
            if (destPos.x != mousePos.x || destPos.y != mousePos.y)
            {
                targetIngr = null;
                targetButton = null;
                MoveMyFood();
                CreateFootPrint();
            }
            mSwipeStartTime = Time.time;
            SetEnableMouseEffect(true);
        }

        if (Input.GetMouseButtonUp(0))
        {
            SetEnableMouseEffect(false);

            // Example: 200 pixels in 0.2 seconds is 1000 pixels per second, above the 500 needed,
            // and 200 is above the 50-pixel distance minimum.
            float swipeTime = Time.time - mSwipeStartTime;
            Vector2 mEndPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            Vector2 swipe = mEndPosition - mStartPosition;

            float swipeVelocity = swipe.magnitude / swipeTime;

            if (swipeVelocity > mMinVelocity && swipe.magnitude > mMinSwipeDist)
            {
                // if the swipe has a valid velocity and distance traveled, check the angle
                // at which it was performed to determine direction
                swipe.Normalize();

                // compare the swipe to the x axis (horizontal)

                float angleOfSwipe = Vector2.Dot(swipe, mXAxis);
                // Angle to +x in degrees. Example: a swipe of (-1, 0.2) normalises to a dot of
                // about -0.98, an acos of about 169, and 180 - 169 = 11 < 30, so it counts as a
                // left swipe.
                angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;

                // if the angle of the swipe is in a certain range, execute and exit
                if (angleOfSwipe < mAngleRange)
                {
                    OnSwipeRight();
                    return;
                }
                else if (180.0f - angleOfSwipe < mAngleRange)
                {
                    OnSwipeLeft();
                    return;
                }

                // do the same as above for the y axis (vertical)

                angleOfSwipe = Vector2.Dot(swipe, mYAxis);
                // Reached only when the swipe is not within 30 degrees of horizontal. The same
                // test is repeated against +y for up and down.
                angleOfSwipe = Mathf.Acos(angleOfSwipe) * Mathf.Rad2Deg;

                if (angleOfSwipe < mAngleRange)
                {
                    OnSwipeTop();
                    return;
                }
                else if (180.0f - angleOfSwipe < mAngleRange)
                {
                    OnSwipeBottom();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Refuses while there is no avatar, the avatar cannot move, or the treasure box is open.
    /// Otherwise it aims at the current pointer position, which is not the button's centre, and
    /// faces the avatar toward it; equal x faces left.
    /// </summary>
    void MoveMyFood()
    {
        if (foodAvatar && foodAvatar.CanMove() && treasure.isPressOpen == false)
        {
            Vector3 mousePos = Input.mousePosition;
            destPos = Camera.main.ScreenToWorldPoint(mousePos);
            destPos.z = 0.0f;

            float currX = foodAvatar.gameObject.transform.position.x;
            if (currX < destPos.x)
            {
                foodAvatar.FaceRight();
            }
            else
            {
                foodAvatar.FaceLeft();
            }

            foodAvatar.StartMove();
            moveFood = true;
        }
    }

    /// <summary>
    /// Needs a waiting monster and time left. It dismisses the oldest monster, drops a fresh animal
    /// with a new wanted ingredient, ends monster mode and resets the hint hand.
    /// </summary>
    void OnSwipeLeft()
    {
        if (monsterList.Count > 0 && gameTime > 0)
        {
            FoodMonster monster = (FoodMonster)monsterList[0];
            monster.MoveOut();
            monsterList.RemoveAt(0);

            SpawnAnimal();
            foodAvatar.transform.position = new Vector3(0, animalDropHeight, 0);
            foodList.Add(foodAvatar);
            AssignWantFood(foodAvatar);
            if (hurryMode)
            {
                foodAvatar.Hurry();
            }

            gameAudio.StopMonsterHowl();
            gameAudio.MonsterSwipe();
            monsterMask.MoveOut();

            monsterMode = false;
            DisableMonsterTut();

            // In hurry mode the timer keeps its hurry animation, so only the monster animation is
            // stopped, and only outside hurry mode.
            if (!hurryMode)
            {
                timerControl.StopAnimation();
            }
        }
    }

    void OnSwipeRight()
    {
    }

    void OnSwipeTop()
    {
    }

    void OnSwipeBottom()
    {
    }

    void Awake()
    {
        ingrButtonsList = new ArrayList();
    }

    /// <summary>
    /// The handlers are static events, so they are added on enable and removed on disable to keep a
    /// disabled or destroyed menu off their invocation lists.
    /// </summary>
    void OnEnable()
    {
        FoodControl.OnClicked += PrepareNextFood;
        ParticleAttractor.OnClicked += ResetCoinEffect;
        IngrButton.OnClicked += ClickIngrButton;

        StartGameControl.OnStart += GameStart;
        GameOverControl.OnEndGame += DoneGameOver;
    }

    void OnDisable()
    {
        FoodControl.OnClicked -= PrepareNextFood;
        ParticleAttractor.OnClicked -= ResetCoinEffect;
        IngrButton.OnClicked -= ClickIngrButton;

        StartGameControl.OnStart -= GameStart;
        GameOverControl.OnEndGame -= DoneGameOver;
    }

    public void PrepareNextFood()
    {
    }

    /// <summary>
    /// Takes the sprites of input[startIndex..endIndex) and reorders them by drawing each from the
    /// first cnt remaining entries. After cnt draws the window resets to min(numButtons,
    /// remaining). Example with 10 sprites and numButtons 8: draws come from windows of 8,7,…,1,
    /// then 2,1. Because cnt never exceeds the remaining count, rand.Next stays in range.
    /// </summary>
    public ArrayList AddTrunkRandomize(ArrayList input, int startIndex, int endIndex, int range)
    {
        ArrayList myList = new ArrayList();

        for(int i = startIndex; i < endIndex; i++)
        {
            Sprite spr = ((GameObject)input[i]).GetComponent<SpriteRenderer>().sprite;
            myList.Add(spr);
        }

        ArrayList output = new ArrayList();
        int cnt = numButtons;
        if (cnt > myList.Count)
        {
            cnt = myList.Count;
        }

        while (myList.Count > 0)
        {
            int c = myList.Count;
            int rIndex = rand.Next(cnt);
            output.Add(myList[rIndex]);
            myList.RemoveAt(rIndex);

            cnt--;
            if (cnt <= 0)
            {
                cnt = (numButtons < c - 1) ? numButtons : c - 1;
            }
        }

        return output;
    }

    /// <summary>
    /// Two sprites match when their names compare equal under String.Compare's culture-sensitive
    /// rules, even if they are different objects.
    /// </summary>
    public bool CompareSprite(Sprite a, Sprite b)
    {
        if (String.Compare(a.name, b.name) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// obj is the clicked button's Image, and its parent carries the IngrButton. The effect spawns
    /// at z = -20, then the walk starts; the target is settled on arrival in UpdateMoveFood.
    /// </summary>
    public void ClickIngrButton(Image obj)
    {
        Vector3 pos = obj.transform.position;
        pos.z = -20;
        Instantiate(clickIngrEffect, pos, Quaternion.identity);

        targetIngr = obj.sprite;
        targetButton = obj.transform.parent.gameObject.GetComponent<IngrButton>();

        MoveMyFood();
    }

    /// <summary>
    /// Each successful feed extends the chain. Another feed within initComboTimer seconds (2.2 by
    /// default) continues it, and the combo display appears from a chain of 2. Example: feeds at 0
    /// s and 1.5 s show "2"; with no feed by 3.7 s, UpdateCombo resets it.
    /// </summary>
    void ProcessCombo()
    {
        comboCounter++;
        scoreMgr.SetNewCombo(comboCounter);
        txtMaxComboCnt.text = scoreMgr.GetMaxCombo().ToString();

        comboTimer = initComboTimer;
        if (comboCounter >= 2)
        {
            comboController.SetComboCount(comboCounter);
            comboController.ShowCombo();
        }
    }

    /// <summary>
    /// The gold label is not set directly: GoldAmountUI is given the new total to move toward.
    /// </summary>
    public void AddPlayGold(int amt)
    {
        scoreMgr.AddCoin(amt);
        if (txtGoldCnt)
        {
            txtGoldCnt.GetComponent<GoldAmountUI>().SetTargetAmount(scoreMgr.GetCoinCnt());
        }
    }

    /// <summary>
    /// Adds the treasure's stored gold and zeroes it, so a second call adds no more gold, and then
    /// adds a fixed 250 bonus.
    /// </summary>
    public void AddTreasureGold()
    {
        AddPlayGold(treasure.GetGoldValue());
        treasure.SetGoldValue(0);
        scoreMgr.AddBonus(250);
    }

    /// <summary>
    /// Steps toward destPos at the avatar's speed and clamps the result to the movable area. Within
    /// sqrt(0.1) ≈ 0.32 units it calls PrepareStop every frame; within 0.1 units it stops and
    /// settles any clicked target.
    /// </summary>
    void UpdateMoveFood()
    {
        if (moveFood && endGame == false)
        {
            float currSpeed = foodAvatar.GetSpeed();
            foodAvatar.gameObject.transform.position = Vector3.MoveTowards(foodAvatar.gameObject.transform.position, destPos, currSpeed * Time.deltaTime);
            Vector3 myPos = foodAvatar.transform.position;
            myPos = CropPosToMovableArea(myPos);
            foodAvatar.transform.position = myPos;

            Vector3 dist = myPos - destPos;
            float distCompare = dist.sqrMagnitude;
            if (distCompare > 0.01f && distCompare < 0.1f)
            {
                foodAvatar.PrepareStop();
            }
            else if (distCompare <= 0.01f)
            {
                foodAvatar.StopMove();
                if (targetIngr != null)
                {
                    stats.RegEnd();
                    stats.RegStart();

                    // Power-up buttons are recognised by their sprite, and -1 means the sprite is
                    // not a power-up. Power-ups and special ingredients are consumed without
                    // checking the wanted ingredient, and they add no time and no replacement
                    // button.
                    int pow_index = powerupMgr.GetPowerIndex(targetIngr);
                    if (pow_index != -1)
                    {
                        DoPowerUp(pow_index);
                        RemoveButton(targetButton);
                        foodAvatar.ChangeState(FoodState.CharStateFeed);
                        ProcessCombo();
                    }
                    else if (targetButton.GetIsSpIngr())
                    {
                        ingrMgr.IncrIngr(targetButton.GetCurrIngr(), 1);
                        scoreMgr.IncrIngrCnt();
                        RemoveButton(targetButton);
                        foodAvatar.ChangeState(FoodState.CharStateFeed);
                        ProcessCombo();
                    }
                    else
                    {
                        // A match by sprite name, or any button while the "anything" power-up
                        // runs. The button is replaced one for one so the board count is
                        // unchanged.
                        Sprite food = foodAvatar.GetWantIngr();
                        if ( CompareSprite(targetIngr, food) || bPowerup )
                        {
                            // The button's position is read before RemoveButton so the treasure
                            // box can appear where the final ingredient was.
                            Vector3 newPos = targetButton.transform.position;
                            RemoveButton(targetButton);
                            AddNewIngrButtons(1, false);
                            foodAvatar.Eat();
                            AddGameTime(addTime);

                            AddPlayGold(foodAvatar.GetGoldValue());
     
                            // A completed animal is counted and killed, the treasure takes a gold
                            // value from its want count, and a new animal drops in hurried if
                            // needed. The clock gains addTime a second time.
                            if (foodAvatar.GetIsComplete())
                            {
                                foodAvatar.IncrAnimalComplete(1);
                                scoreMgr.IncrFoodCnt(foodAvatar.GetFoodInfo().level);
                                txtFoodCnt.text = scoreMgr.GetFoodCnt().ToString();

                                treasure.SetGoldValue(foodAvatar.GetCurrWantCnt());

                                foodAvatar.Unhurry();
                                foodList.Remove(foodAvatar);
                                foodAvatar.Kill();
                                
                                gameAudio.ServeAnimal();

                                SpawnAnimal();
                                foodAvatar.transform.position = new Vector3(0, animalDropHeight, 0);
                                if (hurryMode)
                                {
                                    foodAvatar.Hurry();
                                }

                                foodList.Add(foodAvatar);
                                // During the power-up the want view is locked showing the power-up
                                // sprite, so the swap and the new wanted ingredient are skipped;
                                // UpdatePowerUp assigns them when it expires.
                                if (!bPowerup)
                                {
                                    wantView.WindowSwap();
                                }

                                AddGameTime(addTime);
                                treasure.transform.position = newPos;
                                treasure.ShowTreasureBox(true);
                            }
                            else if (!bPowerup)
                            {
                                wantView.OpenWindow();
                            }

                            if (!bPowerup)
                            {
                                AssignWantFood(foodAvatar);

                                scoreMgr.IncrNormIngrCnt();

                                gameAudio.Feed();
                            }

                            ProcessCombo();
                        }
                        else
                        {
                            scoreMgr.IncrMonsterCnt();
                            // Monster level is the animal's maxLevel minus 2, with a floor of 1.
                            // For example maxLevel 5 gives 3, and maxLevel 2 gives 0, raised to 1.
                            int levelMax = foodAvatar.GetFoodInfo().maxLevel - 2;
                            if (levelMax < 1)
                            {
                                levelMax = 1;
                            }

                            // The animal leaves the scene and a monster takes its place at the
                            // same spot. The combo breaks, and monster mode doubles the clock's
                            // drain until a left swipe.
                            foodAvatar.Hide();
                            foodAvatar.SetEnableMove(false);
                            foodAvatar.Unhurry();
                            foodList.Remove(foodAvatar);
                            foodAvatar.Kill();

                            FoodMonster monster = animalMgr.GetMonster(levelMax);
                            monster.transform.position = foodAvatar.transform.position;
                            monsterList.Add(monster);

                            RemoveButton(targetButton);
                            AddNewIngrButtons(1, false);

                            gameAudio.TurnMonster();
                            gameAudio.MonsterHowl();

                            comboCounter = 0;
                            monsterMask.ScarySprite();
                            monsterMask.MoveIn();
                            if (!hurryMode)
                            {
                                timerControl.MonsterMode();
                            }
                            monsterMode = true;
                            wantView.CloseWindow(false);
                        }
                    }
                }
                // Cleared on every arrival, with or without a target, so the next press or click
                // starts a fresh walk.
                moveFood = false;
            }
        }
    }

    public void Hurry()
    {
        foreach (FoodProxy proxy in foodList)
        {
            proxy.Hurry();
        }
    }

    public void UnHurry()
    {
        foreach (FoodProxy proxy in foodList)
        {
            proxy.Unhurry();
        }
    }

    /// <summary>
    /// Switches at 5 seconds remaining: below it, all animals hurry and hurry sounds and UI start;
    /// once time is added back to 5 or more, they stop. Example: 4.9 s enters hurry, and a correct
    /// feed (+1.2 s, giving 6.1 s) leaves it. The flag makes each switch happen once.
    /// </summary>
    void UpdateHurry()
    {
        float hurryLimit = 5.0f;
        if (hurryMode == false && gameTime < hurryLimit)
        {
            Hurry();
            hurryMode = true;
            timerControl.HurryMode();

            gameAudio.Hurry();
        }

        if (hurryMode == true && gameTime >= hurryLimit)
        {
            UnHurry();
            hurryMode = false;
            timerControl.StopAnimation();

            gameAudio.StopHurry();
        }
    }

    /// <summary>
    /// Creates num buttons from Resources prefabs. A special button gets SpMode(3) and a ranked
    /// ingredient; a normal one gets an ingredient that avoids duplicates where possible. Each is
    /// centred on a free grid slot, parented under this object and scaled to 1.26.
    /// </summary>
    void AddNewIngrButtons(int num, bool spingr)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject obj = null;
            IngrButton info = null;
            if (spingr)
            {
                obj = (GameObject)Instantiate(Resources.Load("SpIngrButton"), new Vector3(0, 0, 0), Quaternion.identity);
                info = obj.GetComponent<IngrButton>();
                info.SpMode(3);

                Sprite controlSpIngr = ingrMgr.GetNextRankedIngr(80, 19, 1);
                info.ChangeIngr(controlSpIngr);
            }
            else
            {
                obj = (GameObject)Instantiate(Resources.Load("IngrButton"), new Vector3(0, 0, 0), Quaternion.identity);
                info = obj.GetComponent<IngrButton>();

                // The new button is added to ingrButtonsList only later, so the duplicate check
                // compares against the existing buttons alone.
                PseudoRandAssignIngrButton(info);
            }

            UnityEngine.UI.Button b = obj.GetComponent<UnityEngine.UI.Button>();
            // FindSlotIndex returns -1 when no slot is free, and the result indexes gridSlots
            // directly, so this relies on a free slot existing.
            int slotIndex = FindSlotIndex();
            GridLocation loc = gridSlots[slotIndex];
            float posx = loc.pos.x;
            float posy = loc.pos.y;
            loc.occupied = true;
            info.buttonLocation = loc;

            float angle = UnityEngine.Random.Range(0.0f, 6.28f);
            float slotSize = gridSize * 0.5f;
            float distFromCenter = UnityEngine.Random.Range(0.1f, slotSize - 0.1f);

            Vector3 pos = new Vector3(posx, posy, 0);
            RectTransform t = b.GetComponent<RectTransform>();
            t.anchoredPosition = pos;

            obj.transform.parent = this.gameObject.transform;
            obj.transform.localScale = new Vector3(1.26f, 1.26f, 1.0f);
            ingrButtonsList.Add(info);

            posx += gridSize;
            if (posx > minx + areaWidth + gridSize)
            {
                posx = minx;
                posy -= gridSize;
            }
        }
    }

    /// <summary>
    /// Makes up to 3 draws to find an ingredient no current button shows. If all 3 collide, the
    /// last draw is used anyway, so duplicates can still occur.
    /// </summary>
    void PseudoRandAssignIngrButton(IngrButton button)
    {
        Sprite ingr = null;
        bool pseudo_rand_success = false;
        for (int i = 0; pseudo_rand_success == false && i < 3; i++)
        {
            ingr = ingrMgr.GetNextIngr();
            pseudo_rand_success = true;
            foreach (IngrButton info in ingrButtonsList)
            {
                if (CompareSprite(info.GetCurrIngr(), ingr))
                {
                    pseudo_rand_success = false;
                    break;
                }
            }
        }

        button.ChangeIngr(ingr);
    }

    /// <summary>
    /// Places the button at a fixed corner (minx + areaWidth, miny + areaHeight), not at random.
    /// With a camera scale of 1 that is (2.4, 1.3). The locals shadow the fields of the same names
    /// and leave them unchanged.
    /// </summary>
    public void RandLocateButton(UnityEngine.UI.Button button)
    {
        GameObject scene = GameObject.Find("MainScene");

        float cameraScale = scene.transform.localScale.x;

        float ingrOffsetY = 0.5f;
        float offsetTop = 0.8f;
        float minx = -3.2f * cameraScale + offsetTop;
        float miny = -5.68f + ingrOffsetY + offsetTop;

        float areaWidth = 6.4f * cameraScale - offsetTop * 2.0f;
        float areaHeight = 5.68f;

        float maxx = minx + areaWidth;
        float miny2 = miny + areaHeight;
        Vector3 pos = new Vector3(maxx, miny2, 0);
                
        RectTransform t = button.GetComponent<RectTransform>();
        t.anchoredPosition = pos;
    }

    /// <summary>
    /// Only selects the animal. Every caller then positions it, adds it to foodList and assigns its
    /// wanted ingredient.
    /// </summary>
    void SpawnAnimal()
    {
        if (animalIndex < 0)
        {
            foodAvatar = animalMgr.GetRandNextAnimal();
        }
        else
        {
            foodAvatar = animalMgr.GetAnimalAt(animalIndex);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The grid must exist before AddNewIngrButtons places buttons, and buttons must exist
        // before AssignWantFood, which picks from ingrButtonsList.
        SetupGridSlots();

        foodList = new ArrayList();
        monsterList = new ArrayList();

        animalMgr = GameObject.Find("AnimalManager").GetComponent<AnimalManager>();
        ingrMgr = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
        scoreMgr = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();
        stats = GameObject.Find("StatsManager").GetComponent<StatsManager>();
        soundMgr = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundMgr.SetMenuMode(false);
        soundMgr.ResetSound();
        soundMgr.PlayMainMusic();

        gameAudio = GameObject.Find("GameAudioEffect").GetComponent<GameAudioEffect>();

        gameOverPanel.scoreMgr = scoreMgr;

        gameTime = gameInitTime;
        SetTimeUI();

        BgSprite bgsprite = GameObject.Find("MainScene").GetComponent<BgSprite>();
        // New animals drop lower on taller backgrounds; for example a heightDelta of 1.0 gives 1.6
        // - 0.5 = 1.1.
        animalDropHeight = 1.6f - bgsprite.heightDelta * 0.5f;

        // Shifts the coin effect left by 45% of the background's extra width and down by 5% of its
        // extra height.
        float delta_x = bgsprite.widthDelta * 0.45f;
        float delta_y = bgsprite.heightDelta * 0.05f;
        Vector3 coinBallPos = coinEffect.transform.localPosition;
        coinBallPos.x -= delta_x;
        coinBallPos.y -= delta_y;
        coinEffect.transform.localPosition = coinBallPos;

        AddNewIngrButtons(maxIngrCnt, false);

        animalIndex = PlayerPrefs.GetInt("firstfoodindex");
        SpawnAnimal();
        foodAvatar.transform.position = new Vector3(0, animalDropHeight, 0);
        foodList.Add(foodAvatar);
        AssignWantFood(foodAvatar);

        wantView.SetShutSpeed(50.0f);
        // The want window starts shut and locked; GameStart unlocks and opens it when the
        // countdown ends.
        wantView.CloseWindow(true);
        wantView.SetLock(true);

        

        SetEnableMouseEffect(false);

        // The first special or power-up button arrives after 8–30 seconds. An armed extra
        // ingredient waits 2–3 seconds.
        spAppearTime = (float)NextDouble(rand, 8.0, 30.0);
        ingrSpawnTimer = (float)NextDouble(rand, 2.0, 3.0);

        ResetScore();

        Time.timeScale = 1;

        AdjustComboPosition();

        // When the tutorial is shown, the countdown is deferred to PressDismissTutorial.
        if (PrepareTutorial() == false)
        {
            startControl.MoveIn();
        }

        monsterHand.SetActive(false);
        currMonsterHandTime = monsterHandTime;
        treasure.ShowTreasureBox(false);
    }

    /// <summary>
    /// Moves the combo display right by half of the extra width of a 6.4-unit view scaled by
    /// screenScale, and up by a quarter of heightDelta. Example: a screenScale of 1.25 gives fScale
    /// 8 and fDelta 1.6, so x moves by 0.8.
    /// </summary>
    void AdjustComboPosition()
    {
        BgSprite bgsprite = GameObject.Find("MainScene").GetComponent<BgSprite>();

        float fScale = 6.4f * bgsprite.screenScale;
        float fDelta = fScale - 6.4f;

        Vector3 localPos = comboController.transform.localPosition;
        float newY = localPos.y + bgsprite.heightDelta * 0.25f;
        float newX = localPos.x + fDelta * 0.5f;
        comboController.transform.localPosition = new Vector3(newX, newY, 1);
    }

    /// <summary>
    /// Handler for StartGameControl.OnStart; only from here does the clock run and the want window
    /// open.
    /// </summary>
    public void GameStart()
    {
        runGame = true;
        scoreMgr.StartTimer();
        wantView.SetLock(false);
        wantView.OpenWindow();
    }

    /// <summary>
    /// Handler for GameOverControl.OnEndGame. It stops play and hides the board before showing the
    /// panel.
    /// </summary>
    public void DoneGameOver()
    {
        SetPlayGame(false);
        gameOverPanel.Show();
    }

    /// <summary>
    /// Destroys all animals, monsters and buttons and marks every slot free, then rebuilds 4
    /// buttons and a new animal. The buttons are rebuilt before DropAnimal, whose AssignWantFood
    /// needs a non-empty list. The want window is left shut and locked for the next GameStart.
    /// </summary>
    public void ResetGame()
    {
        gameTime = gameInitTime;
        timerBar.fillAmount = 1.0f;
        
        if (gameOverPanel.gameObject.activeSelf)
        {
            gameOverPanel.Hide();
        }

        comboCounter = 0;
        comboController.HideCombo();

        endGame = false;
        hurryMode = false;
        monsterMode = false;
        gameAudio.StopMonsterHowl();
        gameAudio.StopHurry();
        DisableMonsterTut();

        monsterMask.DoneMoveOut();
        timerControl.StopAnimation();

        foreach (FoodProxy proxy in foodList)
        {
            Destroy(proxy.gameObject);
        }
        foodList.Clear();

        foreach (FoodMonster monster in monsterList)
        {
            Destroy(monster.gameObject);
        }
        monsterList.Clear();

        foreach (IngrButton info in ingrButtonsList)
        {
            Destroy(info.gameObject);
        }
        ingrButtonsList.Clear();

        for (int i = 0; i < gridSlots.Length; i++)
        {
            gridSlots[i].occupied = false;
        }
        
        ingrSpawnTimer = (float)NextDouble(rand, 2.0, 3.0);
        nextSpawnIngr = 5;
        maxIngrCnt = 4;
        AddNewIngrButtons(maxIngrCnt, false);

        animalIndex = PlayerPrefs.GetInt("firstfoodindex");
        DropAnimal();
        

        wantView.SetShutSpeed(50.0f);
        wantView.SetEnableUpdate(true);
        wantView.SetShow(true);
        wantView.SetLock(true);
        wantView.CloseWindow(true);

        ResetScore();
        Time.timeScale = 1;

        spAppearTime = (float)NextDouble(rand, 8.0, 30.0);

        stats.Reset();
        SetTimeUI();

        soundMgr.SetMenuMode(false);
        soundMgr.PlayMainMusic();
    }

    public void DropAnimal()
    {
        SpawnAnimal();
        foodAvatar.transform.position = new Vector3(0, animalDropHeight, 0);
        foodList.Add(foodAvatar);
        AssignWantFood(foodAvatar);
    }

    public void StartCountDown()
    {
        startControl.MoveIn();
        gameAudio.CountDown(3);
    }

    /// <summary>
    /// Caps the clock at gameInitTime; for example 29.5 + 1.2 with a cap of 30 gives 30. Negative t
    /// has no floor here, and CheckGameOver handles values of 0 or less.
    /// </summary>
    void AddGameTime(float t)
    {
        gameTime += t;
        if (gameTime > gameInitTime)
        {
            gameTime = gameInitTime;
        }
    }

    /// <summary>
    /// Lays out cell centres row by row from the top-left, 6 per row. With a camera scale of 1:
    /// minx = -2.4, areaWidth = 4.8, gridSize = 0.96, columns at x = -2.4 … 2.4, and a wrap once x
    /// passes maxx = 2.88.
    /// </summary>
    void SetupGridSlots()
    {
        GameObject scene = GameObject.Find("MainScene");
        BgSprite bgsprite = scene.GetComponent<BgSprite>();

        float cameraScale = scene.transform.localScale.x;

        float ingrOffsetY = 0.5f;
        float offsetTop = 0.8f;
        minx = -3.2f * cameraScale + offsetTop;
        miny = -5.68f + ingrOffsetY + offsetTop;

        areaWidth = 6.4f * cameraScale - offsetTop * 2.0f;
        areaHeight = 5.68f;

        float screenWidth = Screen.width;
        float  screenHeight = Screen.height;
        
        gridSize = areaWidth / 5.0f;

        float posx = minx;
        float posy = miny + areaHeight + bgsprite.heightDelta * 0.5f;

        // Taller backgrounds lose rows: a heightDelta above 2.5 leaves 24 cells (4 rows) and
        // lowers the start by two cells; above 1.0 leaves 30 cells (5 rows) and lowers it by one.
        if (bgsprite.heightDelta > 2.5f)
        {
            slots -= 12;
            posy -= gridSize * 2.0f;
        }
        else if (bgsprite.heightDelta > 1.0f)
        {
            slots -= 6;
            posy -= gridSize;
        }

        float distFromCenter = gridSize * 0.5f;
        moveTopLeft.x = posx - distFromCenter;
        // The right edge mirrors the left edge about x = 0, for example -2.88 and 2.88.
        moveBottomRight.x = Mathf.Abs(moveTopLeft.x);

        moveTopLeft.y = posy + distFromCenter;

        // Six cells are skipped below, so the array holds slots - 6 entries.
        gridSlots = new GridLocation[slots - 6];

        float maxx = minx + areaWidth + gridSize * 0.5f;

        // The skipped indices are the last three cells of the final row and the three above them,
        // a 3×2 block at the bottom right: 27–29 and 33–35 when there are 36 cells.
        int lastIndex = slots - 1;
        int secondLastIndex = slots - 2;
        int rowAboveLastIndex = slots - 7;
        int rowAboveSecondLastIndex = slots - 8;

        int thirdLastIndex = slots - 3;
        int rowAboveThirdLastIndex = slots - 9;

        int array_index = 0;
        for (int i = 0; i < slots; i++)
        {
            if (i != lastIndex && i != secondLastIndex && i != rowAboveLastIndex && i != rowAboveSecondLastIndex && i != thirdLastIndex && i != rowAboveThirdLastIndex)
            {
                gridSlots[array_index] = new GridLocation();
                gridSlots[array_index].pos = new Vector2(posx, posy);
                array_index++;
            }

            posx += gridSize;
            if (posx > maxx)
            {
                posx = minx;
                posy -= gridSize;
            }
        }

        // From here slots equals gridSlots.Length, which FindSlotIndex uses as its range.
        slots = slots - 6;

        // After the loop, posy has wrapped one row below the last row, so adding half a cell puts
        // the bottom bound half a cell below the lowest centres.
        moveBottomRight.y = posy + distFromCenter;
    }

    /// <summary>
    /// Tries 5 random slots, then scans from index 0 for the first one whose occupied flag is
    /// false. Returns -1 when none is free.
    /// </summary>
    int FindSlotIndex()
    {
        for (int i = 0; i < 5; i++)
        {
            int r = rand.Next(slots);
            GridLocation loc = gridSlots[r];
            if (loc.occupied == false)
            {
                return r;
            }
        }

        for (int i = 0; i < slots; i++)
        {
            GridLocation loc = gridSlots[i];
            if (loc.occupied == false)
            {
                return i;
            }
        }

        return -1;
    }

    public void PressPowerUpAddTime()
    {
        AddGameTime(3.0f);
    }

    public void PressPowerUpSubTime()
    {
        AddGameTime(-3.0f);
    }

    public void PressPowerUpLockWindow()
    {
        wantView.PowerLock(5.0f);
    }

    public void PressPowerUpHalfWindow()
    {
        wantView.PowerHalfWindow(10.0f);
    }

    /// <summary>
    /// Sends every button off the board, special and power-up ones included, and empties the list.
    /// It then restores the base count of 4, picks a new wanted ingredient and swaps the window.
    /// </summary>
    public void PressPowerUpBomb()
    {
        foreach (IngrButton info in ingrButtonsList)
        {
            info.MoveOut();
        }

        ingrButtonsList.Clear();
        maxIngrCnt = 4;
        AddNewIngrButtons(maxIngrCnt, false);

        AssignWantFood(foodAvatar);
        wantView.WindowSwap();
    }

    /// <summary>
    /// Runs for 5 seconds. The window's shut speed becomes 135 / 5 = 27 after saving the old speed,
    /// and the view is locked on power-up sprite 4 so later feeds cannot change it.
    /// </summary>
    public void PressPowerUpAnything()
    {
        bPowerup = true;
        powerUpDuration = 5.0f;

        float speed = 135.0f / powerUpDuration;
        wantView.SaveSpeed();
        wantView.SetShutSpeed(speed);
        wantView.OpenWindow();
        wantView.SetSprite(powerupMgr.GetPowerUpAt(4));
        wantView.SetLock(true);

        monsterMask.HappySprite();
        monsterMask.MoveIn();
    }

    /// <summary>
    /// index comes from PowerUpMgr.GetPowerIndex. Bonuses are 180, 240, 300 and 200 for indices 0,
    /// 2, 4 and 5; indices 1 and 3 give none, and any other index does nothing.
    /// </summary>
    public void DoPowerUp(int index) 
    {
        switch (index) 
        {
            case 0:
            PressPowerUpAddTime();
            scoreMgr.AddBonus(180);
            gameAudio.PowerUp();
            break;
            case 1:
            PressPowerUpSubTime();
            gameAudio.PowerUp();
            break;
            case 2:
            PressPowerUpLockWindow();
            scoreMgr.AddBonus(240);
            gameAudio.PowerUp();
            break;
            case 3:
            PressPowerUpHalfWindow();
            gameAudio.PowerUp();
            break;
            case 4:
            PressPowerUpAnything();
            scoreMgr.AddBonus(300);
            gameAudio.PowerUp();
            break;
            case 5:
            PressPowerUpBomb();
            scoreMgr.AddBonus(200);
            gameAudio.BombBlow();
            break;
        }
    }

    /// <summary>
    /// When the "anything" power-up runs out, the saved shut speed returns, the current animal gets
    /// a real wanted ingredient, and the window unlocks and swaps.
    /// </summary>
    public void UpdatePowerUp()
    {
        if (bPowerup)
        {
            powerUpDuration -= Time.deltaTime;
            if (powerUpDuration <= 0)
            {
                wantView.RestoreSpeed();
                bPowerup = false;
                AssignWantFood(foodAvatar);
                wantView.SetLock(false);
                wantView.WindowSwap();

                monsterMask.MoveOut();
            }
        }
    }

    /// <summary>
    /// Clamps x and y separately; moveBottomRight.y is the lower bound and moveTopLeft.y the upper.
    /// Example: x = 3.5 against a bound of 2.88 becomes 2.88, and z passes through unchanged.
    /// </summary>
    Vector3 CropPosToMovableArea(Vector3 inpos)
    {
        Vector3 outpos = inpos;

        if (outpos.x < moveTopLeft.x)
        {
            outpos.x = moveTopLeft.x;
        }
        else if (outpos.x > moveBottomRight.x)
        {
            outpos.x = moveBottomRight.x;
        }

        if (outpos.y < moveBottomRight.y)
        {
            outpos.y = moveBottomRight.y;
        }
        else if (outpos.y > moveTopLeft.y)
        {
            outpos.y = moveTopLeft.y;
        }

        return outpos;
    }

    void AssignWantFood(FoodProxy proxy)
    {
        // Only a special first pick triggers the scan, so a non-special first pick is used even
        // when it is not assignable.
        int ingr_index = rand.Next(ingrButtonsList.Count);
        IngrButton info = (IngrButton)ingrButtonsList[ingr_index];
        // A special ingredient is never the wanted food; the scan runs on from the next index,
        // once round the list. The list must hold at least one button or the indexing above fails.
        if (info.GetIsSpIngr())
        {
            ingr_index++;
            if (ingr_index >= ingrButtonsList.Count)
            {
                ingr_index = 0;
            }
            // If no button qualifies, the loop ends on index (start + Count - 1) % Count, which is
            // the original pick, so the special button is used after all. Example: [special, a, b]
            // with pick 0 scans from 1 and takes a.
            for (int i = ingr_index; i < ingr_index + ingrButtonsList.Count; i++)
            {
                info = (IngrButton)ingrButtonsList[i % ingrButtonsList.Count];
                if (!info.GetIsSpIngr() && info.assignable)
                {
                    break;
                }
            }
        }

        Sprite spr = info.GetCurrIngr();
        wantView.SetSprite(spr);
        proxy.SetWantIngr(spr);
    }

    /// <summary>
    /// Places a power-up button the same way AddNewIngrButtons places its buttons: random power-up
    /// sprite, SpMode(3), a free slot, the same parent and scale. It shares the requirement of a
    /// free slot.
    /// </summary>
    void AddPowerUpButton()
    {
        GameObject obj = null;
        IngrButton info = null;

        obj = (GameObject)Instantiate(Resources.Load("PowerupButton"), new Vector3(0, 0, 0), Quaternion.identity);
        info = obj.GetComponent<IngrButton>();
        info.SpMode(3);

        UnityEngine.UI.Button b = obj.GetComponent<UnityEngine.UI.Button>();

        Sprite powerSp = powerupMgr.GetRandomPowerup();
        info.ChangeIngr(powerSp);

        int slotIndex = FindSlotIndex();
        GridLocation loc = gridSlots[slotIndex];
        float posx = loc.pos.x;
        float posy = loc.pos.y;
        loc.occupied = true;
        info.buttonLocation = loc;

        float angle =  UnityEngine.Random.Range(0.0f, 6.28f);
        float slotSize = gridSize * 0.5f;
        float distFromCenter = UnityEngine.Random.Range(0.1f, slotSize - 0.1f);

        float offsetx = distFromCenter * Mathf.Cos(angle);
        float offsety = distFromCenter * Mathf.Sin(angle);

        Vector3 pos = new Vector3(posx, posy, 0);
        RectTransform t = b.GetComponent<RectTransform>();
        t.anchoredPosition = pos;

        obj.transform.parent = this.gameObject.transform;
        obj.transform.localScale = new Vector3(1.26f, 1.26f, 1.0f);
        ingrButtonsList.Add(info);

        posx += gridSize;
        if (posx > minx + areaWidth + gridSize)
        {
            posx = minx;
            posy -= gridSize;
        }
    }

    /// <summary>
    /// The break right after Remove ends the enumeration; an ArrayList enumerator throws if it is
    /// advanced after the list changes. A button not in the list is left alone.
    /// </summary>
    void RemoveButton(IngrButton button)
    {
        foreach (IngrButton info in ingrButtonsList)
        {
            if (info == button)
            {
                info.SetActiveTarget(false);
                ingrButtonsList.Remove(info);
                button.MoveOut();
                break;
            }
        }
    }

    /// <summary>
    /// Speeds up the window shutter as the round goes on: 100 from 30 seconds of elapsed time, 200
    /// from 40 seconds. It is skipped during the "anything" power-up so that power-up's speed
    /// holds.
    /// </summary>
    void UpdateWindowSpeed()
    {
        if (bPowerup)
        {
            return;
        }

        if (scoreMgr.GetGameTime() >= 40.0f)
        {
            wantView.SetShutSpeed(200f);
        }
        else if (scoreMgr.GetGameTime() >= 30.0f)
        {
            wantView.SetShutSpeed(100f);
        }
    }

    void UpdateAvatarMove()
    {
        if (bAvatarMove)
        {
            float speed = 20.0f;
            Vector3 pos = foodAvatar.gameObject.transform.position;
            pos.x -= speed * Time.deltaTime;
            if (pos.x <= 0)
            {
                pos.x = 0;
                bAvatarMove = false;
            }

            foodAvatar.gameObject.transform.position = pos;
        }
    }

    /// <summary>
    /// Arms one extra button each time the normal-ingredient count equals 5, 10, 15 and so on, then
    /// adds it after 2–3 seconds. maxIngrCnt stops at 12, so the board grows from 4 by at most 8
    /// buttons.
    /// </summary>
    void UpdateIngrSpawn()
    {
        int myIngrCnt = scoreMgr.GetNormIngrCnt();
        if (bIngrSpawn == false && maxIngrCnt < 12 && myIngrCnt == nextSpawnIngr)
        {
            bIngrSpawn = true;
            nextSpawnIngr += 5; 
        }

        if (bIngrSpawn)
        {
            ingrSpawnTimer -= Time.deltaTime;
            if (ingrSpawnTimer <= 0)
            {
                bIngrSpawn = false;
                AddNewIngrButtons(1, false);

                gameAudio.GrowIngredient();
                ingrSpawnTimer = (float)NextDouble(rand, 2.0, 3.0);
                maxIngrCnt++;
            }
        }
    }

    /// <summary>
    /// Clamps the clock and shows the game-over control on every frame while time is out and the
    /// game runs. Saving, banking the coins and stopping audio and effects happen once, guarded by
    /// endGame.
    /// </summary>
    bool CheckGameOver()
    {
        if (gameTime <= 0 && runGame)
        {
            gameTime = 0;
            SetTimeUI();

            if (endGame == false)
            {
                scoreMgr.StopTimer();

                animalMgr.Save();
                ingrMgr.Save();

                gameOverPanel.SetReady();
                gameOverPanel.UpdateGameScore();

                BankManager bank = GameObject.Find("BankManager").GetComponent<BankManager>();
                bank.AddGold(scoreMgr.GetCoinCnt());
                

                foodAvatar.SetEnableMove(false);

                monsterMask.DoneMoveOut();
                timerControl.StopAnimation();
                
                comboController.HideCombo();
                bPowerup = false;
                wantView.CloseWindow(true);

                endGame = true;
                
                soundMgr.FadeOutMainMusic();
                soundMgr.PlayGameOver();
                gameAudio.StopMonsterHowl();
                gameAudio.StopHurry();
            }

            gameOverControl.MoveIn();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs every frame, so the combo is hidden and zeroed again whenever the timer is spent, even
    /// with no active chain.
    /// </summary>
    void UpdateCombo()
    {
        comboTimer -= Time.deltaTime;
        if (comboTimer <= 0)
        {
            comboController.HideCombo();
            comboCounter = 0;
        }
    }

    /// <summary>
    /// Walks backward so removing an entry does not skip the next one. Special buttons whose time
    /// is up leave, then the countdown to the next special button is advanced.
    /// </summary>
    void UpdateSpIngr()
    {
        for (int i = ingrButtonsList.Count - 1; i >= 0; i--)
        {
            IngrButton info = (IngrButton)ingrButtonsList[i];
            if (info.GetIsSpIngr() && info.IsSpReadyToGo())
            {
                ingrButtonsList.Remove(info);
                info.MoveOut();
            }
        }

        spAppearTime -= Time.deltaTime;

        if (spAppearTime <= 0)
        {
            ResetRandSpIngr();
        }
    }

    /// <summary>
    /// rand.Next(100) &lt; 65 covers 65 of 100 values, so a power-up button appears 65% of the time
    /// and a special ingredient 35%.
    /// </summary>
    void ResetRandSpIngr()
    {
        spAppearTime = (float)NextDouble(rand, 8.0, 30.0);

        int randnum = rand.Next(100);
        if (randnum < 65)
        {
            AddPowerUpButton();
            gameAudio.GrowIngredient();
        }
        else
        {
            AddNewIngrButtons(1, true);
            gameAudio.GrowIngredient();
        }
    }

    /// <summary>
    /// The hint hand appears once monster mode has lasted monsterHandTime seconds in total. Only
    /// DisableMonsterTut resets that timer.
    /// </summary>
    private void UpdateMonsterTut()
    {
        if (monsterMode)
        {
            currMonsterHandTime -= Time.deltaTime;
            if (currMonsterHandTime <= 0 && monsterTutActive == false)
            {
                monsterHand.SetActive(true);
                monsterTutActive = true;
            }
        }
    }

    private void DisableMonsterTut()
    {
        currMonsterHandTime = monsterHandTime;
        monsterHand.SetActive(false);
        monsterTutActive = false;
    }

    /// <summary>
    /// Monster mode doubles the drain; a 0.016-second frame takes 0.032 seconds. The clock and the
    /// game-over check run first, and the rest of the frame's updates still run on the frame the
    /// round ends.
    /// </summary>
    void Update()
    {
        if (runGame)
        {
            float currTime = Time.deltaTime;
            if (monsterMode)
            {
                currTime *= 2;
            }

            gameTime -= currTime;

            // Check game over
            if (CheckGameOver() == false)
            {
                SetTimeUI();
                UpdateHurry();
            }

            UpdateInput();
            UpdateIngrSpawn();
            UpdatePowerUp();
            UpdateWindowSpeed();
            UpdateMouseEffect();
            UpdateMoveFood();
            UpdateCombo();
            UpdateSpIngr();

            UpdateMonsterTut();
        }
    }

    /// <summary>
    /// Invariant culture guarantees a '.' separator, so the split gives exactly two parts. Example:
    /// 12.345 becomes "12.35", split into "12" and "35".
    /// </summary>
    void SetTimeUI()
    {
        string str = gameTime.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

        string[] list = str.Split('.');
        txtRemainSec.text = list[0];
        txtRemainMS.text = list[1];
        timerBar.fillAmount = gameTime / gameInitTime;
    }

    /// <summary>
    /// Only works while the game runs and a pause panel is assigned.
    /// </summary>
    public void ClickPause()
    {
        if(runGame && pausePanel != null)
        {
            pausePanel.SetActive(true);
            pausePanel.GetComponent<PauseMenu>().MoveIn();
            SetPlayGame(false);
        }
    }

    public void ClickContinue()
    {
        if(pausePanel != null)
        {
            pausePanel.GetComponent<PauseMenu>().MoveOut();
            SetPlayGame(true);
        }
    }

    /// <summary>
    /// Resets the round through ResetGame but does not set runGame itself.
    /// </summary>
    public void ClickReplayGame()
    {
        if (pausePanel != null)
        {
            pausePanel.GetComponent<PauseMenu>().ClickAgain();
            ResetGame();
        }
    }

    /// <summary>
    /// Shows or hides buttons and monsters, and freezes or frees animals, to match b. The hint hand
    /// follows only if it was already active, and the combo is hidden on pause.
    /// </summary>
    public void SetPlayGame(bool b)
    {
        runGame = b;

        foreach (IngrButton info in ingrButtonsList)
        {
            info.gameObject.SetActive(runGame);
        }

        foreach (FoodProxy proxy in foodList)
        {
            proxy.SetEnableMove(runGame);
            proxy.SetActiveFood(runGame);
        }

        foreach (FoodMonster monster in monsterList)
        {
            monster.gameObject.SetActive(runGame);
        }

        if (runGame)
        {
            if (monsterTutActive)
            {
                monsterHand.SetActive(true);
            }
        }
        else
        {
            if (monsterTutActive)
            {
                monsterHand.SetActive(false);
            }
            comboController.HideCombo();
        }

        wantView.SetEnableUpdate(runGame);
        wantView.SetShow(runGame);
    }

    /// <summary>
    /// Returns a new list holding the same element references in random order, with every order
    /// equally likely. The input list is not modified.
    /// </summary>
    public ArrayList Randomize(ArrayList input)
    {
        ArrayList output = new ArrayList();
        output.AddRange(input);
        ArrayList returnData = new ArrayList();
        while (output.Count > 0)
        {
            int rIndex = rand.Next(output.Count);
            returnData.Add(output[rIndex]);
            output.RemoveAt(rIndex);
        }

        return returnData;
    }

    /// <summary>
    /// Clears the score counters and zeroes the three labels, including GoldAmountUI's animated
    /// amount.
    /// </summary>
    public void ResetScore()
    {
        scoreMgr.ResetGame();
        txtFoodCnt.text = "0";
        txtGoldCnt.text = "0";
        txtMaxComboCnt.text = "0";

        txtGoldCnt.GetComponent<GoldAmountUI>().Reset();
    }

    public void ShowCoinEffect()
    {
    }

    public void ResetCoinEffect()
    {
    }

    /// <summary>
    /// Hides the spin button, opens the prize wheel and asks the camera's CamController to show an
    /// ad.
    /// </summary>
    public void PressOpenSpinWheel()
    {
        gameOverPanel.spinButton.gameObject.SetActive(false);
        spinWheelMenu.gameObject.SetActive(true);
        spinWheelMenu.SetupPrize();
        spinWheelMenu.MoveIn();

        CamController cmctrl = GameObject.Find("Main Camera").GetComponent<CamController>();
        cmctrl.ShowUnityAd();
    }

    /// <summary>
    /// Switches the localisation language for Simplified Chinese, Traditional Chinese and Japanese
    /// devices only. The tutorial shows when "tutorial1" is missing or 0; the key is set to 1 right
    /// here, so on later launches it shows only if something stores 0.
    /// </summary>
    bool PrepareTutorial()
    {
        LanguageManager languageManager = LanguageManager.Instance;
        bool japanese = true;
        if (japanese)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                languageManager.ChangeLanguage("zh-CHS");
                break;
                case SystemLanguage.ChineseTraditional:
                languageManager.ChangeLanguage("zh-CHT");
                break;
                case SystemLanguage.Japanese:
                languageManager.ChangeLanguage("ja");
                break;
            }
        }

        bool doTutorial = false;
        if (PlayerPrefs.HasKey("tutorial1") == false)
        {
            PlayerPrefs.SetInt("tutorial1", 1);
            doTutorial = true;
        }
        else
        {
            int tut = PlayerPrefs.GetInt("tutorial1");
            if (tut == 0)
            {
                doTutorial = true;
            }
        }

        if (doTutorial)
        {
            tutorial.SetActive(true);
            tutorial.GetComponent<Tut2M>().LocalizeTut1();
            SetPlayGame(false);
            return true;
        }

        return false;
    }

    /// <summary>
    /// SetPlayGame(true) restores the hidden board, then runGame goes back to false so the clock
    /// waits for the countdown's OnStart to call GameStart.
    /// </summary>
    public void PressDismissTutorial()
    {
        PlayerPrefs.SetInt("tutorial1", 1);
        tutorial.SetActive(false);
        SetPlayGame(true);
        runGame = false;
        startControl.MoveIn();
    }
}
