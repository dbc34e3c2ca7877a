/*
 * Settings panel. Awake loads SoundManager's music and sound flags into the toggles, the click
 * handlers flip the icon toggles and push the new state to SoundManager, and the link buttons open
 * the store page, a support mail draft or a web page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingMenu : MonoBehaviour {
	public Toggle musicIcon;
	public Toggle soundIcon;
	public Toggle musicToggle;
	public Toggle soundToggle;
	
	private Animator transAnimator;
	
	private void Awake() {
		SoundManager sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		musicToggle.isOn = sm.musicEnable;
		soundToggle.isOn = sm.sfxEnable;
		
		transAnimator = GetComponent<Animator>();
	}

	private void Start() {
	
	}

	private void Update() {
	
	}
	
	public void ClickRate() {
		string appid = "com.examplestudio.animalfood";
		string storeURL = "market://details?id=" + appid;
		Application.OpenURL(storeURL);
	}
	public void ClickEmail() {
		string to = "support@studio.example";
		string subject = MyEscapeURL("Serve Up! Support");
		
		Application.OpenURL("mailto:"+to+"?subject="+subject+"&body=");
	}
	private string MyEscapeURL(string url) {
		 return WWW.EscapeURL(url).Replace("+","%20");
	}
	
	public void ClickWebsite() {
		Application.OpenURL("https://www.facebook.com/examplestudiopage");
	}
	
	public void ClickBack() {
		MoveOut();
	}
	
	public void ClickMusic(bool b) {
		// The icon state is flipped and then passed on, so each call toggles the music.
		musicIcon.isOn = !musicIcon.isOn;
		SoundManager sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		sm.SetEnableMusic(musicIcon.isOn);
	}
	
	public void ClickSound(bool b) {
		soundIcon.isOn = !soundIcon.isOn;
		SoundManager sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		sm.SetEnableSound(soundIcon.isOn);
		
		// Turning sound off also mutes the ClickAudio and UIAudio sources directly.
		SetEnableSound(soundIcon.isOn);
	}
	
	public void SetEnableSound(bool bOn) {
		GameObject clickObj = GameObject.Find("ClickAudio");
		// If either object or its AudioSource is missing, that one is skipped.
		if(clickObj) {
			AudioSource src = clickObj.GetComponent<AudioSource>();
			if(src) {
				src.mute = !bOn;
			}
		}
		
		GameObject uiObj = GameObject.Find("UIAudio");
		if(uiObj) {
			AudioSource src = uiObj.GetComponent<AudioSource>();
			if(src) {
				src.mute = !bOn;
			}
		}
	}
	
	public void MoveIn() {
		transAnimator.Play("uislidein");
	}
	
	public void MoveOut() {
		transAnimator.Play("uislideout");
	}
	
	public void DoneMoveIn() {
		
	}
	
	public void DoneMoveOut() {
		gameObject.SetActive(false);
	}
}
