/*
 * Shows an ingredient sprite on the first child Image and reports clicks through the static
 * OnClicked event after switching the child's animator to state 1. Update either counts down a
 * special-ingredient timer, after which IsSpReadyToGo returns true, or marks a normal button
 * assignable once it has existed for just over a second. MoveOut frees the grid slot, plays state
 * 2 and destroys the object after killDelay seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IngrButton : MonoBehaviour
{
    // Prefabs
    public Button myBtn;
    public delegate void ClickAction(Image obj);
    public static event ClickAction OnClicked;
    bool isSpIngr;
    Sprite origIngrSprite;
    Animator animator;
    float spTimer;
    bool spShouldGo;
    private System.Random rnd = new System.Random(Guid.NewGuid().GetHashCode());
    float killDelay = 1f;
    // Pos stuff
    public GridLocation buttonLocation;
    bool activeTarget = true;
    public bool assignable;
    float assignTimer;
    // Utility vars
    public static int totalSkins = 4;
    public static int totalSpSkins = 4;

    void Start() {
        animator = transform.GetChild(0).GetComponent<Animator>();
    }

    void Update() {
        // Once spTimer drops below zero this branch stops, and SpMode has already made the button
        // assignable, so Update then does nothing.
        if (isSpIngr && spTimer >= 0) {
            spTimer -= Time.deltaTime;
            if (spTimer <= 0) {
                spShouldGo = true;
            }
        } else if (!assignable){
            assignTimer += Time.deltaTime;
            // Strictly greater than one second, counted from when the button first updates.
            if (assignTimer > 1)
            {
                assignable = true;
            }
        }
    }

    public bool GetIsSpIngr() {
        return isSpIngr;
    }

    public void SpMode(float timer) {
        spTimer = timer;
        isSpIngr = true;
        assignable = true;
    }

    public void ChangeIngr(Sprite sp)
    {
        transform.GetChild(0).GetComponent<Image>().sprite = sp;
        transform.GetChild(0).GetComponent<Image>().SetNativeSize();
    }

    public Sprite GetCurrIngr() {
        return transform.GetChild(0).GetComponent<Image>().sprite;
    }

    public void ButtonDown() {
        if (!activeTarget) { return; }
        // With no subscribers a click does nothing at all, not even the state change.
        if (OnClicked != null) {
            ChangeState(1);
            OnClicked(transform.GetChild(0).GetComponent<Image>());
        }
    }

    public void ChangeState(int state) {
        animator.SetInteger("ingrstate", state);
        // Each call sets statelock again, and nothing here clears it.
        animator.SetBool("statelock", true);
    }

    public void MoveOut() {
        if (buttonLocation != null)
        {
            // Frees the slot at once, before the exit animation and the delayed destroy.
            buttonLocation.occupied = false;
        }
        ChangeState(2);
        StartCoroutine(KillOnTimer());
    }

    IEnumerator KillOnTimer() {
        yield return new WaitForSeconds(killDelay);
        Destroy(this.gameObject);
    }

    public bool IsSpReadyToGo() {
        return spShouldGo;
    }

    public void SetActiveTarget(bool b) {
        activeTarget = b;
    }

    public bool IsActiveTarget() {
        return activeTarget;
    }
}
