/*
 * Drives the level selection, loading and level-end scripts through simulated frames and clicks,
 * with each test starting from a fresh first launch. A test sets UserPrefs and PlayPref statics,
 * builds the objects the scripts look up by name or tag, and advances time with Engine.Frame or
 * Engine.Run. It then checks the loaded scene, the analytics events, the ad counters and the saved
 * preferences. Relaunch is used to prove a value was written to storage and is not only held in
 * memory.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Launch {

	[Fact]
	public void LevelPanelShowsLocksAndPlaysOnlyUnlockedLevels() {
		// Episode 2's unlock count sits at index 1. A count of 3 leaves levels 1 to 3 open, so on
		// the first frame the lock is removed from level03 but kept on level04.
		UserPrefs.currentEpisode = 2;
		UserPrefs.levelUnlockArray[1] = 3;
		// Each level button gets a LockScript child, so the checks below can tell locked buttons
		// from unlocked ones by whether that child survives.
		for (int n = 1; n <= 4; n++) Make<LockScript>("lock", "Untagged", Make<LevelScript>("level0" + n).gameObject);
		Engine.Frame();
		Assert.Null(GameObject.Find("level03").GetComponentInChildren<LockScript>());
		Assert.NotNull(GameObject.Find("level04").GetComponentInChildren<LockScript>());
		Click("level04");
		// A locked level loads nothing, so the scene name stays at its empty start value.
		Assert.Equal("", Application.loadedLevelName);
		Click("level03");
		// Episode 2's third button yields the level number 13, and the same episode and level
		// appear in the analytics event.
		Assert.Equal(13, UserPrefs.currentLevel);
		Assert.Equal(new[] { "ELevels:2:13" }, GA.API.Design.events);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
	}

	/// <summary>
	/// One sample episode per scene. The loader picks the scene from currentEpisode on its first
	/// frame, so the episode must be set before that frame.
	/// </summary>
	[Theory]
	[InlineData(1, "Day Scene NewF")]
	[InlineData(6, "Night Scene NewF")]
	[InlineData(3, "Winter Day")]
	[InlineData(8, "Winter Night")]
	public void LoadingPicksTheEpisodesScene(int episode, string scene) {
		UserPrefs.currentEpisode = episode;
		Make<LoadingScript>("Loading");
		Engine.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
	}
}

public class LevelEndTests : Launch {

	/// <summary>
	/// Set up in the constructor, which runs after the base constructor's Relaunch, so these
	/// objects belong to the fresh launch.
	/// </summary>
	Rigidbody truck;
	AudioSource sound;
	SoundManagerCSharp sounds;

	public LevelEndTests() {
		truck = Make<Rigidbody>("Truck", "Truck");
		sound = Make<AudioSource>("SoundManager", "SoundManager");
		sounds = sound.gameObject.AddComponent<SoundManagerCSharp>();
		sounds.levelCompleteSound = new AudioClip { name = "complete" };
		sounds.levelFailedSound = new AudioClip { name = "failed" };
		// The interstitial is marked loaded in advance, so a level end can show an ad without
		// waiting for a load.
		MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.MOPUB_AD_LOADED;
	}

	/// <summary>
	/// The game state is set before the script is created because its first frame reads it.
	/// </summary>
	void EndScreen(PlayPref.GameStatus state) {
		PlayPref.gameState = state;
		Make<LevelEndScript>("HomeBTN");
		Engine.Frame();
	}

	[Fact]
	public void CrashScreenFreezesTheTruckPlaysTheSoundThenShowsAnAd() {
		UserPrefs.currentLevel = 7;
		EndScreen(PlayPref.GameStatus.FAILED);
		Assert.True(truck.isKinematic);
		Assert.Equal(new[] { "PlayArea:LevelCrash:7" }, GA.API.Design.events);
		Engine.Run(0.4f);
		Assert.Empty(sound.played);
		Engine.Run(0.2f);
		Assert.Equal(new[] { sounds.levelFailedSound }, sound.played);
		Assert.Equal(0, MoPubAndroid.shown);
		Engine.Run(0.5f);
		Assert.Equal(1, MoPubAndroid.shown);
	}

	/// <summary>
	/// Two end screens in a row still play the clip once, because isLevelCompleteOrFailSoundPlay
	/// guards it. Clearing that flag but turning sound off keeps the count at one, which shows
	/// isSound is checked as well.
	/// </summary>
	[Fact]
	public void WinSoundPlaysOncePerLevelEndAndOnlyWithSoundOn() {
		EndScreen(PlayPref.GameStatus.WON);
		EndScreen(PlayPref.GameStatus.WON);
		Engine.Run(1f);
		Assert.Equal(new[] { sounds.levelCompleteSound }, sound.played);
		// Level 1 is the default currentLevel on a fresh launch.
		Assert.Equal("PlayArea:LevelSuccess:1", GA.API.Design.events[0]);
		UserPrefs.isLevelCompleteOrFailSoundPlay = false;
		UserPrefs.isSound = false;
		EndScreen(PlayPref.GameStatus.WON);
		Engine.Run(1f);
		Assert.Single(sound.played);
	}

	/// <summary>
	/// Each row turns on exactly one of the two flags. Either one alone must suppress the ad well
	/// past the 1.1 s at which the crash test saw it.
	/// </summary>
	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void NoAdAtTheEndWhenAdFreeOrOnAmazon(bool adFree, bool amazon) {
		UserPrefs.isIgnoreAds = adFree;
		UserPrefs.isAmazonBuild = amazon;
		EndScreen(PlayPref.GameStatus.FAILED);
		Engine.Run(1.1f);
		Assert.Equal(0, MoPubAndroid.shown);
	}

	[Fact]
	public void RewardCreditsCoinsUnlocksTheNextLevelAndSaves() {
		UserPrefs.currentLevel = 3;
		UserPrefs.levelUnlockArray[0] = 3;
		UserPrefs.currentLevelTime = 60f;
		UILabel label = Make<UILabel>("CoinsTXT");
		label.gameObject.AddComponent<LevelEndScript>();
		Engine.Frame();
		Assert.Equal("+20 Coins", label.text);
		Relaunch();
		Assert.Equal(20, UserPrefs.totalCoins);
		Assert.Equal(20, UserPrefs.collectCoins);
		Assert.Equal(4, UserPrefs.levelUnlockArray[0]);
	}

	/// <summary>
	/// 49.9 s gives 10 coins, 50 s and 69.9 s give 20, and 70 s gives 30, so each lower bound is
	/// inclusive. Only level 3, equal to the stored count, advances it. Level 2 below it and level
	/// 10 above it leave the count at 3.
	/// </summary>
	[Theory]
	[InlineData(49.9f, 2, 10, 3)]
	[InlineData(50f, 3, 20, 4)]
	[InlineData(69.9f, 3, 20, 4)]
	[InlineData(70f, 10, 30, 3)]
	public void RewardBoundariesAndUnlockOnlyFromTheNewestLevel(float time, int level, int coins, int unlocked) {
		UserPrefs.currentLevel = level;
		UserPrefs.levelUnlockArray[0] = 3;
		UserPrefs.currentLevelTime = time;
		Make<UILabel>("CoinsTXT").gameObject.AddComponent<LevelEndScript>();
		Engine.Frame();
		Assert.Equal(coins, UserPrefs.totalCoins);
		Assert.Equal(unlocked, UserPrefs.levelUnlockArray[0]);
	}

	[Fact]
	public void HomeNextAndRetry() {
		UserPrefs.currentLevel = 4;
		foreach (string button in new[] { "HomeBTN", "NextBTN", "RetryBTN" }) Make<LevelEndScript>(button);
		Click("HomeBTN");
		Assert.Equal("SelectionScene", Application.loadedLevelName);
		Assert.Equal(1, UserPrefs.currentMenu);
		Click("RetryBTN");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Equal(4, UserPrefs.currentLevel);
		Click("NextBTN");
		Assert.Equal(5, UserPrefs.currentLevel);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		UserPrefs.currentLevel = 10;
		Click("NextBTN");
		Assert.Equal("SelectionScene", Application.loadedLevelName);
	}

	[Fact]
	public void SkipIsFreeBelowTheNewestLevelElseOffersTheSkipMenu() {
		UserPrefs.levelUnlockArray[0] = 3;
		UserPrefs.currentLevel = 2;
		Make<LevelEndScript>("SkipBTN");
		Click("SkipBTN");
		Assert.Equal(3, UserPrefs.currentLevel);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		UserPrefs.totalCoins = 50;
		// The menu that gets hidden is found by the tag matching the game state: OutOfFuelMenu for
		// OUT_OF_FUEL and CrashedMenu for FAILED.
		PlayPref.gameState = PlayPref.GameStatus.OUT_OF_FUEL;
		Make("OutOfFuel", "OutOfFuelMenu");
		Click("SkipBTN");
		// The frame lets the spawned menu and the removal of the old one take effect before Live
		// checks them.
		Engine.Frame();
		Assert.True(Live("SkipMenu(Clone)"));
		Assert.False(Live("OutOfFuel"));
		Assert.Equal(3, UserPrefs.currentLevel);
		// At 50 coins the skip menu opens, while at 49 the out-of-coins menu opens instead, so 50
		// is the threshold. At level 10, skipping returns to SelectionScene.
		UserPrefs.totalCoins = 49;
		PlayPref.gameState = PlayPref.GameStatus.FAILED;
		Make("Crashed", "CrashedMenu");
		Make<LevelEndScript>("SkipBTN");
		Click("SkipBTN");
		Engine.Frame();
		Assert.True(Live("OutOfCoinsMenu(Clone)"));
		Assert.False(Live("Crashed"));
		UserPrefs.currentLevel = 10;
		Click("SkipBTN");
		Assert.Equal("SelectionScene", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("RefillBTN01", 25, 0.25f)]
	[InlineData("RefillBTN02", 50, 0.5f)]
	[InlineData("RefillBTN03", 75, 0.75f)]
	public void RefillTakesItsPriceOrOpensOutOfCoins(string button, int price, float percent) {
		// The truck starts frozen so the refill can be seen to unfreeze it.
		truck.isKinematic = true;
		PlayPref.gameState = PlayPref.GameStatus.OUT_OF_FUEL;
		// Having one coin fewer than the price opens the out-of-coins menu without refilling.
		// Having exactly the price refills at that price's percent, resumes play, and saves the
		// coin balance as 0.
		UserPrefs.totalCoins = price - 1;
		Make("OutOfFuel", "OutOfFuelMenu");
		Make<LevelEndScript>(button);
		Click(button);
		Engine.Frame();
		Assert.True(Live("OutOfCoinsMenu(Clone)"));
		Assert.False(Live("OutOfFuel") || UserPrefs.isFuelRefill);
		UserPrefs.totalCoins = price;
		Click(button);
		Assert.True(UserPrefs.isFuelRefill && !truck.isKinematic);
		Assert.Equal(percent, UserPrefs.fuelRefillPercent);
		Assert.Equal(PlayPref.GameStatus.PLAYING, PlayPref.gameState);
		Relaunch();
		Assert.Equal(0, UserPrefs.totalCoins);
	}
}
