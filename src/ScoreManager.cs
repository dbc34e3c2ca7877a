/*
 * Holds one persistent set of per-game counters and a timer that advances each frame while active,
 * then combines them into a final score. FinalizeGame adds to finalScore rather than replacing it,
 * and only ResetGame zeroes every counter.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

    public static ScoreManager instance;
    [SerializeField]
    float bestTime;
    [SerializeField]
    int bestGold;

    float gameTime;
    int foodAnimalCnt;
    int foodMonsterCnt;
    int goldCnt;
    int ingrCnt;
    int maxCombo;

    bool bTimerActive;

    // Final score = maxCombo * gameTime - foodMonsterCnt * 50 + normIngrCnt * 100 + bonusScore + ingrCnt * 200 + foodAnimalCnt * 250;
    int finalScore;
    int normIngrCnt;
    int bonusScore;

    void Awake()
    { 
        // The first instance survives scene loads and becomes instance. Any later copy destroys
        // its own GameObject.
        if(instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Default time rate is 1 Unity second
        if(bTimerActive)
        {
            gameTime += Time.deltaTime;
        }
	}

    #region Public Methods

    public void StartTimer()
    {
        gameTime = 0f;
        bTimerActive = true;
    }

    public void StopTimer()
    {
        bTimerActive = false;
    }

    public void ResetTimer()
    {
        gameTime = 0f;
        bTimerActive = false;
    }

    public void ResetGame()
    {
        ResetTimer();

        foodAnimalCnt = 0;
        foodMonsterCnt = 0;
        goldCnt = 0;
        ingrCnt = 0;
        maxCombo = 0;
        finalScore = 0;
        normIngrCnt = 0;
        bonusScore = 0;
    }

    public float GetGameTime()
    {
        return gameTime;
    }

    public void AddCoin(int amount)
    {
        goldCnt += amount;
    }

    public void IncrFoodCnt(int level)
    {
        finalScore += 100 * level;
        foodAnimalCnt++;
    }

    public void IncrMonsterCnt()
    {
        foodMonsterCnt++;
    }

    public void IncrIngrCnt()
    {
        ingrCnt++;
    }

    public void IncrNormIngrCnt()
    {
        normIngrCnt++;
    }

    public int GetNormIngrCnt()
    {
        return normIngrCnt;
    }

    public int GetFoodCnt()
    {
        return foodAnimalCnt;
    }

    public int GetMonsterCnt()
    {
        return foodMonsterCnt;
    }

    public int GetCoinCnt()
    {
        return goldCnt;
    }

    public int GetIngrCnt()
    {
        return ingrCnt;
    }

    public void SetNewCombo(int newCombo)
    {
        if (newCombo > maxCombo)
        {
            maxCombo = newCombo;
        }
    }

    public int GetMaxCombo()
    {
        return maxCombo;
    }

    public void AddBonus(int bscore)
    {
        bonusScore += bscore;
    }

    public int FinalizeGame()
    {
        int safeMultiplier = maxCombo > 0 ? maxCombo : 1;
        // A max combo of 0 counts as 1, and the time product is truncated. For example, combo 3
        // over 20.5 seconds gives 61, minus 50 per monster.
        finalScore += (int)(safeMultiplier * gameTime) - 50 * foodMonsterCnt;

        // With no normal ingredients, everything gathered so far is discarded before the flat
        // bonuses are added, including points from IncrFoodCnt.
        if (normIngrCnt <= 0)
        {
            finalScore = 0;
        }
        // Example: 200 from food levels, combo 3, 20.5 seconds and one monster give 211. Then 2
        // normal ingredients, 1 ingredient and 2 animals add 200 + 200 + 500, for 1111.
        finalScore += normIngrCnt * 100 + bonusScore + ingrCnt * 200 + foodAnimalCnt * 250;

        // A large monster penalty can push the total below zero, in which case it is clamped to 0.
        if (finalScore < 0)
        {
            finalScore = 0;
        }
        return finalScore;
    }

    #endregion
}
