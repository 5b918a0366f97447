/*
 * Holds the player's progress and settings in static fields that the class initializer fills from
 * PlayerPrefs, using each key's default until a value has been stored. Scripts change the fields
 * directly and call Save to write back the lasting ones. Anything Save does not write, such as the
 * current episode and level, starts from its initializer on each launch. Flags are stored as ints,
 * with 1 meaning true.
 */
using UnityEngine;

/// <summary>
/// The player's progress and settings. Save() keeps what the player keeps between launches, and
/// those values are read back the first time UserPrefs is used; the rest lasts one launch.
/// </summary>
public static class UserPrefs {

	public static int totalCoins = PlayerPrefs.GetInt("totalCoins", 0);
	public static int collectCoins = PlayerPrefs.GetInt("collectCoins", 0);

	// Episode 1 is unlocked from the start; levelUnlockArray counts each episode's unlocked levels.
	public static bool[] episodeUnlockArray = loadEpisodeUnlocks();
	public static int[] levelUnlockArray = loadLevelUnlocks();
	public static int levelsPerEpisode = 10;
	/// <summary>
	/// Indexed like episodeUnlockArray, so index 0 is episode 1, which is free. Episode 2 costs
	/// 500, so a player with 600 coins keeps 100 after buying it.
	/// </summary>
	public static int[] episodePrices = { 0, 500, 1000, 1500, 2000, 2500, 3000, 3500 };

	public static bool isMusic = PlayerPrefs.GetInt("isMusic", 1) == 1;
	public static bool isSound = PlayerPrefs.GetInt("isSound", 1) == 1;
	// 0 is wheel, 1 is tilt, 2 is buttons.
	public static int accelerometerFactor = PlayerPrefs.GetInt("accelerometerFactor", 0);
	public static bool isIgnoreAds = PlayerPrefs.GetInt("isIgnoreAds", 0) == 1;
	public static bool isGoogleSignInCompleted = PlayerPrefs.GetInt("isGoogleSignInCompleted", 0) == 1;
	public static bool isGooglePlayCenterLogin = PlayerPrefs.GetInt("isGooglePlayCenterLogin", 0) == 1;
	public static bool isGoogleFirstTimeSignIn = PlayerPrefs.GetInt("isGoogleFirstTimeSignIn", 0) == 1;

	public static bool isAmazonBuild = false;
	/// <summary>
	/// StoreManagerHandler compares a paid product id with these to decide what to credit.
	/// </summary>
	public static string coinsPackage500 = "coins_500";
	public static string coinsPackage1100 = "coins_1100";
	public static string coinsPackage1800 = "coins_1800";
	public static string coinsPackage3500 = "coins_3500";
	public static string unlockAllEpisodePackage = "unlock_all_episodes";
	public static string removeAdsPackage = "remove_ads";

	// This launch only.
	public static int currentMenu;
	public static int currentEpisode = 1;
	public static int currentLevel = 1;
	public static float currentLevelTime;
	public static bool isCoinsNeedsToUpdate;
	public static bool isLevelCompleteOrFailSoundPlay;
	public static bool isFuelRefill;
	public static float fuelRefillPercent;
	public static bool isInappPurchased;
	public static bool isPlayHavenAdsShowFirstTime;

	/// <summary>
	/// Save does not write these, so they start false on every launch.
	/// </summary>
	public static bool isPledgeYourAllegiance, isAnnouncer, isExplorer1, isSupporter;
	public static bool isTheDeliverer, isTheSavior, isPrinceOfPeace, isTheGoodShepherd;

	/// <summary>
	/// Reads the keys episodeUnlock0 to episodeUnlock7. Only index 0 defaults to unlocked, and any
	/// stored value other than 1 reads as locked.
	/// </summary>
	static bool[] loadEpisodeUnlocks() {
		bool[] unlocks = new bool[8];
		for (int i = 0; i < unlocks.Length; i++) {
			unlocks[i] = PlayerPrefs.GetInt("episodeUnlock" + i, i == 0 ? 1 : 0) == 1;
		}
		return unlocks;
	}

	/// <summary>
	/// Each count defaults to 1, so every episode starts with one unlocked level.
	/// </summary>
	static int[] loadLevelUnlocks() {
		int[] unlocks = new int[8];
		for (int i = 0; i < unlocks.Length; i++) {
			unlocks[i] = PlayerPrefs.GetInt("levelUnlock" + i, 1);
		}
		return unlocks;
	}

	public static void Save() {
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.SetInt("collectCoins", collectCoins);
		// One loop writes both arrays, so levelUnlockArray needs at least as many entries as
		// episodeUnlockArray; both have 8.
		for (int i = 0; i < episodeUnlockArray.Length; i++) {
			PlayerPrefs.SetInt("episodeUnlock" + i, episodeUnlockArray[i] ? 1 : 0);
			PlayerPrefs.SetInt("levelUnlock" + i, levelUnlockArray[i]);
		}
		PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
		PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
		PlayerPrefs.SetInt("accelerometerFactor", accelerometerFactor);
		PlayerPrefs.SetInt("isIgnoreAds", isIgnoreAds ? 1 : 0);
		PlayerPrefs.SetInt("isGoogleSignInCompleted", isGoogleSignInCompleted ? 1 : 0);
		PlayerPrefs.SetInt("isGooglePlayCenterLogin", isGooglePlayCenterLogin ? 1 : 0);
		PlayerPrefs.SetInt("isGoogleFirstTimeSignIn", isGoogleFirstTimeSignIn ? 1 : 0);
		// SetInt only changes the values in memory; this call writes them all out together.
		PlayerPrefs.Save();
	}
}
