/*
 * Persistent audio controller that loads the music and sound toggles from PlayerPrefs, mutes named
 * effect objects, and plays or fades the main, menu and game-over sources. Fades and crossfades
 * are Animator states on this object, so animator, set in Start, must exist before any music call.
 * menuMode, set by SetMenuMode, decides which track SetEnableMusic starts or fades.
 */
using UnityEngine;
using System;

public class SoundManager : MonoBehaviour {

    public static SoundManager instance;
    public bool musicEnable;
    public bool sfxEnable;

    public AudioSource mainMusic;
    public AudioSource menuMusic;
    public AudioSource goMusic;

    private float menuVol = 1.0f;

    private bool menuToMain;
    private bool mainToMenu;

    Animator animator;

    private bool menuMode;

    // Use this for initialization
    void Start () 
    {
        // Stored values are ints read as booleans, with any nonzero value meaning on. With no
        // stored key, the inspector value is kept and 1 is saved.
        if (PlayerPrefs.HasKey("music"))
        {
            musicEnable = Convert.ToBoolean(PlayerPrefs.GetInt("music"));
        }
        else
        {
            PlayerPrefs.SetInt("music", 1);
        }

        if (PlayerPrefs.HasKey("sound"))
        {
            sfxEnable = Convert.ToBoolean(PlayerPrefs.GetInt("sound"));
        }
        else
        {
            PlayerPrefs.SetInt("sound", 1);
        }

        // Turn off music if not enabled
        if(!musicEnable)
        {
            // This only stops the sources. The Play methods check musicEnable, so disabled music
            // stays silent afterward.
            mainMusic.Stop();
            menuMusic.Stop();
        }
            
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Same singleton rule as ScoreManager: the first instance persists across scenes, and later
    /// copies destroy themselves.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    // Call this on save settings
    public void SetEnableSound(bool b)
    {
        sfxEnable = b;
        // Saves the choice as 1 or 0 under sound, then applies it to the current scene's effect
        // sources.
        if (b)
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);
        }

        SetEnableInternalSounds(b);
    }

    // Call this on reset
    public void SetEnableInternalSounds(bool bOn)
    {
        // Disable / enable click sound
        GameObject clickObj = GameObject.Find("ClickAudio");
        // Each target is found by name in the current scene, and any that is missing is skipped.
        // Sources in scenes loaded later keep their own mute state until this runs again, for
        // example through ResetSound.
        if (clickObj)
        {
            AudioSource src = clickObj.GetComponent<AudioSource>();
            if (src)
            {
                src.mute = !bOn;
            }
        }

        // Disable / enable UI sound
        GameObject uiObj = GameObject.Find("UIAudio");
        if (uiObj)
        {
            AudioSource src = uiObj.GetComponent<AudioSource>();
            if (src)
            {
                src.mute = !bOn;
            }
        }

        // Disable / enable game sound
        GameObject gameObj = GameObject.Find("GameAudioEffect");
        if (gameObj)
        {
            // Here every AudioSource on the object itself is muted, not those on its children.
            AudioSource [] srcs = gameObj.GetComponents<AudioSource>();
            foreach(AudioSource src in srcs)
            {
                src.mute = !bOn;
            }
        }

        // Disable / enable spin sound
        GameObject spinObj = GameObject.Find("SpinAudio");
        if (spinObj)
        {
            // Unlike GameAudioEffect, the spin sources include those on child objects.
            AudioSource[] srcs = spinObj.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource src in srcs)
            {
                src.mute = !bOn;
            }
        }
    }

    public void ResetSound()
    {
        SetEnableInternalSounds(sfxEnable);
    }

    public void SetEnableMusic(bool b)
    {
        musicEnable = b;
        if (b)
        {
            // Enabling starts and fades in the current mode's track. Disabling plays only the
            // fade-out state, without calling Stop.
            if (menuMode)
            {
                menuMusic.Play();
                animator.Play("fadeinmenu");
            }
            else
            {
                mainMusic.Play();
                animator.Play("fadeinmain");
            }
            PlayerPrefs.SetInt("music", 1);
        }
        else
        {
            if (menuMode)
            {
                animator.Play("fadeoutmenu");
            }
            else
            {
                animator.Play("fadeoutmain");
            }
            PlayerPrefs.SetInt("music", 0);
        }
    }

    public void FadeOutMainMusic()
    {
        // Every music method below returns early when music is off, except the Stop methods.
        if (!musicEnable)
            return;

        animator.Play("fadeoutmain");
    }

    public void FadeOutMenuMusic()
    {
        if (!musicEnable)
            return;

        animator.Play("fadeoutmenu");
    }

    public void PlayMainMusic()
    {
        if (!musicEnable)
            return;

        mainMusic.Play();
        animator.Play("menutomain");
    }

    public void PlayMenuMusic()
    {
        if (!musicEnable)
            return;

        menuMusic.Play();
        animator.Play("maintomenu");
    }

    public void FadeInMainMusic()
    {
        if (!musicEnable)
            return;

        mainMusic.Play();
        animator.Play("fadeinmain");
    }

    public void FadeInMenuMusic()
    {
        if (!musicEnable)
            return;

        menuMusic.Play();
        animator.Play("fadeinmenu");
    }

    public void PlayGameOver()
    {
        // The game-over track follows the sound-effects toggle, not the music one.
        if (!sfxEnable)
            return;

        goMusic.Play();
    }

    public void StopMainMusic()
    { 
        mainMusic.Stop();
    }

    public void StopMenuMusic()
    {
        menuMusic.Stop();
    }

    public void SetMenuMode(bool b)
    {
        menuMode = b;
    }
}
