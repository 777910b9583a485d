// Stand-in for the app store's in-app billing: there is no store here, so every purchase comes back unpaid.
using System;

public static class Billing {
	public static void Purchase(string productId, Action<bool> onFinish) {
		UnityEngine.Debug.Log("Billing: " + productId + " not paid (no store)");
		onFinish(false);
	}
}
