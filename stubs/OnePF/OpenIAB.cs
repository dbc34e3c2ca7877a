// Stand-in for the OnePF billing plugin: answers unpaid unless a test sets testPays.
namespace OnePF
{
	public class OpenIAB
	{
		public static bool testPays;

		public static void purchaseProduct(string sku, string payload = "")
		{
			if (testPays)
				OpenIABEventManager.RaisePurchaseSucceeded(new Purchase { Sku = sku });
			else
				OpenIABEventManager.RaisePurchaseFailed(1, "not paid: " + sku);
		}

		public static void consumeProduct(Purchase purchase)
		{
			OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
		}
	}
}
