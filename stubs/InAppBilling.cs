// Stands in for the app store's in-app billing: it reaches no store and answers every purchase unpaid.
// Only a test's own call may set it to paid; then it calls back with the product id.
using System;

public static class InAppBilling {
	internal static bool paid;

	public static void Purchase (string productId, Action<string> onPaid)
	{
		Console.WriteLine ("billing: " + productId + (paid ? " paid" : " unpaid"));
		if (paid) {
			onPaid (productId);
		}
	}
}
