/*
 * Drives the end-of-round results panel. UpdateGameScore fills the stat texts from ScoreManager,
 * finalizes the score and posts it, and CountScore later lets Update count the score text upward.
 * Show slides the panel in with its buttons locked until DoneMoveIn, and arms a timer that asks
 * the camera for an interstitial ad. Hide cancels that request and slides out; DoneMoveOut then
 * deactivates the panel and restarts the round countdown.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GameOverMenu : MonoBehaviour {
	public ScoreManager scoreMgr;
	public Text txtTime;
	public Text txtFoodAnimal;
	public Text txtFoodMonster;
	public Text txtMaxCombo;
	public Text txtGold;
	public Text txtScore;
	public Button spinButton;
	public Text txtIngrCnt;
	public GameObject ingrCntBox;
	public GameObject catalogMenu;
	public GameObject goldMenu;
	public GameObject imgDog;
	public GameObject mainUI;
	public GameObject blowUp;
	public IngrShopMenu ingrShop;
	public SpinWheelMenu spinner;
	
	/// <summary>
	/// CheckShowAd arms showAd and showTimer, Update raises the ad request once the timer runs out,
	/// and Hide disarms them.
	/// </summary>
	private bool showAd;
	private float showTimer;
	public float showTimerInit = 1.0f;
	
	private Animator transAnimator;
	
	private int targetScore;
	private float currScore;
	private float countSpeed = 100f;
	private bool startCountScore;
	
	public Button homeB;
	public Button ingrB;
	public Button replayB;
	public Button spinB;
	public Button achieveB;
	public Button socialB;
	
	System.Random rand = new System.Random();
	UIAudio uiaudio;

	private void Awake() {
		transAnimator = GetComponent<Animator>();
		
		GameObject uiAu = GameObject.Find("UIAudio");
		if(uiAu) {
			uiaudio = uiAu.GetComponent<UIAudio>();
		}
	}
	
	private void Start() {
		BgSprite bgsp = GameObject.Find("MainScene").GetComponent<BgSprite>();
		// The y offset grows with screenScale: at 1 it is -568 + 278 = -290, and at 1.5 it is
		// -151.
		float y = -568f + 278f*bgsp.screenScale;
		imgDog.transform.localPosition = new Vector3(1, y, 1);
	}
	
	// reset the gameover blowup just in case
	void OnDisable() {
		blowUp.SetActive(false);
	}
	
	private void Update() {
		if(showAd) {
			showTimer -= Time.deltaTime;
			// The request is raised at most once per Show; if Hide runs before showTimerInit
			// seconds pass, no ad is asked for.
			if(showTimer <= 0) {
				// check to see if should show an interstitial ad
				CamController cam = GameObject.Find("Main Camera").GetComponent<CamController>();
				cam.showInterstitial = true;
				showAd = false;
			}
		}
		
		// Counting runs only after CountScore sets the flag; with a negative target the text stays
		// empty, as UpdateGameScore cleared it.
		if(startCountScore && targetScore >= 0) {
			currScore += countSpeed * Time.deltaTime;
			if(currScore > targetScore) {
				currScore = targetScore;
				startCountScore = false;
			}
			
			// display currScore directly
			txtScore.text = ((int)currScore).ToString();
		}
	}
	
	public void UpdateGameScore() {
		txtTime.text = scoreMgr.GetGameTime().ToString("0.00") + "s";
		txtMaxCombo.text = scoreMgr.GetMaxCombo().ToString();
		txtFoodAnimal.text = scoreMgr.GetNormIngrCnt().ToString();
		txtFoodMonster.text = scoreMgr.GetMonsterCnt().ToString();
		txtGold.text = scoreMgr.GetCoinCnt().ToString();

		// FinalizeGame supplies the final score used both for the count-up and for the high score
		// post.
		targetScore = scoreMgr.FinalizeGame();
		// don't display targetScore right away, have it count up
		currScore = 0;
		txtScore.text = string.Empty;
		
		startCountScore = false;
		// Counting at two thirds of the target per second takes about 1.5 seconds for any positive
		// score: 300 counts up at 200 per second. A zero score gives zero speed, so the text shows
		// 0.
		countSpeed = targetScore * 0.6667f;
		
		if(scoreMgr.GetIngrCnt() > 0) {
			ingrCntBox.SetActive(true);
			txtIngrCnt.text = scoreMgr.GetIngrCnt().ToString();
		} else {
			ingrCntBox.SetActive(false);
		}
		
		GameObject pocketGameC = GameObject.Find("PocketGameCenter");
		// Posting is skipped when the scene has no PocketGameCenter object.
		if(pocketGameC != null) {
			PocketGameCenter pgc = pocketGameC.GetComponent<PocketGameCenter>();
			pgc.PostHighScore(targetScore);
		}
	}
	
	public void ClickPlayAgain() {
	}
	
	public void ClickHome() {
		// BackHome waits in scaled time, so at timeScale 0 the fade wait would never end.
		Time.timeScale = 1.0f;
		
		StartCoroutine(BackHome());
	}
	
	IEnumerator BackHome() {
		float fadeTime = GameObject.Find("Fader").GetComponent<SceneFader>().BeginFade(1);
		// Loading of scene index 0 starts 0.3 seconds before the fade time runs out.
		yield return new WaitForSeconds(fadeTime - 0.3f);
		AsyncOperation async = Application.LoadLevelAsync(0);
		yield return async;
	}
	
	public void ClickAchievement() {
		GameObject pocketGameC = GameObject.Find("PocketGameCenter");
		if(pocketGameC != null) {
			PocketGameCenter pgc = pocketGameC.GetComponent<PocketGameCenter>();
			pgc.ShowLeaderBoard();
		}
	}
	
	public void ClickSocial() {
		SocialShare so = GameObject.Find("SocialShare").GetComponent<SocialShare>();
		so.PostFaceBook();
	}
	
	public void PressIngrCatalog() {
		catalogMenu.SetActive(true);
		FoodCatalogMenu c = catalogMenu.GetComponent<FoodCatalogMenu>();
		c.MoveIn();
		
		if(c) {
			c.ingrView.GetComponent<IngrCatalogMenu>().Load();
		}
	}
	
	public void PressGoldMenu() {
		goldMenu.SetActive(true);
		goldMenu.GetComponent<GoldMenu>().UpdateGoldDisplay();
		goldMenu.GetComponent<GoldMenu>().MoveIn();
	}
	
	public void Show() {
		gameObject.SetActive(true);
		MoveIn();
		
		CheckShowAd();
	}
	
	public void CheckShowAd() {
		showAd = true;
		showTimer = showTimerInit;
	}
	
	public void Hide() {
		MoveOut();
		
		showAd = false;
	}
	
	public void SetReady() {
		CamController cam = GameObject.Find("Main Camera").GetComponent<CamController>();
		if(cam.GetIsUnityAdReady()) {
			spinButton.gameObject.SetActive(true);
		} else {
			spinButton.gameObject.SetActive(false);
		}
	}
	
	public void PressAutoCloseIngrPack() {
		// The ingredient shop takes precedence; the spinner is closed only when the shop is not
		// active.
		if(ingrShop.isActiveAndEnabled) {
			ingrShop.ClickBack();
		} else if(spinner.isActiveAndEnabled) {
			spinner.PressOK();
		}
	}
	
	// turn off all buttons (raycast target)
	// move in ui menu
	public void MoveIn() {
		// Buttons stay non-interactive until DoneMoveIn, so nothing can be pressed while the panel
		// is moving in.
		SetEnableButtons(false);
		transAnimator.Play("uimovein");
	}
	
	public void MoveOut() {
		// The main UI is made active again before the slide-out starts.
		mainUI.SetActive(true);
		transAnimator.Play("uimoveout");
	}
	
	public void DoneMoveIn() {
		mainUI.SetActive(false);
		SetEnableButtons(true);

		GameObject man = GameObject.Find("SoundManager");
		SoundManager sm = man.GetComponent<SoundManager>();
		sm.FadeInMenuMusic();
		sm.SetMenuMode(true);
	}
	
	public void DoneMoveOut() {
		gameObject.SetActive(false);
		
		// The countdown lives on the MainGameMenuB component of mainUI, which MoveOut has already
		// reactivated.
		mainUI.GetComponent<MainGameMenuB>().StartCountDown();
	}
	
	public void CountScore() {
		startCountScore = true;
		// The counting sound plays only for a positive score, through the UIAudio found in Awake.
		if(targetScore > 0) {
			uiaudio.PlayCountScore();
		}
	}
	
	public void SetEnableButtons(bool b) {
		homeB.interactable = b;
		ingrB.interactable = b;
		replayB.interactable = b;
		spinB.interactable = b;
		achieveB.interactable = b;
		socialB.interactable = b;
	}
	
	public void BlowUp() {
		uiaudio.PlayBlowUp();
	}
}
