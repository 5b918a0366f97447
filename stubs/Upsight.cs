// Stand-in for the Upsight offers plugin: records what it is asked. UpsightManager raises its
// events only when the SDK's side calls makePurchase (an offer tapped) or unlockedReward.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Upsight {
	public static List<string> requests = new List<string>();

	public static void init(string appToken, string appSecret) { record("init"); }

	public static void requestAppOpen() { record("app open"); }

	public static void sendContentRequest(string placement, bool showsOverlayImmediately, bool shouldAnimate) { record(placement); }

	static void record(string request) {
		requests.Add(request);
		Debug.Log("Upsight: " + request);
	}
}

public static class UpsightManager {
	public static event Action<UpsightPurchase> makePurchaseEvent;
	public static event Action<UpsightReward> unlockedRewardEvent;

	public static void makePurchase(UpsightPurchase purchase) { makePurchaseEvent?.Invoke(purchase); }

	public static void unlockedReward(UpsightReward reward) { unlockedRewardEvent?.Invoke(reward); }
}

public class UpsightPurchase {
	public string productIdentifier;
}

public class UpsightReward {
	public int quantity;
}
