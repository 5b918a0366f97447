/*
 * Covers the settings, store, dialog and viewport scripts. Each fixture builds the named or tagged
 * objects the scripts look up, clicks buttons by name and advances frames. It then checks sprites,
 * labels, scene loads, spawned clones and saved preferences. Relaunch separates saved values from
 * session state.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : Launch {

	/// <summary>
	/// The assert ties the shown sprite to the normal sprite, so the returned name is also what the
	/// player sees.
	/// </summary>
	static string Sprite(string button) {
		UIImageButton image = GameObject.Find(button).GetComponent<UIImageButton>();
		Assert.Equal(image.normalSprite, image.target.spriteName);
		return image.normalSprite;
	}

	[Fact]
	public void SettingsShowSavedChoicesToggleThemAndClose() {
		// Saved and reloaded before the menu exists, so the first frame must read them from
		// storage.
		UserPrefs.isMusic = false;
		UserPrefs.accelerometerFactor = 1;
		UserPrefs.Save();
		Relaunch();
		PlayPref.isMenu = true;
		Rigidbody truck = Make<Rigidbody>("Truck", "Truck");
		truck.isKinematic = true;
		Renderer[] controls = { Make<Renderer>("Wheel", "Steering"), Make<Renderer>("Left", "LeftTurnSteering"), Make<Renderer>("Right", "RightTurnSteering") };
		GameObject menu = Make("SettingsMenu", "SettingMenu");
		foreach (string button in new[] { "MusicBTN", "SoundBTN", "SettingButtonsBTN", "SettingSteerBTN", "SettingTiltBTN", "CloseBTN" }) {
			GameObject obj = Make<SettingsScript>(button, "Untagged", menu).gameObject;
			obj.AddComponent<UIImageButton>().target = obj.AddComponent<UISprite>();
		}
		Engine.Frame();
		// The first frame shows music off, sound on and tilt green for the saved factor 1. The
		// steer sprite is never set.
		Assert.Equal(new[] { "Music_off", "Sound_on", "Controls_point_green" }, new[] { Sprite("MusicBTN"), Sprite("SoundBTN"), Sprite("SettingTiltBTN") });
		Assert.Null(Sprite("SettingSteerBTN"));
		Click("MusicBTN");
		Click("SoundBTN");
		// Choosing buttons turns that option green and the others red, hides the wheel and shows
		// the two turn controls. Choosing steer reverses the controls and logs the second event.
		Click("SettingButtonsBTN");
		Assert.Equal(new[] { "Music_on", "Sound_off" }, new[] { Sprite("MusicBTN"), Sprite("SoundBTN") });
		Assert.Equal(new[] { "Controls_point_green", "Controls_point_red", "Controls_point_red" }, new[] { Sprite("SettingButtonsBTN"), Sprite("SettingSteerBTN"), Sprite("SettingTiltBTN") });
		Assert.Equal(new[] { false, true, true }, new[] { controls[0].enabled, controls[1].enabled, controls[2].enabled });
		Click("SettingSteerBTN");
		Assert.Equal(new[] { true, false, false }, new[] { controls[0].enabled, controls[1].enabled, controls[2].enabled });
		Assert.Equal("Settings:Wheel", GA.API.Design.events[1]);
		Click("CloseBTN");
		Engine.Frame();
		// Closing removes the menu, clears isMenu, unfreezes the truck and leaves the state at
		// Pause.
		Assert.False(Live("SettingsMenu") || PlayPref.isMenu || truck.isKinematic);
		Assert.Equal(PlayPref.GameStatus.Pause, PlayPref.gameState);
		Relaunch();
		Assert.True(UserPrefs.isMusic && !UserPrefs.isSound);
		// The last choice, the wheel, is saved as factor 0.
		Assert.Equal(0, UserPrefs.accelerometerFactor);
	}

	[Fact]
	public void SessionValuesAreNotSaved() {
		UserPrefs.currentLevel = 5;
		UserPrefs.currentMenu = 2;
		UserPrefs.isPlayHavenAdsShowFirstTime = true;
		UserPrefs.Save();
		Relaunch();
		Assert.Equal(1, UserPrefs.currentLevel);
		Assert.Equal(0, UserPrefs.currentMenu);
		Assert.False(UserPrefs.isPlayHavenAdsShowFirstTime);
	}
}

public class StoreTests : Launch {

	/// <summary>
	/// Assigned by StoreMenu; it shows the coin count.
	/// </summary>
	UILabel label;

	/// <summary>
	/// Builds the coin label, five panels, seven buttons and the handler under one SubMenu-tagged
	/// parent, then runs the first frame.
	/// </summary>
	void StoreMenu() {
		GameObject store = Make("StoreMenu", "SubMenu");
		label = Make<UILabel>("CoinsLabel", "Untagged", store);
		label.gameObject.AddComponent<StoreMenuScript>();
		for (int n = 1; n <= 5; n++) Make<StoreMenuScript>("Panel" + n, "Untagged", store).gameObject.AddComponent<UIPanel>();
		foreach (string button in new[] { "purchase01BTN", "purchase02BTN", "purchase03BTN", "purchase04BTN", "UnlockAllBTN", "RemoveAdsBTN", "BackBTN" }) {
			Make<StoreMenuScript>(button, "Untagged", store);
		}
		Make<StoreManagerHandler>("StoreManagerHandler", "StoreManagerHandler");
		Engine.Frame();
	}

	[Fact]
	public void StoreOpensWithTheCoinsAndSlidesInThePanels() {
		UserPrefs.totalCoins = 75;
		StoreMenu();
		Assert.Equal("75", label.text);
		// Panel5 starts at y 1000 and has slid to 0 with full alpha by 2.1 s. The label refreshes
		// only once isCoinsNeedsToUpdate is set.
		Assert.Equal(new Vector3(0f, 1000f, 0f), GameObject.Find("Panel5").transform.localPosition);
		Engine.Run(2.1f);
		Assert.Equal(new Vector3(0f, 0f, 0f), GameObject.Find("Panel5").transform.localPosition);
		Assert.Equal(1f, GameObject.Find("Panel5").GetComponent<UIPanel>().alpha);
		UserPrefs.totalCoins = 80;
		UserPrefs.isCoinsNeedsToUpdate = true;
		Engine.Frame();
		Assert.Equal("80", label.text);
	}

	[Fact]
	public void PanelFiveIsTransparentOnAmazon() {
		UserPrefs.isAmazonBuild = true;
		StoreMenu();
		Assert.Equal(0f, GameObject.Find("Panel5").GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void PurchasesGoToBillingAndOnlyAPaidAnswerCredits() {
		StoreMenu();
		foreach (string button in new[] { "purchase01BTN", "purchase02BTN", "purchase03BTN", "purchase04BTN", "UnlockAllBTN", "RemoveAdsBTN" }) Click(button);
		Assert.Equal(new[] { "coins_500", "coins_1100", "coins_1800", "coins_3500", "unlock_all_episodes", "remove_ads" }, GoogleIAB.asked);
		Assert.Equal("Store:IAP:Try:500", GA.API.Design.events[1]);
		Assert.True(UserPrefs.isInappPurchased);
		Engine.Frame();
		Assert.Equal(0, UserPrefs.totalCoins);
		Assert.False(Live("PurchaseSuccessMenu(Clone)") || UserPrefs.episodeUnlockArray[7] || UserPrefs.isIgnoreAds);

		// The 1100 package credits 1100 coins, updates the label and spawns the success menu. The
		// unlock and ad-free packages are then saved as well.
		GoogleIAB.purchaseSucceeded(UserPrefs.coinsPackage1100);
		Engine.Frame();
		Assert.Equal("1100", label.text);
		Assert.True(Live("PurchaseSuccessMenu(Clone)"));
		GoogleIAB.purchaseSucceeded(UserPrefs.unlockAllEpisodePackage);
		GoogleIAB.purchaseSucceeded(UserPrefs.removeAdsPackage);
		Relaunch();
		Assert.Equal(1100, UserPrefs.totalCoins);
		Assert.True(UserPrefs.episodeUnlockArray[7] && UserPrefs.isIgnoreAds);
	}

	[Fact]
	public void EscapeClosesTheStoreAndReopensTheFuelDialogOnce() {
		PlayPref.gameState = PlayPref.GameStatus.OUT_OF_FUEL;
		StoreMenu();
		Engine.Run(2.1f);
		Press(KeyCode.Escape);
		Engine.Run(0.7f);
		Assert.True(GameObject.Find("Panel1").transform.localPosition.y > 100f);
		Assert.False(Live("OutOfFuelMenu(Clone)"));
		Engine.Run(0.1f);
		Assert.False(Live("StoreMenu"));
		Assert.True(Live("OutOfFuelMenu(Clone)"));
		Assert.Equal(new[] { "PlayArea:LevelTimeUp:Store" }, GA.API.Design.events.FindAll(e => e.EndsWith(":Store")));
	}

	[Fact]
	public void BackAfterACrashReopensTheCrashedMenu() {
		// After a crash, Back reopens the crashed menu once the 0.8 s slide ends.
		PlayPref.gameState = PlayPref.GameStatus.FAILED;
		StoreMenu();
		Click("BackBTN");
		Engine.Run(0.8f);
		Assert.True(Live("CrashedMenu(Clone)"));
		Assert.False(Live("StoreMenu"));
	}
}

public class DialogTests : Launch {

	/// <summary>
	/// The dialog is named and tagged the same, and each button is a child, so the scripts can find
	/// and remove the dialog that holds them.
	/// </summary>
	static void Dialog(string tag, params string[] buttons) {
		GameObject dialog = Make(tag, tag);
		foreach (string button in buttons) Make<SubMenusScript>(button, "Untagged", dialog);
	}

	[Fact]
	public void QuitConfirmation() {
		Rigidbody truck = Make<Rigidbody>("Truck", "Truck");
		truck.isKinematic = true;
		UserPrefs.isLevelCompleteOrFailSoundPlay = UserPrefs.isCoinsNeedsToUpdate = true;
		Dialog("ConfirmationMenu", "YesBTN", "NoBTN", "HomeBTN");
		Click("NoBTN");
		Engine.Frame();
		Assert.False(Live("ConfirmationMenu") || truck.isKinematic);
		Assert.Equal(PlayPref.GameStatus.Pause, PlayPref.gameState);
		Dialog("ConfirmationMenu", "YesBTN", "HomeBTN");
		Click("HomeBTN");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Click("YesBTN");
		Assert.Equal("SelectionScene", Application.loadedLevelName);
		Assert.Equal(1, UserPrefs.currentMenu);
		Assert.False(UserPrefs.isLevelCompleteOrFailSoundPlay || UserPrefs.isCoinsNeedsToUpdate);
	}

	[Fact]
	public void OutOfCoinsOpensTheStoreOrReopensTheCrashedMenu() {
		Dialog("OutOfCoinsMenu", "GetMoreBTN", "CloseBTN02");
		Click("GetMoreBTN");
		Engine.Frame();
		Assert.True(Live("StoreMenu(Clone)"));
		Assert.False(Live("OutOfCoinsMenu"));
		PlayPref.gameState = PlayPref.GameStatus.FAILED;
		Dialog("OutOfCoinsMenu", "CloseBTN02");
		Click("CloseBTN02");
		Engine.Frame();
		Assert.True(Live("CrashedMenu(Clone)"));
		Assert.False(Live("OutOfCoinsMenu"));
	}

	[Fact]
	public void RateUsOpensTheStorePageThenTheLevelCompleteMenu() {
		Dialog("RateUsMenu", "RateUsBTN");
		Click("RateUsBTN");
		Engine.Frame();
		Assert.True(Live("LevelCompleteMenu(Clone)"));
		Assert.False(Live("RateUsMenu"));
		UserPrefs.isAmazonBuild = true;
		Dialog("RateUsMenu", "RateUsBTN");
		Click("RateUsBTN");
		Assert.Equal(new[] { "market://details?id=com.brilaro.toy.car.truck", "amzn://apps/android?p=com.brilaro.toy.car.truck" }, Application.openedURLs);
		Application.LoadLevel("Level");
		Engine.Frame();
		Dialog("RateUsMenu", "SkipBTN02");
		Click("SkipBTN02");
		Engine.Frame();
		Assert.True(Live("LevelCompleteMenu(Clone)"));
		Assert.False(Live("RateUsMenu"));
	}

	[Fact]
	public void SkipLevelAndTheSmallDialogs() {
		UserPrefs.totalCoins = 60;
		UserPrefs.currentLevel = 4;
		UserPrefs.levelUnlockArray[0] = 4;
		Dialog("SkipMenu", "SkipBTN");
		Click("SkipBTN");
		Engine.Frame();
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		Assert.Equal(5, UserPrefs.currentLevel);
		Relaunch();
		Assert.Equal(10, UserPrefs.totalCoins);
		Assert.Equal(5, UserPrefs.levelUnlockArray[0]);

		// Under OUT_OF_FUEL, each of these three buttons closes its dialog, and the fuel dialog
		// returns.
		PlayPref.gameState = PlayPref.GameStatus.OUT_OF_FUEL;
		Dialog("SkipMenu", "CancelBTN");
		Dialog("PurchaseSuccessMenu", "CloseBTN");
		Dialog("WaitMenu", "OkBTN");
		Click("CancelBTN");
		Click("CloseBTN");
		Click("OkBTN");
		Engine.Frame();
		Assert.True(Live("OutOfFuelMenu(Clone)"));
		Assert.False(Live("SkipMenu") || Live("PurchaseSuccessMenu") || Live("WaitMenu"));
	}
}

public class ViewportTests : Launch {

	[Fact]
	public void CameraFramesTheRegionBetweenTheCorners() {
		Screen.width = Screen.height = 1000;
		Make<Camera>("Main", "MainCamera");
		UIViewport viewport = Make<Camera>("UICamera").gameObject.AddComponent<UIViewport>();
		viewport.topLeft = Make("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-5f, 5f, 0f);
		viewport.bottomRight = Make("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(0f, -2.5f, 0f);
		viewport.fullSize = 2f;
		Engine.Frame();
		Assert.Equal(new Rect(0f, 0.25f, 0.5f, 0.75f), viewport.camera.rect);
		Assert.Equal(1.5f, viewport.camera.orthographicSize);
	}
}
