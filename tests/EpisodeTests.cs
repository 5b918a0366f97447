/*
 * Tests the episode selection screen. Each test builds the SelectionScene objects that the
 * screen's scripts look up, then drives frames, clicks, drags and key presses. It then checks
 * positions, panel depths, UserPrefs values and analytics events. SelectionScene must run before
 * the first frame, and tests that need the opening slide finished run the engine past it first.
 */
using UnityEngine;
using Xunit;

public class EpisodeTests : Launch {

	Carousel carousel;

	// SelectionScene: the episode carousel of eight panels 100 apart, each with its lock overlay.
	void SelectionScene() {
		GameObject menu = Make("EpisodeMenu", "EpisodeMenu");
		carousel = Make<Carousel>("Carousel", "Untagged", menu);
		for (int n = 1; n <= 8; n++) {
			// Panel n sits at x = 100n, so Slot(k) below, at 100(k + 1), is where episode k+1
			// starts; Slot(0) is x 100.
			GameObject panel = Make<EpisodeScript>("episode0" + n, "Untagged", carousel.gameObject).gameObject;
			panel.transform.localPosition = new Vector3(100f * n, 0f, 0f);
			panel.AddComponent<UISprite>();
			Make<EpisodeLockScript>("lock", "Untagged", panel);
			typeof(Carousel).GetField("episode0" + n).SetValue(carousel, panel);
		}
		Make<EpisodeScript>("BackBTN");
		Make<EpisodeScript>("CoinsBTN");
		Make<UILabel>("totalCoins", "Untagged", Make<EpisodeScript>("CoinsPanel").gameObject).gameObject.AddComponent<EpisodeScript>();
		Make("MiddleAnchor", "MiddleAnchor");
	}

	/// <summary>
	/// True while an active panel still has an EpisodeLockScript below it. A destroyed lock or an
	/// inactive panel reads as unlocked.
	/// </summary>
	static bool Locked(int episode) { return GameObject.Find("episode0" + episode).GetComponentInChildren<EpisodeLockScript>() != null; }

	static int Depth(int episode) { return GameObject.Find("episode0" + episode).GetComponent<UISprite>().depth; }

	static Vector3 Slot(int slot) { return new Vector3(100f * (slot + 1), 0f, 0f); }

	/// <summary>
	/// A drag takes two frames: the press at x 500, then the release at 500 plus the distance. The
	/// engine clears the buttons after each frame, so each one is seen once.
	/// </summary>
	void Drag(float distance) {
		Input.mousePosition = new Vector3(500f, 0f, 0f);
		Input.mouseButtonDown = 0;
		Engine.Frame();
		Input.mousePosition = new Vector3(500f + distance, 0f, 0f);
		Input.mouseButtonUp = 0;
		Engine.Frame();
	}

	[Fact]
	public void ScreenOpensWithCoinsAndLocks() {
		UserPrefs.totalCoins = 120;
		UserPrefs.episodeUnlockArray[2] = true;
		SelectionScene();
		Engine.Frame();
		Assert.Equal(new Vector3(-150f, 0f, 0f), GameObject.Find("BackBTN").transform.localPosition);
		Assert.Equal(new Vector3(250f, 0f, 0f), GameObject.Find("CoinsPanel").transform.localPosition);
		Assert.Equal("120", GameObject.Find("totalCoins").GetComponent<UILabel>().text);
		// Episode 1 is open by default and index 2 opens episode 3, so only episodes 2 and 4 carry
		// locks.
		Assert.Equal(new[] { false, true, false, true }, new[] { Locked(1), Locked(2), Locked(3), Locked(4) });
		Engine.Run(2.1f);
		Assert.Equal(new Vector3(0f, 0f, 0f), GameObject.Find("BackBTN").transform.localPosition);
	}

	[Fact]
	public void SwipeRotatesThePanelsAndTheirDepths() {
		SelectionScene();
		Engine.Run(0.4f);
		Assert.Equal(0, Depth(1));
		Engine.Run(0.2f);
		// Episode 5 is in front at depth 0, and depth rises by one for each panel away from it.
		Assert.Equal(new[] { 4, 3, 2, 1, 0, 1, 2, 3 }, new[] { Depth(1), Depth(2), Depth(3), Depth(4), Depth(5), Depth(6), Depth(7), Depth(8) });
		Drag(150f);
		// A drag of 150 to the right moves every panel one slot right and brings episode 4 to the
		// front. Episode 8 wraps round to the first slot.
		Assert.Equal(new[] { 3, 2, 1, 0, 1, 2, 3, 4 }, new[] { Depth(1), Depth(2), Depth(3), Depth(4), Depth(5), Depth(6), Depth(7), Depth(8) });
		Engine.Run(1.6f);
		Assert.Equal(Slot(1), carousel.episode01.transform.localPosition);
		Assert.Equal(Slot(0), carousel.episode08.transform.localPosition);
	}

	[Fact]
	public void DragOfOneHundredDoesNothingAndLeftDragWrapsToTheLastSlot() {
		SelectionScene();
		Engine.Run(0.6f);
		// Drags of exactly 100 either way leave the depths unchanged. A drag of 101 to the left
		// moves every panel one slot left, with episode 1 wrapping to the last slot.
		Drag(100f);
		Drag(-100f);
		Assert.Equal(4, Depth(1));
		Drag(-101f);
		Assert.Equal(new[] { 3, 4 }, new[] { Depth(1), Depth(2) });
		Engine.Run(1.6f);
		Assert.Equal(Slot(7), carousel.episode01.transform.localPosition);
		Assert.Equal(Slot(0), carousel.episode02.transform.localPosition);
	}

	[Fact]
	public void OpeningAnUnlockedEpisodeShowsItsLevels() {
		UserPrefs.episodeUnlockArray[2] = true;
		SelectionScene();
		Engine.Frame();
		Click("episode03");
		Assert.Equal(3, UserPrefs.currentEpisode);
		Assert.Contains("Episode:Career:EP3", GA.API.Design.events);
		Engine.Run(0.7f);
		// The carousel slides down first; the level panel appears and the episode menu goes only
		// after 0.8 s.
		Assert.True(carousel.transform.localPosition.y < -100f);
		Assert.False(Live("LevelPanel(Clone)"));
		Engine.Run(0.1f);
		Assert.False(Live("EpisodeMenu"));
		Assert.Equal("MiddleAnchor", GameObject.Find("LevelPanel(Clone)").transform.parent.name);
		Assert.Equal(2, UserPrefs.currentMenu);
	}

	[Fact]
	public void BuyingALockedEpisodeTakesItsPriceOrOpensOutOfCoins() {
		UserPrefs.totalCoins = 499;
		SelectionScene();
		Engine.Frame();
		Click("episode02");
		// 499 coins is one short of the 500 that episode 2 costs.
		Assert.True(Live("OutOfCoinsMenu(Clone)"));
		Assert.True(Locked(2) && UserPrefs.totalCoins == 499);
		UserPrefs.totalCoins = 600;
		Click("episode02");
		Assert.True(UserPrefs.episodeUnlockArray[1]);
		Assert.False(Locked(2));
		Assert.Equal("100", GameObject.Find("totalCoins").GetComponent<UILabel>().text);
		Relaunch();
		Assert.Equal(100, UserPrefs.totalCoins);
		Assert.True(UserPrefs.episodeUnlockArray[1]);
	}

	[Fact]
	public void PriceEqualToTheCoinsBuysTheEpisode() {
		// Episode 5's price is at index 4, which is 2000 coins. Having exactly the price is
		// enough, and it leaves 0.
		UserPrefs.totalCoins = UserPrefs.episodePrices[4];
		SelectionScene();
		Engine.Frame();
		Click("episode05");
		Assert.True(UserPrefs.episodeUnlockArray[4]);
		Assert.Equal(0, UserPrefs.totalCoins);
	}

	[Fact]
	public void BackFromTheLevelPanelReturnsToTheEpisodes() {
		UserPrefs.currentMenu = 2;
		SelectionScene();
		GameObject levels = Make<EpisodeScript>("LevelPanel(Clone)", "LevelPanel").gameObject;
		Engine.Run(2.1f);
		Click("BackBTN");
		Assert.True(Live("EpisodeMenu(Clone)"));
		Engine.Run(0.4f);
		Assert.True(levels.transform.localPosition.x > 100f);
		Assert.Equal(2, UserPrefs.currentMenu);
		Engine.Run(0.1f);
		Assert.False(Live("LevelPanel(Clone)"));
		Assert.Equal(1, UserPrefs.currentMenu);
	}

	[Fact]
	public void EscapeClosesASubMenuFirstThenLeavesForTheMainMenu() {
		UserPrefs.currentMenu = 1;
		PlayPref.isMenu = true;
		SelectionScene();
		Make("StoreMenu", "SubMenu");
		Engine.Frame();
		// The first Escape closes only the sub-menu and clears isMenu. The second leaves the
		// screen, and MainMenuScene loads only once the carousel has slid out, between 0.6 and 0.7
		// s.
		Press(KeyCode.Escape);
		Assert.False(Live("StoreMenu") || PlayPref.isMenu);
		Assert.True(Live("EpisodeMenu"));
		Press(KeyCode.Escape);
		Engine.Run(0.6f);
		Assert.True(carousel.transform.localPosition.y < -100f);
		Assert.Equal("", Application.loadedLevelName);
		Engine.Run(0.1f);
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void CoinsButtonNamesTheScreenAndOpensTheStore() {
		SelectionScene();
		Engine.Frame();
		UserPrefs.currentMenu = 1;
		Click("CoinsBTN");
		UserPrefs.currentMenu = 2;
		Click("CoinsBTN");
		// In the store event, currentMenu 1 names the episode screen and 2 the level screen.
		Assert.Equal(new[] { "Buttons:Store:EpisodeSelection", "Buttons:Store:LevelSelection" }, GA.API.Design.events);
		Assert.True(Live("StoreMenu(Clone)"));
	}
}
