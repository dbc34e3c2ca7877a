/*
 * Drives one animal on screen: it plays Animator states by name and tracks whether it may move,
 * its hurried speed, the ingredient it wants and how many it has eaten. Each Eat counts one and
 * plays the feed state, and the animal is complete once the count reaches wantCnt. Kill plays the
 * complete state and destroys the object a second later. The FoodInfo it holds is shared with
 * AnimalManager's list, so IncrAnimalComplete changes the stored count directly.
 */
using System.Collections;
using UnityEngine;

public class FoodProxy : MonoBehaviour {

    public float speed = 5.0f;
    // Ingredients to eat before the animal is served.
    public int wantCnt = 3;
    // Gold earned each feed.
    public int goldValue = 1;

    // Animator states by FoodState value.
    static string[] stateNames = { "idle", "feed", "pressed", "complete" };

    float hurrySpeedScale = 1.5f;
    float killDelay = 1f;

    FoodInfo foodInfo;
    Sprite wantIngr;
    int eatCnt;
    bool enableMove = true;
    bool hurry;
    string state = "idle";

    Animator animator;
    SpriteRenderer spriteRenderer;

    void Awake()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void OnEnable()
    {
        // Re-activation resets the Animator, so the last state is played again.
        animator.Play(state);
    }

    /// <summary>
    /// The name is kept so OnEnable can replay it after re-activation.
    /// </summary>
    void PlayState(string name)
    {
        state = name;
        animator.Play(name);
    }

    public void SetFoodInfo(FoodInfo info)
    {
        foodInfo = info;
    }

    public FoodInfo GetFoodInfo()
    {
        return foodInfo;
    }

    public bool CanMove()
    {
        return enableMove;
    }

    public void SetEnableMove(bool b)
    {
        enableMove = b;
    }

    public void FaceRight()
    {
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x);
        transform.localScale = scale;
    }

    public void FaceLeft()
    {
        Vector3 scale = transform.localScale;
        scale.x = -Mathf.Abs(scale.x);
        transform.localScale = scale;
    }

    public void StartMove()
    {
        PlayState("move");
    }

    public void PrepareStop()
    {
        PlayState("stop");
    }

    public void StopMove()
    {
        PlayState("idle");
    }

    public void ChangeState(FoodState newState)
    {
        // The FoodState value indexes stateNames, so the enum's order must match that array.
        PlayState(stateNames[(int)newState]);
    }

    public void Hurry()
    {
        hurry = true;
    }

    public void Unhurry()
    {
        hurry = false;
    }

    public float GetSpeed()
    {
        if (hurry)
        {
            // The default speed of 5 becomes 7.5 while hurried.
            return speed * hurrySpeedScale;
        }
        return speed;
    }

    public Sprite GetWantIngr()
    {
        return wantIngr;
    }

    public void SetWantIngr(Sprite sp)
    {
        wantIngr = sp;
    }

    public void Eat()
    {
        eatCnt++;
        ChangeState(FoodState.CharStateFeed);
    }

    public int GetCurrWantCnt()
    {
        return eatCnt;
    }

    public bool GetIsComplete()
    {
        // With wantCnt 3, the third Eat completes the animal; later Eats keep counting.
        return eatCnt >= wantCnt;
    }

    public int GetGoldValue()
    {
        return goldValue;
    }

    public void IncrAnimalComplete(int n)
    {
        foodInfo.completeCnt += n;
    }

    public void Hide()
    {
        // Only the alpha drops to zero; the object stays active.
        Color c = spriteRenderer.color;
        c.a = 0;
        spriteRenderer.color = c;
    }

    public void SetActiveFood(bool b)
    {
        gameObject.SetActive(b);
    }

    public void Kill()
    {
        ChangeState(FoodState.CharStateComplete);
        // The complete animation gets one second to play before the object is destroyed.
        StartCoroutine(KillOnTimer());
    }

    IEnumerator KillOnTimer()
    {
        yield return new WaitForSeconds(killDelay);
        Destroy(this.gameObject);
    }
}
