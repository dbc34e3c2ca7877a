// Stand-in for the OnePF billing plugin's event hub: the events GoldMenu subscribes to.
using System;
using OnePF;

public class OpenIABEventManager
{
#pragma warning disable 0067
	/// <summary>
	/// Only the purchase events and consume success can fire here, through the Raise methods; the
	/// real plugin raises all of these events from billing results.
	/// </summary>
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
	public static event Action<string> transactionRestoredEvent;
	public static event Action<string> restoreFailedEvent;
	public static event Action restoreSucceededEvent;
#pragma warning restore 0067

	internal static void RaisePurchaseSucceeded(Purchase purchase)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(int errorCode, string errorMessage)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(errorCode, errorMessage);
	}

	internal static void RaiseConsumePurchaseSucceeded(Purchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
			consumePurchaseSucceededEvent(purchase);
	}
}
