/*
 * Sells gold packs through OpenIAB and shows the bank's gold balance. Each buy button raises
 * purchaseBlocker and requests a product; the purchase callbacks, attached only while the menu is
 * enabled, lower the blocker, credit BankManager by product id, refresh the balance and consume
 * the purchase. errormsg keeps the latest purchase or restore status. The panel slides in and out
 * through its Animator and deactivates itself after sliding out.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.UI;
using OnePF;

public class GoldMenu : MonoBehaviour {
	public Text txtGold;

	public GameObject purchaseBlocker;
	
	private string errormsg;
	
	public GameObject display;

	Animator transAnimator;
	private static Dictionary<string, int> dx;
	
	private void Awake() {
		transAnimator = GetComponent<Animator>();
	}
	
	private void Start() {
		GameObject mainScene = GameObject.Find("MainScene");
		if(mainScene != null) {
			BgSprite bgSprite = mainScene.GetComponent<BgSprite>();

			Vector3 pos = display.transform.localPosition;
			// Shifts the display up by 25 units per unit of heightDelta: a heightDelta of 2 adds
			// 50 to y.
			float delta = bgSprite.heightDelta*25;
			display.transform.localPosition = new Vector3(pos.x, delta + pos.y, 1);
		}

		UpdateGoldDisplay();
	}
	
	private void OnEnable()
	{
		// Handlers are attached here and detached in OnDisable so the static events stop calling a
		// disabled menu; results that arrive while it is disabled are not handled here.
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;

		OpenIABEventManager.billingSupportedEvent += BillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += BillingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
		OpenIABEventManager.transactionRestoredEvent += TransactionRestoredEvent;
		OpenIABEventManager.restoreFailedEvent += RestoreFailedEvent;
		OpenIABEventManager.restoreSucceededEvent += RestoreSucceededEvent;
	}

	private void OnDisable()
	{
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;

		OpenIABEventManager.billingSupportedEvent -= BillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= QueryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= QueryInventoryFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= ConsumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= ConsumePurchaseFailedEvent;
		OpenIABEventManager.transactionRestoredEvent -= TransactionRestoredEvent;
		OpenIABEventManager.restoreFailedEvent -= RestoreFailedEvent;
		OpenIABEventManager.restoreSucceededEvent -= RestoreSucceededEvent;
	}

	private void Update() {

	}

	private void purchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase.Sku);
		
		// The blocker is lowered on both success and failure so the menu becomes usable again.
		purchaseBlocker.SetActive(false);
		errormsg = purchase.Sku;
		
		// update bank
		BankManager bm = GameObject.Find("BankManager").GetComponent<BankManager>();
		// gold_1, gold_2 and gold_3 credit 3000, 6000 and 20000 gold; any other id credits nothing
		// but is still consumed.
		switch(purchase.Sku) {
		case("gold_1"):
			bm.AddGold(3000);
			break;
		case("gold_2"):
			bm.AddGold(6000);
			break;
		case("gold_3"):
			bm.AddGold(20000);
			break;
		}
		UpdateGoldDisplay();
		
		// Consuming the purchase lets the same product be bought again.
		OpenIAB.consumeProduct(purchase);
	}

	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		errormsg = "purchase fail";
		Debug.Log( "purchaseFailedEvent: " + errorMessage);
		purchaseBlocker.SetActive(false);
	}


	public void ClickBack() {
		MoveOut();
	}
	
	public void ClickBuyGoldLevel1() {
		// The blocker stays up until a purchase callback arrives.
		purchaseBlocker.SetActive(true);
		OpenIAB.purchaseProduct("gold_1", string.Empty);
	}
	
	public void ClickBuyGoldLevel2() {
		purchaseBlocker.SetActive(true);
		OpenIAB.purchaseProduct("gold_2", string.Empty);
	}
	public void ClickBuyGoldLevel3() {
		purchaseBlocker.SetActive(true);
		OpenIAB.purchaseProduct("gold_3", string.Empty);
	}
	
	public void UpdateGoldDisplay() {
		// Reads the balance from BankManager on each call rather than caching it.
		BankManager bm = GameObject.Find("BankManager").GetComponent<BankManager>();
		txtGold.text = bm.GetGoldAmount().ToString();
	}
	
	void BillingSupportedEvent() {
		
	}
	void BillingNotSupportedEvent( string error ) {
		
	}
	void QueryInventorySucceededEvent( Inventory inventory ) {
		
	}
	void QueryInventoryFailedEvent( string error ) {
		
	}

	void ConsumePurchaseSucceededEvent( Purchase purchase ) {
		// These status handlers only record a message in errormsg.
		errormsg = "consume success";
	}
	void ConsumePurchaseFailedEvent( string error ) {
		errormsg = "consume purchase fail";
	}

	private void TransactionRestoredEvent(string sku) {
		errormsg = "transaction restore";
	}
	
	private void RestoreFailedEvent(string error) {
		errormsg = "restore fail";
	}
	
	private void RestoreSucceededEvent() {
		errormsg = "restore success";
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
		// Deactivating the menu runs OnDisable, which detaches the store handlers.
		gameObject.SetActive(false);
	}
}
