// Stand-in for Google in-app billing: each purchase asked for is recorded and answered unpaid, so
// nothing is credited. Only a test's own call to purchaseSucceeded answers paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB {
	public static List<string> asked = new List<string>();
	public static event Action<string> purchaseSucceededEvent;

	public static void purchaseProduct(string productId) {
		asked.Add(productId);
		Debug.Log("Billing: " + productId + " not paid");
	}

	public static void purchaseSucceeded(string productId) { purchaseSucceededEvent?.Invoke(productId); }
}
