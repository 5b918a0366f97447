/*
 * Runs the main menu with one component on several buttons, branching on the object's name. The
 * play button's Start resets session state, slides the menu in and begins ad setup. On the first
 * pass, that setup initialises the offer and tracking services; afterwards it polls until an
 * interstitial can be shown. Clicks open the selection scene, settings, social pages or more
 * games. Update closes settings or quits on Escape, and reacts once to a finished Google sign-in.
 * The offer service's purchase and reward events lead to an in-app purchase and a coin credit.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

    /// <summary>
    /// Per-instance flag that showMoPubInterstitalAd sets once it shows an ad.
    /// </summary>
    private bool isInterstitalAdDisplayed;
    private UIPanel gameCircleBTNPanel;

	void Start() {

		if (this.name.Equals("PlayBTN")) {

            PlayPref.gameState = PlayPref.GameStatus.PLAYING;
            // currentMenu 0 marks the main menu; the selection and end screens set 1 and 2.
            UserPrefs.currentMenu = 0;

            UserPrefs.isCoinsNeedsToUpdate = false;
            UserPrefs.isLevelCompleteOrFailSoundPlay = false;

            showAds();

            // Reset main menu position to original
            iTween.MoveFrom(GameObject.FindGameObjectWithTag("MainMenu"), iTween.Hash("position", new Vector3(0.0f, -700.0f, 0.0f), "islocal", true, "time", 2.0f));
        }

		if(this.name.Equals("GoogleBTN")) {

            Debug.Log("GoogleBTN:start");
        }
	}

    void showAds() {

        if (!UserPrefs.isAmazonBuild && !UserPrefs.isIgnoreAds) {

            // The first call with this flag clear sets it, initialises the offer service,
            // registers the purchase and reward handlers, requests launch content and creates the
            // tracker. Any later call takes the interstitial path instead.
            if (!UserPrefs.isPlayHavenAdsShowFirstTime) {

                UserPrefs.isPlayHavenAdsShowFirstTime = true;

                Upsight.init("YOUR_UPSIGHT_APP_TOKEN", "YOUR_UPSIGHT_APP_SECRET");

                Upsight.requestAppOpen();

                UpsightManager.makePurchaseEvent += myMakePurchaseMethod;
                UpsightManager.unlockedRewardEvent += myUnlockedRewardMethod;

                Upsight.sendContentRequest("game_launch", true, true);

                if (!UserPrefs.isAmazonBuild) {
                    Tapstream.Config config = new Tapstream.Config();
                    Tapstream.Create("brilaro", "YOUR_TAPSTREAM_SECRET", config);
                }
            }
            else {

                isInterstitalAdDisplayed = false;

                loadMoPubInterstitalAd();
            }

            Debug.Log("Show ads on game launch");
        }
    }

    void switchSelectionScene() {

        Application.LoadLevel("SelectionScene");
    }

	void OnClick() {

		if (this.name.Equals("PlayBTN")) {

            // Slides the menu down to the same offset Start slid it in from, then changes scene
            // after 0.8 seconds.
            iTween.MoveTo(GameObject.FindGameObjectWithTag("MainMenu"), iTween.Hash("position", new Vector3(0.0f, -700.0f, 0.0f), "islocal", true, "time", 2.0f));

            Invoke("switchSelectionScene", 0.8f);
        }
		else if(this.name.Equals("SettingsBTN")) {

            GA.API.Design.NewEvent("Buttons:Settings:MainMenu");

            // isMenu stays set while settings are open; Update clears it when Escape closes the
            // menu.
            PlayPref.isMenu = true;

            Instantiate(Resources.Load("Menus/SettingsMenu"));

            Debug.Log("SettingsBTN:Clicked");
        }
		else if(this.name.Equals("GoogleBTN")) {

            GA.API.Design.NewEvent("Buttons:GooglePlay:MainMenu");

            Debug.Log("GoogleBTN:Clicked");
        }
		else if(this.name.Equals("AchivementsBTN")) {

            GA.API.Design.NewEvent("Buttons:Achievment:MainMenu");

            Debug.Log("AchivementsBTN:Clicked");
        }
        else if (this.name.Equals("LeaderboardBTN")) {

            GA.API.Design.NewEvent("Buttons:LeaderBoard:MainMenu");
            
            Debug.Log("LeaderboardBTN:Clicked");
        }
        else if (this.name.Equals("FacebookBTN")) {

            Debug.Log("FacebookBTN");

            if(!UserPrefs.isPledgeYourAllegiance) {
                
            }

            Application.OpenURL("http://www.facebook.com/000000000000000");
        }
		else if(this.name.Equals("TwitterBTN")) {

            Debug.Log("TwitterBTN");

            if (!UserPrefs.isAnnouncer) {
            
            }
            Application.OpenURL("http://www.twitter.com/Brilaro");
        }
        else if (this.name.Equals("MoreGamesBTN")) {

            Debug.Log("MoreGamesBTN");
            if (UserPrefs.isAmazonBuild) {

                Application.OpenURL("amzn://apps/android?s=com.brilaro");
            }
            else {
                
                PlayHavenOnMoreGames();
            }
        }
	}

    public void PlayHavenOnMoreGames() {

        Upsight.sendContentRequest("more_games", true, true);
    }

	void Update() {

        // Escape first closes an open settings menu (tag SettingMenu); with none open, it quits
        // the application.
        if (Input.GetKeyDown(KeyCode.Escape)) {

            GameObject SettingsObject = GameObject.FindGameObjectWithTag("SettingMenu");
            if (SettingsObject != null) {

                PlayPref.isMenu = false;
                Destroy(SettingsObject);
                Resources.UnloadUnusedAssets();
            }
            else {

                Application.Quit();
            }
        }
        else if (UserPrefs.isGoogleSignInCompleted && !UserPrefs.isGooglePlayCenterLogin) {

            UserPrefs.isGoogleSignInCompleted = false;
            UserPrefs.isGooglePlayCenterLogin = true;

            UserPrefs.isGoogleFirstTimeSignIn = true;

            GameObject.FindGameObjectWithTag("GoogleBTN").SetActive(false);
            gameCircleBTNPanel = GameObject.FindGameObjectWithTag("GameCircleBTNPanel").GetComponent<UIPanel>();
            gameCircleBTNPanel.alpha = 1.0f;

            UserPrefs.Save();
        }
    }

    private void loadMoPubInterstitalAd() {

        // A request is sent only when no ad is loaded or loading; polling then shows a loaded ad
        // or waits for it.
        if (MoPubAndroidManager.INTERSTITIAL_AD_STATE != MoPubAndroidManager.INTERSTITIAL_STATES.MOPUB_AD_LOADED) {

            if (MoPubAndroidManager.INTERSTITIAL_AD_STATE != MoPubAndroidManager.INTERSTITIAL_STATES.MOPUB_AD_LOADING) {

                MoPubAndroid.requestInterstitalAd("YOUR_MOPUB_AD_UNIT_ID");
            }
        }

        showMoPubInterstitalAd();
    }

    /// <summary>
    /// Keeps calling itself every second through Invoke until the shared state is loaded and this
    /// instance has not yet shown an ad.
    /// </summary>
    private void showMoPubInterstitalAd() {

        if (MoPubAndroidManager.INTERSTITIAL_AD_STATE == MoPubAndroidManager.INTERSTITIAL_STATES.MOPUB_AD_LOADED && !isInterstitalAdDisplayed) {

            isInterstitalAdDisplayed = true;

            MoPubAndroid.showInterstitalAd();
            MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.DEFAULT;
        }
        else {

            Invoke("showMoPubInterstitalAd", 1f);
        }
    }

    // Handle Makepurchase event. This method will get call when user taps on an offer from the list
    void myMakePurchaseMethod(UpsightPurchase purchase) {

        if (purchase != null) {
            GoogleIAB.purchaseProduct(purchase.productIdentifier);
        }
    }

    // Handle Unlockreward event, once transaction is completed successfully and user is going to receive item
    void myUnlockedRewardMethod(UpsightReward reward) {

        // A null reward is ignored; otherwise its quantity is added to the coin balance and saved.
        if (reward != null) {
            UserPrefs.totalCoins += reward.quantity;
            UserPrefs.Save();
        }
    }
}
