/*
 * Sells ingredient packs for gold. Each bag button checks the BankManager balance and shows a
 * localized alert when it is short; otherwise it deducts the price, swaps the shop view for the
 * opening animation and fills breadPanel with a generated pack whose cards are then turned.
 * ClickBack restores the shop view, resets the panel, slides out and refreshes any linked
 * catalogs. While the menu is enabled the gold text follows BankManager.OnGoldUpdate, and it is
 * also set directly after each purchase.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IngrShopMenu : MonoBehaviour {
	public GameObject shop;
	public GameObject openAnimation;
	private Animator openAnimator;
	
	public BreadPanel breadPanel;
	
	public IngrCatalogMenu ingrCatalog;
	public FoodCatalogMenu foodCatalog;
	public AlertMenu alert;
	
	public Text txtGold;
	
	Animator transAnimator;
	
	UIAudio uiAudio;
	
	private void Awake() {
		transAnimator = GetComponent<Animator>();
		
		GameObject man = GameObject.Find("UIAudio");
		if(man != null) {
			uiAudio = man.GetComponent<UIAudio>();
		}
	}
	
	// Use this for initialization
	void Start () {
		// The Animator that plays "food_open" sits on the first child of openAnimation, which
		// starts hidden.
		openAnimator = openAnimation.transform.GetChild(0).GetComponent<Animator>();
		openAnimation.SetActive(false);
		
		BankManager bank = GameObject.Find("BankManager").GetComponent<BankManager>();
		UpdateGold(bank.GetGoldAmount());
		
		GameObject mainScene = GameObject.Find("MainScene");
		if(mainScene != null) {
			BgSprite bgSprite = mainScene.GetComponent<BgSprite>();

			Vector3 shopPos = shop.transform.localPosition;
			// The shop and the opening animation are both raised by heightDelta*25, for example 50
			// units at a heightDelta of 2, so they stay aligned.
			float delta = bgSprite.heightDelta*25;
			shop.transform.localPosition = new Vector3(shopPos.x, delta + shopPos.y, 1);

			Vector3 openPos = openAnimation.transform.localPosition;
			openAnimation.transform.localPosition = new Vector3(openPos.x, delta + openPos.y, 1);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable() {
		BankManager.OnGoldUpdate += UpdateGold;
	}
	
	void OnDisable() {
		BankManager.OnGoldUpdate -= UpdateGold;
	}
	
	public void ClickBack() {
		// Brings back the shop view that a bag purchase hid, before the slide-out.
		openAnimation.SetActive(false);
		shop.SetActive(true);
		
		breadPanel.Reset();
		
		MoveOut();
		
		// refresh ingr catalog
		if(ingrCatalog) {
			ingrCatalog.RecountAmount();
		}
		if(foodCatalog) {
			foodCatalog.UpdateIngrCount();
		}
	}
	
	private void ShowAlert() {
		alert.gameObject.SetActive(true);

		string txt = SmartLocalization.LanguageManager.Instance.GetTextValue("Alert.NoGold");
		alert.Setup("Gold Alert", txt);
		alert.MoveIn();
		
		uiAudio.PlayAlert();
	}
	
	public void ClickIngrBag1() {
		BankManager bank = GameObject.Find("BankManager").GetComponent<BankManager>();
		// The check is strict, so exactly 150 gold is enough and leaves 0.
		if(bank.GetGoldAmount() < 150) {
			ShowAlert();
		} else {
			bank.AddGold(-150);
			// The text is set at once from the new balance, whether or not OnGoldUpdate fires.
			UpdateGold(bank.GetGoldAmount());
			
			shop.SetActive(false);
			openAnimation.SetActive(true);
			openAnimator.Play("food_open");
			
			uiAudio.PlayOpenBox();
			
			breadPanel.Setup();
			breadPanel.SetPackageIcon("ui/food_get/PackSprite1");
			
			IngrManager man = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
			ArrayList deckA;
			// The first pack ever opened comes from GenFirstRankedPack; the "firstpack" key then
			// sends every later purchase of bags 1 to 3 to GenRankedPack.
			if(PlayerPrefs.HasKey("firstpack")) {
				deckA = man.GenRankedPack(3, 297, 2, 1);
			} else {
				deckA = man.GenFirstRankedPack(3, 297, 2, 1);
				
				PlayerPrefs.SetInt("firstpack", 1);
			}
			
			// Content is placed and sized before TurnCards starts the reveal.
			breadPanel.SetupBread(0, -120, -150);
			breadPanel.SetupContent(deckA, 400, false);
			breadPanel.ReadjustSize(false);
			breadPanel.TurnCards();
		}
	}
	
	public void ClickIngrBag2() {
		BankManager bank = GameObject.Find("BankManager").GetComponent<BankManager>();
		if(bank.GetGoldAmount() < 300) {
			ShowAlert();
		} else {
			bank.AddGold(-300);
			UpdateGold(bank.GetGoldAmount());
			
			shop.SetActive(false);
			openAnimation.SetActive(true);
			openAnimator.enabled = true;
			openAnimator.Play("food_open");
			
			uiAudio.PlayOpenBox();
			
			breadPanel.Setup();
			breadPanel.SetPackageIcon("ui/food_get/PackSprite3");
			
			IngrManager man = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
			ArrayList deckA;
			if(PlayerPrefs.HasKey("firstpack")) {
				deckA = man.GenRankedPack(6, 290, 9, 1);
			} else {
				deckA = man.GenFirstRankedPack(6, 290, 9, 1);
				
				PlayerPrefs.SetInt("firstpack", 1);
			}
			
			breadPanel.SetupBread(0, -170, -210);
			breadPanel.SetupContent(deckA, 600, false);
			breadPanel.ReadjustSize(false);
			breadPanel.TurnCards();
		}
	}
	
	public void ClickIngrBag3() {
		BankManager bank = GameObject.Find("BankManager").GetComponent<BankManager>();
		// Bags 3 and 4 both cost 600 gold.
		if(bank.GetGoldAmount() < 600) {
			ShowAlert();
		} else {
			bank.AddGold(-600);
			UpdateGold(bank.GetGoldAmount());
			
			shop.SetActive(false);
			openAnimation.SetActive(true);
			openAnimator.Play("food_open");
			
			uiAudio.PlayOpenBox();
			
			breadPanel.Setup();
			breadPanel.SetPackageIcon("ui/food_get/PackSprite2");
			
			IngrManager man = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
			ArrayList deckA;
			if(PlayerPrefs.HasKey("firstpack")) {
				deckA = man.GenRankedPack(3, 30, 269, 1);
			} else {
				deckA = man.GenFirstRankedPack(3, 30, 269, 1);
				
				PlayerPrefs.SetInt("firstpack", 1);
			}
			
			breadPanel.SetupBread(0, -120, -150);
			breadPanel.SetupContent(deckA, 400, false);
			breadPanel.ReadjustSize(false);
			breadPanel.TurnCards();
		}
	}
	
	public void ClickIngrBag4() {
		BankManager bank = GameObject.Find("BankManager").GetComponent<BankManager>();
		if(bank.GetGoldAmount() < 600) {
			ShowAlert();
		} else {
			bank.AddGold(-600);
			UpdateGold(bank.GetGoldAmount());

			shop.SetActive(false);
			openAnimation.SetActive(true);
			openAnimator.Play("food_open");
			
			uiAudio.PlayOpenBox();
			
			breadPanel.Setup();
			breadPanel.SetPackageIcon("ui/food_get/PackSprite4");
			
			IngrManager man = GameObject.Find("IngredientManager").GetComponent<IngrManager>();
			// The special pack neither reads nor sets the "firstpack" key, and it is the only bag
			// that passes true to SetupContent.
			ArrayList deckA = man.GenSpPack(1);
			
			breadPanel.SetupBread(0, -110, -150);
			breadPanel.SetupContent(deckA, 400, true);
			breadPanel.ReadjustSize(false);
			breadPanel.TurnCards();
		}
	}
	
	private void UpdateGold(int total) {
		// Also serves as the OnGoldUpdate handler, so it receives the new total directly.
		txtGold.text = total.ToString();
	}
	
	public void UpdateGoldTotal() {
		BankManager bank = GameObject.Find("BankManager").GetComponent<BankManager>();
		UpdateGold(bank.GetGoldAmount());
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
		// Deactivation also detaches the OnGoldUpdate handler through OnDisable.
		gameObject.SetActive(false);
	}
}
