/*
 * Slides a sprite toward a target point at 5 units per second and fades it by its horizontal
 * distance from x 0. GotoTarget stores a unit direction and sets bMove. Update then steps along
 * that direction each frame, snapping to the target once x is at or left of the target's x.
 */
using System;
using UnityEngine;

public class IngrIndicator : MonoBehaviour {
    Vector3 targetPos;
    Vector3 originalPos;
    Vector3 moveDirection;
    bool bMove;

    public float focusScale = 0.6f;
    public float normalScale = 0.4f;
    
	// Use this for initialization
	void Start () {
	    
	}

    private void OnDestroy()
    {
        Debug.Log("Script was destroyed");
    }

    // Update is called once per frame
    void Update () {
	    if (bMove)
        {
            // Alpha is computed before the step, so it reflects the previous frame's position. It
            // stops updating after the snap.
            AdjustDistanceAlpha();
            float speed = 5.0f;
            float move = speed * Time.deltaTime;
 
            transform.position = transform.position + moveDirection * move;

            // Only x is tested, so the move ends as soon as the sprite reaches or passes the
            // target on the left side.
            if (transform.position.x <= targetPos.x)
            {
                transform.position = targetPos;
                bMove = false;
            }
        }
	}


    public void MoveLeft()
    {
        float offset = 0.5f;
 
        Vector3 newpos = transform.position;
        newpos.x = newpos.x - offset;

        GotoTarget(newpos);
    }

    public void GotoTarget(Vector3 newTarget)
    {
        bMove = true;
        originalPos = transform.position;
        targetPos = newTarget;
        moveDirection = targetPos - originalPos;
        moveDirection.Normalize();
    }

    public void AdjustDistanceAlpha()
    {
        float midpoint = 0.8f;
        float range = 0.8f;
        float xpos = transform.position.x;

        // The sprite is fully opaque while |x| is 0.8 or less and invisible from 1.6 on. For
        // example, x 1.2 gives xdis 0.4 and alpha 1 - 0.4/0.8 = 0.5.
        float xdis = Mathf.Abs(xpos) - midpoint;
        if (xdis < 0)
            xdis = 0;

        float a = 1.0f - xdis / range;
        if (a < 0)
            a = 0;

        Color currcolor = gameObject.GetComponent<SpriteRenderer>().color;
        currcolor.a = a;

        gameObject.GetComponent<SpriteRenderer>().color = currcolor;
    }
}
