/*
 * Plays the game's sound effects through the three AudioSource components on its object. Short
 * sounds go to the first source as one-shots, so several can overlap. The monster howl and the
 * hurry sound each loop on their own source until the matching Stop method is called.
 */
using UnityEngine;

public class GameAudioEffect : MonoBehaviour {

    public AudioClip countAudio;
    public AudioClip goAudio;
    public AudioClip closeWindowAudio;
    public AudioClip monsterSwipeAudio;
    public AudioClip serveAnimalAudio;
    public AudioClip turnMonsterAudio;
    public AudioClip feedAudio;
    public AudioClip bombBlowAudio;
    public AudioClip powerUpAudio;
    public AudioClip growIngredientAudio;
    public AudioClip monsterHowlAudio;
    public AudioClip hurryAudio;

    // Three sources on this object: one-shots, the howl loop and the hurry loop.
    private AudioSource source;
    private AudioSource howlSource;
    private AudioSource hurrySource;

    void Awake()
    {
        // Sources are taken in their component order on the object, and fewer than three makes the
        // indexing throw.
        AudioSource[] sources = GetComponents<AudioSource>();
        source = sources[0];
        howlSource = sources[1];
        hurrySource = sources[2];
    }

    public void CountDown(int n)
    {
        // 3, 2 and 1 tick; 0 is the go.
        if (n > 0)
        {
            source.PlayOneShot(countAudio, 1.0f);
        }
        else
        {
            // A negative n also plays the go sound.
            source.PlayOneShot(goAudio, 1.0f);
        }
    }

    public void closeWindow()
    {
        source.PlayOneShot(closeWindowAudio, 1.0f);
    }

    public void MonsterSwipe()
    {
        source.PlayOneShot(monsterSwipeAudio, 1.0f);
    }

    public void ServeAnimal()
    {
        source.PlayOneShot(serveAnimalAudio, 1.0f);
    }

    public void TurnMonster()
    {
        source.PlayOneShot(turnMonsterAudio, 1.0f);
    }

    public void Feed()
    {
        source.PlayOneShot(feedAudio, 1.0f);
    }

    public void BombBlow()
    {
        source.PlayOneShot(bombBlowAudio, 1.0f);
    }

    public void PowerUp()
    {
        source.PlayOneShot(powerUpAudio, 1.0f);
    }

    public void GrowIngredient()
    {
        source.PlayOneShot(growIngredientAudio, 1.0f);
    }

    public void MonsterHowl()
    {
        // Calling this while the howl plays restarts the loop from the beginning.
        howlSource.clip = monsterHowlAudio;
        howlSource.loop = true;
        howlSource.Play();
    }

    public void StopMonsterHowl()
    {
        howlSource.Stop();
    }

    public void Hurry()
    {
        hurrySource.clip = hurryAudio;
        hurrySource.loop = true;
        // Follows the same restart rule as the howl; the two loops can play together.
        hurrySource.Play();
    }

    public void StopHurry()
    {
        hurrySource.Stop();
    }
}
