/*
 * Plays interface sound effects through one AudioSource found in Awake; most public methods fire
 * their own clip as a one-shot at volume 1, so repeated calls overlap rather than restart each
 * other.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour {
	
	public AudioClip openIngrAudio;
	public AudioClip openBoxAudio;
	public AudioClip updateAnimalAudio;
	public AudioClip unlockAnimalAudio;
	public AudioClip spinWheelAudio;
	public AudioClip yeahAudio;
	public AudioClip feedAnimalAudio;
	public AudioClip registerAudio;
	public AudioClip countScoreAudio;
	public AudioClip enterGameAudio;
	public AudioClip rewardAudio;
	public AudioClip alertAudio;
	public AudioClip blowUpAudio;

	/// <summary>
	/// Shared by the Play methods; GetComponent only searches this GameObject, so the AudioSource
	/// must sit here.
	/// </summary>
	private AudioSource source;

	void Awake()
	{
		// Awake runs before Start, so other components can call the Play methods from their own
		// Start.
		source = GetComponent<AudioSource> ();
	}

	public void PlayOpenIngr()
	{
		source.PlayOneShot (openIngrAudio, 1.0f);
	}

	public void PlayOpenBox()
	{
		source.PlayOneShot (openBoxAudio, 1.0f);
	}
	
	public void PlayUpdateAnimal()
	{
		source.PlayOneShot (updateAnimalAudio, 1.0f);
	}
	
	public void PlayUnlockAnimal()
	{
		source.PlayOneShot (unlockAnimalAudio, 1.0f);
	}

	public void PlayFeed()
	{
		source.PlayOneShot (feedAnimalAudio, 1.0f);
	}
	
	public void PlaySpinWheel()
	{
	}
	
	public void PlayYeah()
	{
		source.PlayOneShot (yeahAudio, 1.0f);
	}

	public void PlayRegister()
	{
		source.PlayOneShot (registerAudio, 1.0f);
	}

	public void PlayCountScore()
	{
		source.PlayOneShot (countScoreAudio, 1.0f);
	}

	public void PlayEnterGame()
	{
		source.PlayOneShot (enterGameAudio, 1.0f);
	}

	public void PlayReward()
	{
		source.PlayOneShot (rewardAudio, 1.0f);
	}

	public void PlayBlowUp()
	{
		source.PlayOneShot (blowUpAudio, 1.0f);
	}

	public void PlayAlert()
	{
		source.PlayOneShot (alertAudio, 1.0f);
	}

}
