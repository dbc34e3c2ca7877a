using UnityEngine;

public class TimeUIControl : MonoBehaviour {

	private Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator> ();
	}

	// Use this for initialization
	void Start () {
		// Stays off until HurryMode or MonsterMode re-enables it, so no timer animation plays
		// before then.
		animator.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void HurryMode()
	{
		animator.enabled = true;
		animator.Play("timeall");
	}

	public void MonsterMode()
	{
		animator.enabled = true;
		animator.Play ("timeall_monster");
	}

	public void StopAnimation()
	{
		// The animator stays enabled and simply switches to idle.
		animator.Play ("idle");
	}
}
