/*
 * Runs a prize wheel. SetupPrize fills the reward slots and resets the reveal delay, Spin starts
 * the rotor, and Update moves it through speeding up, braking, a slow crawl and a timed coast to a
 * stop. ShowResult then maps the final rotor angle to a slot and awards it. Pack prizes play an
 * opening animation through breadPanel and hide the wheel, while gold and ingredient prizes show
 * the alert and slide the menu out. DoneMoveOut shows the wheel again and deactivates the menu,
 * and PressOK resets the panels before sliding out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelMenu : MonoBehaviour
{
	private enum PrizeTypes
	{
		PrizeGold = 0,
		PrizeIngr = 1,
		PrizePack = 2,
		PrizePackSp = 3
	}

	public Image rotorImg;

    /// <summary>
    /// Change in s per second. Spin sets it to 5, and Update flips it to -5 once s passes maxSpeed.
    /// </summary>
    private float a = 5;
	/// <summary>
	/// Current speed in degrees per frame, applied by Rotate on every Update, so the visible speed
	/// depends on frame rate.
	/// </summary>
	public float s;
	private bool bSpin;
	
	private System.Random rand = new System.Random();

	/// <summary>
	/// Peak speed, which Spin picks at random from 12 to 16.
	/// </summary>
	private float maxSpeed = 16;
	
	public Image[] rewards;
	
	public AlertMenu alert;
	
	public GameObject openAnimation;
	private Animator openAnimator;
	public BreadPanel breadPanel;

	public Button startButton;

	public GameObject bigWheel;

	public ParticleSystem particles;
	
	private Animator transAnimator;
	/// <summary>
	/// Set when the crawl ends and trailTimer starts counting down; Spin clears it.
	/// </summary>
	private bool trailOff=false;
	private float trailTimer = 1;
	
	
	void Awake()
	{
		transAnimator = GetComponent<Animator>();
		// The UIAudio object is optional here; if it is not found, uiaudio stays null.
		GameObject uiaudioObj = GameObject.Find("UIAudio");
		if(uiaudioObj)
		{
			uiaudio = uiaudioObj.GetComponent<UIAudio>();
		}
	}
	// Use this for initialization
	void Start ()
	{
		// The animator sits on the first child of openAnimation and is fetched before that object
		// is hidden.
		openAnimator = openAnimation.transform.GetChild(0).GetComponent<Animator>();
		openAnimation.SetActive(false);

		BgSprite bgSprite = GameObject.Find("MainScene").GetComponent<BgSprite>();

		Vector3 pos = bigWheel.transform.localPosition;
		// Shifts the wheel up by 25 units per unit of the background's heightDelta, so 0.4 gives
		// +10, and sets local z to 1.
		float delta = bgSprite.heightDelta * 25;
		bigWheel.transform.localPosition = new Vector3(pos.x, delta + pos.y, 1);
	}
	private float anglecnt=0;

	private float initOpenDelay = 1;
	/// <summary>
	/// Seconds the wheel rests at zero speed before ShowResult runs. Only SetupPrize copies
	/// initOpenDelay into it, so SetupPrize has to run before each Spin.
	/// </summary>
	private float openDelay;
	
	private UIAudio uiaudio;

	// Update is called once per frame
	void Update ()
	{

		if(bSpin)
	    {
			// Once speed passes the peak, a turns negative, and the else branch below brakes s by
			// 5 per second until it drops under 1. For example, a peak of 14 gives about 2.6 s of
			// braking.
			if(s > maxSpeed)
			{
				a = -5;
			}


			// The a<0 test keeps the start of a spin, when s is also under 1, out of the crawl
			// phase.
			if(s < 1 && a<0)
			{

				// Crawl phase: s falls by only 0.2 per second, so going from 1 to 0.05 takes about
				// 4.75 s, and the spin sound fades on every frame.
				if(s > 0.05f)
				{
					s -= 0.2f * Time.deltaTime;
					GameObject spinAudioObj = GameObject.Find("SpinAudio");
					SpinAudio spinAudio = spinAudioObj.GetComponent<SpinAudio>();
					spinAudio.FadeSpin();
				}
				else if(trailOff==false)
				{
					Vector3 angle = rotorImg.transform.eulerAngles;
					int index = GetPrizeIndex(angle.z);
					if(index==0)
					{
						trailTimer=UnityEngine.Random.Range(4, 5.2f);
					}
					else if(index==7)
					{
						trailTimer=UnityEngine.Random.Range(0.8f, 1.5f);
					}
					else
					{
						trailTimer=UnityEngine.Random.Range(2.0f, 3.0f);
					}


					trailOff = true;
				}

		    }
			else
			{
				
				s += a * Time.deltaTime;
		    }

			// During the coast, s stays at its crawl value until trailTimer runs out and forces a
			// stop.
			if(trailOff==true)
			{
				trailTimer -= Time.deltaTime;
				if(trailTimer<=0)
				{
					s = 0;
				}
			}

			// At rest, openDelay must count down before bSpin clears, so ShowResult runs once per
			// spin.
			if(s <= 0)
			{
				s=0;
			
				openDelay -= Time.deltaTime;
				if(openDelay <= 0)
				{
					bSpin = false;	
					ShowResult();
				}
			}
			rotorImg.transform.Rotate(0,0,s);
		}
	}
	
	/// <summary>
	/// Resets the motion state, sets normal time scale, picks a random peak speed and disables the
	/// start button until Reset enables it again.
	/// </summary>
	public void Spin()
	{
		s = 0; a = 5;
		bSpin = true;
		trailOff=false;
		Time.timeScale = 1;
		maxSpeed = UnityEngine.Random.Range(12f, 16f);
		startButton.interactable = false;
		GameObject spinAudioObj = GameObject.Find("SpinAudio");
		SpinAudio spinAudio = spinAudioObj.GetComponent<SpinAudio>();
		
		spinAudio.Spin();
	}
	
	public void PressOK()
	{
		Reset();
		MoveOut();
	}
	
	
	/// <summary>
	/// Turns back on the particles that a gold or ingredient result hid, and dismisses the alert,
	/// animated if it is showing. Then hides the opening animation, resets breadPanel and enables
	/// the start button.
	/// </summary>
	public void Reset()
	{
		particles.gameObject.SetActive(true);

		if(alert.isActiveAndEnabled)
		{	
			alert.MoveOut();
		}
		else
		{
			alert.gameObject.SetActive(false);	
		}

		openAnimation.SetActive(false);
		
		breadPanel.Reset();

		startButton.interactable = true;
	}

	/// <summary>
	/// Rolls a prize for each slot from 1 up; slot 0 is never changed here, and ShowResult always
	/// treats it as the special pack. Each roll from 0 to 99 gives a ranked ingredient icon under
	/// 60, gold from 60 to 91, and the pack path from 92 up. The first pack path in a setup always
	/// gives a pack; later ones give a pack only if a second roll is under 45, otherwise gold.
	/// </summary>
	public void SetupPrize()
	{
		openDelay = initOpenDelay;
		IngrManager ingrMgr = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
		
		bool bpacksp = false;
		for(int i=1;i<rewards.Length;i++)
		{
			int rrand = rand.Next(100);
			Image prize = rewards[i];
			if(rrand < 60)
			{
				Sprite icon = ingrMgr.GetNextRankedIngr(95, 5, 0);
				prize.sprite = icon;
				prize.transform.localScale = new Vector3(1,1,1);
			}
			else if(rrand < 92)
			{
				Sprite coinIcon = Resources.Load<Sprite>("ui/wheel/wheel_gold1");
				prize.sprite = coinIcon;	
				prize.transform.localScale = new Vector3(1,1,1);
			}
			else
			{
				bool givePack = false;
				
				if(!bpacksp)
				{
					givePack = true;
					bpacksp = true;
				}
				else
				{
					int spRand = rand.Next(100);
					if(spRand < 45)
					{
						givePack = true;
					}
				}
				
				if(givePack)
				{
					GameObject pack = Resources.Load("ui/food_get/PackSprite1") as GameObject;
					prize.sprite = pack.GetComponent<SpriteRenderer>().sprite;
					// The pack sprite is shown at half scale; SetNativeSize below resizes the rect
					// but keeps this scale.
					prize.transform.localScale = new Vector3(0.5f, 0.5f, 1);
				}
				else
				{
					Sprite coinIcon = Resources.Load<Sprite>("ui/wheel/wheel_gold1");
					prize.sprite = coinIcon;	
					prize.transform.localScale = new Vector3(1,1,1);
				}
				
			}
			prize.SetNativeSize();
		}
	}
	
	/// <summary>
	/// Maps a rotor angle to one of eight 45-degree slots, numbered 0 to 7: add 22.5, truncate,
	/// take the angle mod 360, divide by 45 and subtract 1, with -1 wrapping to 7. For example, 30
	/// becomes 52, 52/45 truncates to 1, and 1 minus 1 gives slot 0. For 0, the sum is 22, which
	/// gives -1 and wraps to slot 7. Slot 0 covers 22.5 to 67.5 degrees, and slot 7 covers 337.5
	/// through 22.5.
	/// </summary>
	public int GetPrizeIndex(float angle)
	{
		angle += 22.5f; //Tune higher to add time to center prize
		angle = (int)angle % 360;
		int index = (int)(angle / 45);
		index = index - 1;
		if(index<0)
			index = 7;
		return index;
	}
	/// <summary>
	/// Logs the slot for every whole angle from 0 to 449, which covers the wrap past 360.
	/// </summary>
	void AngleIndexTest()
	{
		for(int i=0;i<450;i++)
		{
			int index = GetPrizeIndex(i);
			string txt = "Angle: "+i+" : Index: "+index;
			Debug.Log(txt);
		}
	}
	
	/// <summary>
	/// Awards the slot under the rotor's final z angle. Slot 0 opens a special pack, and a slot
	/// whose sprite is named food_get_top1 opens a ranked pack. Any other slot shows the alert with
	/// gold or an ingredient.
	/// </summary>
	public void ShowResult()
	{

		uiaudio.PlayReward();

		Vector3 angle = rotorImg.transform.eulerAngles;
		int index = GetPrizeIndex(angle.z);
		if(index==0)
		{
			openAnimation.SetActive(true);
			openAnimator.Play("food_open");

			breadPanel.Setup();
			breadPanel.SetPackageIcon("ui/food_get/PackSprite4");

			IngrManager ingrMgr = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
			
			// Builds a one-card special pack. Both pack paths hide the wheel and leave the menu in
			// place, while the alert path slides the menu out.
			ArrayList cardArray = ingrMgr.GenSpPack(1);
			breadPanel.SetupBread(0, -110, -150);
			breadPanel.SetupContent(cardArray, 400f, true);
		
			breadPanel.ReadjustSize(false);
			breadPanel.TurnCards();

			bigWheel.SetActive(false);

		}
		else
		{
			Image prize = rewards[index];

			if(string.Compare(prize.sprite.name, "food_get_top1") == 0)
			{
				openAnimation.SetActive(true);
				openAnimator.Play("food_open");
				
				breadPanel.Setup();
				breadPanel.SetPackageIcon("ui/food_get/PackSprite1");
				
				IngrManager ingrMgr = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
				
				ArrayList cardArray = ingrMgr.GenRankedPack(3, 297, 2, 1);
				breadPanel.SetupBread(0, -120, -150);
				breadPanel.SetupContent(cardArray, 400f, false);

				breadPanel.ReadjustSize(false);
				breadPanel.TurnCards();

				bigWheel.SetActive(false);


			}
			else
			{
				particles.gameObject.SetActive(false);
				alert.gameObject.SetActive(true);	

				alert.SetImageIcon(prize.sprite);
				if(string.Compare(prize.sprite.name, "wheel_gold1") == 0)
				{
					BankManager bankMgr = GameObject.Find("BankManager").GetComponent<BankManager>();
					
					// Gold gives 70 to 115 in steps of 5; for example, a roll of 3 gives 85.
					int coinVal = 70+rand.Next(10)*5;
					
					bankMgr.AddGold(coinVal);
					
					alert.Setup("Winner!", "x "+coinVal);
				}
				else
				{
					alert.Setup("Winner!", string.Empty);
						
					IngrManager ingrMgr = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
					// Ingredient prizes are found by their sprite and saved at once.
					ingrMgr.IncrIngr(prize.sprite, 1);
					ingrMgr.Save();
				}

				alert.MoveIn();
				MoveOut();
			}
		}

	}

	
	public void MoveIn()
	{
		transAnimator.Play("uimovein");
	}

	public void MoveOut()
	{
		transAnimator.Play("uimoveout");
	}

	public void DoneMoveIn()
	{

	}

	/// <summary>
	/// Brings back a wheel that a pack result hid, then deactivates this whole menu.
	/// </summary>
	public void DoneMoveOut()
	{

		if(!bigWheel.activeSelf)
		{
			bigWheel.SetActive(true);
		}

		gameObject.SetActive(false);
	}
	
}
