/*
 * Keeps the plate's Animator disabled from Start until Dance enables it and plays the plate state.
 */
using UnityEngine;

public class PlateControl : MonoBehaviour {

    private Animator animator;
	// Use this for initialization
    void Awake()
    {
        animator = GetComponent<Animator>();
    }
	void Start () 
    {
        animator.enabled = false;
	}
	
	public void Dance()
    {
        animator.enabled = true;
        animator.Play("plate");
    }

    public void DoneDance()
    {
    }
}
