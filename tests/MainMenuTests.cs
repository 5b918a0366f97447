/*
 * Builds the main menu's eight buttons under a MainMenu-tagged parent and checks start-up, ad and
 * analytics setup, the slide animation and each button's action. A revisit is simulated by
 * Application.LoadLevel, a frame and a fresh MainMenuScene. The launch's statics survive a
 * revisit, so tests can tell the first visit from later ones.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : Launch {

	static GameObject MainMenuScene() {
		GameObject menu = Make("MainMenu", "MainMenu");
		foreach (string button in new[] { "PlayBTN", "SettingsBTN", "GoogleBTN", "AchivementsBTN", "LeaderboardBTN", "FacebookBTN", "TwitterBTN", "MoreGamesBTN" }) {
			// The buttons are children of the menu so they move with it. Only GoogleBTN gets a tag
			// of its own.
			Make<MainMenuScript>(button, button == "GoogleBTN" ? "GoogleBTN" : "Untagged", menu);
		}
		return menu;
	}

	[Fact]
	public void MenuOpensInitsAdsOnFirstStartAndShowsAnInterstitialLater() {
		UserPrefs.currentMenu = 2;
		UserPrefs.isLevelCompleteOrFailSoundPlay = UserPrefs.isCoinsNeedsToUpdate = true;
		PlayPref.gameState = PlayPref.GameStatus.Pause;
		GameObject menu = MainMenuScene();
		Engine.Frame();
		Assert.Equal(PlayPref.GameStatus.PLAYING, PlayPref.gameState);
		Assert.Equal(0, UserPrefs.currentMenu);
		Assert.False(UserPrefs.isCoinsNeedsToUpdate || UserPrefs.isLevelCompleteOrFailSoundPlay);
		Assert.Equal(new Vector3(0f, -700f, 0f), menu.transform.localPosition);
		Assert.Equal(new[] { "init", "app open", "game_launch" }, Upsight.requests);
		Assert.Equal("brilaro", Tapstream.account);
		Engine.Run(2.1f);
		Assert.Equal(new Vector3(0f, 0f, 0f), menu.transform.localPosition);
		Assert.Equal(0, MoPubAndroid.shown);

		Application.LoadLevel("MainMenuScene");
		Engine.Frame();
		MainMenuScene();
		Engine.Run(1f);
		// Still three requests, so the SDK setup happens only on the first visit. The second visit
		// requests one interstitial and shows it within 1 s.
		Assert.Equal(3, Upsight.requests.Count);
		Assert.Equal(1, MoPubAndroid.requests);
		Assert.Equal(1, MoPubAndroid.shown);

		// An ad that loaded after the last visit ended is shown on the next one.
		Application.LoadLevel("MainMenuScene");
		Engine.Frame();
		MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.MOPUB_AD_LOADED;
		MainMenuScene();
		Engine.Frame();
		// No new request: an ad already marked loaded is shown on the first frame.
		Assert.Equal(1, MoPubAndroid.requests);
		Assert.Equal(2, MoPubAndroid.shown);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void NoAdsWhenAdFreeOrOnAmazon(bool adFree, bool amazon) {
		// Across two visits, either flag alone blocks every SDK call, every ad request and every
		// show.
		UserPrefs.isIgnoreAds = adFree;
		UserPrefs.isAmazonBuild = amazon;
		MainMenuScene();
		Engine.Frame();
		Application.LoadLevel("MainMenuScene");
		Engine.Frame();
		MainMenuScene();
		Engine.Run(1f);
		Assert.Empty(Upsight.requests);
		Assert.Null(Tapstream.account);
		Assert.Equal(0, MoPubAndroid.requests + MoPubAndroid.shown);
	}

	[Fact]
	public void PlaySlidesTheMenuOutAndLoadsSelectionSceneAfterPointEightSeconds() {
		GameObject menu = MainMenuScene();
		Engine.Run(2.1f);
		Click("PlayBTN");
		Engine.Run(0.7f);
		Assert.True(menu.transform.localPosition.y < -100f);
		Assert.Equal("", Application.loadedLevelName);
		Engine.Run(0.1f);
		Assert.Equal("SelectionScene", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsOpensAndEscapeClosesItThenQuits() {
		MainMenuScene();
		Engine.Frame();
		Click("SettingsBTN");
		Assert.Contains("Buttons:Settings:MainMenu", GA.API.Design.events);
		Assert.True(PlayPref.isMenu);
		// The clone is tagged by hand with the tag under which the first Escape finds and closes
		// it. With no menu left open, the second Escape requests quit.
		GameObject.Find("SettingsMenu(Clone)").tag = "SettingMenu";
		Press(KeyCode.Escape);
		Assert.False(Live("SettingsMenu(Clone)"));
		Assert.False(PlayPref.isMenu);
		Assert.False(Application.quitRequested);
		Press(KeyCode.Escape);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LinkAndGameServiceButtons() {
		MainMenuScene();
		Engine.Frame();
		// The two social buttons open URLs and More Games calls Upsight. The three Google buttons
		// only log analytics events, in click order. On an Amazon build, More Games opens a store
		// URL instead.
		foreach (string button in new[] { "FacebookBTN", "TwitterBTN", "MoreGamesBTN", "GoogleBTN", "AchivementsBTN", "LeaderboardBTN" }) Click(button);
		Assert.Equal(new[] { "http://www.facebook.com/000000000000000", "http://www.twitter.com/Brilaro" }, Application.openedURLs);
		Assert.Equal("more_games", Upsight.requests[Upsight.requests.Count - 1]);
		Assert.Equal(new[] { "Buttons:GooglePlay:MainMenu", "Buttons:Achievment:MainMenu", "Buttons:LeaderBoard:MainMenu" }, GA.API.Design.events);

		UserPrefs.isAmazonBuild = true;
		Click("MoreGamesBTN");
		Assert.Equal("amzn://apps/android?s=com.brilaro", Application.openedURLs[2]);
	}

	[Fact]
	public void GoogleSignInShowsTheGameCircleButtonsOnce() {
		// Once sign-in completes, the next frame removes GoogleBTN, shows the panel and swaps the
		// two flags. A further frame leaves the reset alpha at 0, so this runs once. Relaunch
		// shows the flags were saved.
		UIPanel panel = Make<UIPanel>("GameCircle", "GameCircleBTNPanel");
		panel.alpha = 0f;
		MainMenuScene();
		Engine.Frame();
		UserPrefs.isGoogleSignInCompleted = true;
		Engine.Frame();
		Assert.False(Live("GoogleBTN"));
		Assert.Equal(1f, panel.alpha);
		Assert.True(UserPrefs.isGooglePlayCenterLogin && !UserPrefs.isGoogleSignInCompleted);
		panel.alpha = 0f;
		Engine.Frame();
		Assert.Equal(0f, panel.alpha);
		Relaunch();
		Assert.True(UserPrefs.isGooglePlayCenterLogin && UserPrefs.isGoogleFirstTimeSignIn);
	}

	[Fact]
	public void UpsightOfferGoesToBillingAndRewardIsSaved() {
		MainMenuScene();
		Engine.Frame();
		// The purchase is forwarded to billing by product id, and the 40-coin reward is credited
		// and saved.
		UpsightManager.makePurchase(new UpsightPurchase { productIdentifier = "offer_pack" });
		UpsightManager.unlockedReward(new UpsightReward { quantity = 40 });
		Assert.Equal(new[] { "offer_pack" }, GoogleIAB.asked);
		Relaunch();
		Assert.Equal(40, UserPrefs.totalCoins);
	}
}
