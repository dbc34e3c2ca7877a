/*
 * Plays a one-shot start clip, then loops the middle clip until FadeSpin turns looping off,
 * letting it end after its current pass. Each step also plays the matching Animator state.
 */
using UnityEngine;

public class SpinAudio : MonoBehaviour {

    AudioClip startSpin;
    AudioClip midSpin;
    AudioClip endSpin;

    public AudioSource startsource;
    public AudioSource midsource;

    Animator anim;    

	void Awake () 
    {
        anim = GetComponent<Animator>();
	}
    public void Spin()
    {
        startsource.Play();

        midsource.loop = true;
        midsource.Play();

        anim.Play("beginspin");
    }

    public void FadeSpin()
    {
        midsource.loop = false;
        anim.Play("fadespin");
    }
}
