/*
 * Plays the monster's "out" animation, then destroys the object one second later.
 */
using System.Collections;
using UnityEngine;

public class FoodMonster : MonoBehaviour {

    float killDelay = 1f;

    public void MoveOut()
    {
        GetComponent<Animator>().Play("out");
        StartCoroutine(KillOnTimer());
    }

    IEnumerator KillOnTimer()
    {
        yield return new WaitForSeconds(killDelay);
        Destroy(this.gameObject);
    }
}
