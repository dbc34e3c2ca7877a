/*
 * Shows and hides a mask image with animations and switches its sprite between two Resources
 * sprites. Start hides the object, MoveIn reactivates it before playing, and DoneMoveOut hides it
 * again.
 */
using System;
using UnityEngine;

public class MonsterMaskControl : MonoBehaviour {
    private Animator animator;
    private UnityEngine.UI.Image img;

	// Use this for initialization
	void Awake () {
		animator = GetComponent<Animator>();
		img = GetComponent<UnityEngine.UI.Image>();
	}
	
	void Start () {
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void MoveIn() {
		gameObject.SetActive(true);
		animator.Play("monstermask_in");
	}
	
	public void MoveOut() {
		animator.Play("monstermask_out");
	}
	
	public void DoneMoveOut() {
		gameObject.SetActive(false);
	}
	
	public void HappySprite() {
		// The sprite is loaded only when the current one has a different name, so repeated calls
		// do not reload it.
		if(String.Compare(img.sprite.name, "powerup_d") != 0) {
			img.sprite = Resources.Load<Sprite>("powerup_d");
		}
	}
	
	public void ScarySprite() {
		if(String.Compare(img.sprite.name, "monster_d2") != 0) {
			img.sprite = Resources.Load<Sprite>("monster_d2");
		}
	}
}
