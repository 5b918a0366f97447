// Stand-in for the Tapstream install-tracking SDK: Create records the account it was started for.
using UnityEngine;

public static class Tapstream {
	public class Config {}

	public static string account;

	public static void Create(string accountName, string developerSecret, Config config) {
		account = accountName;
		Debug.Log("Tapstream started: " + accountName);
	}
}
