/*
 * Pause overlay whose toggles mirror SoundManager's music and sound settings, with resume, restart
 * and return-home actions. ClickAgain marks a replay so that DoneMoveOut, after deactivating the
 * panel, restarts the round countdown on MainPanel; ClickBack only slides out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {
	public Toggle musicDisplay;
	public Toggle soundDisplay;
	public Toggle musicToggle;
	public Toggle soundToggle;
	
	public GameObject img;
	bool replay = false;
	
	private Animator transAnimator;
	
	private void Awake() {
		transAnimator = GetComponent<Animator>();
	}
	
	private void Start() {
		SoundManager sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		musicToggle.isOn = sm.musicEnable;
		soundToggle.isOn = sm.sfxEnable;
		
		BgSprite sp = GameObject.Find("MainScene").GetComponent<BgSprite>();
		// The image's y scales with screenScale: 280 at scale 1 and 420 at 1.5.
		img.transform.localPosition = new Vector3(1, 280*sp.screenScale, 1);
	}

	private void Update() {
	
	}
	
	public void ClickBack() {
		MoveOut();
	}
	
	public void ClickAgain() {
		replay = true;
		MoveOut();
	}
	
	public void ClickMain() {
		// BackHome waits in scaled time, so timeScale must be 1; at 0 the fade wait would never
		// end.
		Time.timeScale = 1.0f;
		StartCoroutine(BackHome());
		
		SoundManager s = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		s.PlayMenuMusic();
	}
	
	public void PressMusicChange(bool b) {
		// The display toggle copies the pressed toggle's value, and that value is then sent to
		// SoundManager.
		musicDisplay.isOn = b;
		
		SoundManager sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		sm.SetEnableMusic(musicDisplay.isOn);
	}
	
	public void PressSoundChange(bool b) {
		soundDisplay.isOn = b;
		
		SoundManager sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		sm.SetEnableSound(soundDisplay.isOn);
	}
	
	IEnumerator BackHome() {
		float fadeTime = GameObject.Find("Fader").GetComponent<SceneFader>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime - 0.3f);
		AsyncOperation async = Application.LoadLevelAsync(0);
		yield return async;
	}
	
	public void MoveIn() {
		transAnimator.Play("uimovein");
	}
	
	public void MoveOut() {
		transAnimator.Play("uimoveout");
	}
	
	public void DoneMoveIn() {
	
	}
	
	public void DoneMoveOut() {
		gameObject.SetActive(false);
		
		if(replay) {
			GameObject go = GameObject.Find("MainPanel");
            go.GetComponent<MainGameMenuB>().StartCountDown();
			// The flag is cleared so a later ClickBack does not restart the countdown.
			replay = false;
		}
	}
}
