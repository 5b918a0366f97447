/*
 * Handles the end-of-level screens with one component placed on the home, coins text, next, retry,
 * skip and refill buttons, branching on the object's name. When the result appears, the home
 * button freezes the truck and schedules an interstitial ad and the success or failure sound. The
 * coins label awards coins by level time, opens the next level and saves. Clicks then leave for
 * the selection or loading scene, skip ahead for free or through a paid submenu, or spend coins to
 * refill fuel and resume play. UserPrefs holds progress and coins, and PlayPref holds the game
 * state that these branches read and reset.
 */
using UnityEngine;

public class LevelEndScript : MonoBehaviour {

    /// <summary>
    /// Holds the sound manager object. The home button's Start sets it, and the delayed sound
    /// methods on that same instance read it.
    /// </summary>
    public static GameObject soundManagerCSScript;

    void Start() {

        if (this.name.Equals("HomeBTN")) {

            soundManagerCSScript = GameObject.FindGameObjectWithTag("SoundManager");

            // Only a crash or a win gets this treatment; other states, such as OUT_OF_FUEL, skip
            // it.
            if (PlayPref.gameState == PlayPref.GameStatus.FAILED || PlayPref.gameState == PlayPref.GameStatus.WON){

                // A kinematic rigidbody is not moved by physics, so the truck stays put while the
                // result shows; the refill buttons turn this back off to resume play.
                GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = true;

                // The ad comes after 1 second, and the sound after 0.5 seconds.
                Invoke("showMoPubAds", 1.0f);

                if (PlayPref.gameState == PlayPref.GameStatus.FAILED) {

                    GA.API.Design.NewEvent("PlayArea:LevelCrash:" + UserPrefs.currentLevel);

                    Invoke("playFailureSound", 0.5f);
                }
                else if (PlayPref.gameState == PlayPref.GameStatus.WON) {

                    GA.API.Design.NewEvent("PlayArea:LevelSuccess:" + UserPrefs.currentLevel);

                    Invoke("playSuccessSound", 0.5f);
                }
            }
        }
        if(this.name.Equals("CoinsTXT")) {
            
            // Base reward is 10 coins. A currentLevelTime of 70 or more adds 20 (total 30), and 50
            // up to 70 adds 10 (total 20), so a time of 45 earns just 10.
            int rewardCoins = 10;

            if (UserPrefs.currentLevelTime >= 70) rewardCoins += 20;
            else if(UserPrefs.currentLevelTime >= 50) rewardCoins += 10;

            this.gameObject.GetComponent<UILabel>().text = "+" + rewardCoins + " Coins";

            // The reward goes into both the spendable balance and the running collected total.
            UserPrefs.totalCoins += rewardCoins;
            UserPrefs.collectCoins += rewardCoins;

            //if current level is next level after last level, then next level should be unlocked for current episode
            if((UserPrefs.currentLevel % UserPrefs.levelsPerEpisode) >= UserPrefs.levelUnlockArray[UserPrefs.currentEpisode - 1]) {

                UserPrefs.levelUnlockArray[UserPrefs.currentEpisode - 1]++;
            }

            UserPrefs.Save();

            updateAchivements();
        }

        // Sends the time-up event each time this refill button starts.
        if(this.name.Equals("RefillBTN01")) {

            GA.API.Design.NewEvent("PlayArea:LevelTimeUp:" + UserPrefs.currentLevel);
        }
    }

    void OnClick() {

        if(this.name.Equals("HomeBTN")) {

            Debug.Log("HomeBTN:Clicked");
            
            // Resets the shared menu flag, the sound flag and the game state before leaving, so
            // selection opens on the episode menu (currentMenu 1) and the next level starts as
            // PLAYING.
            UserPrefs.currentMenu = 1;
            UserPrefs.isCoinsNeedsToUpdate = false;
            UserPrefs.isLevelCompleteOrFailSoundPlay = false;

            PlayPref.gameState = PlayPref.GameStatus.PLAYING;

            Application.LoadLevel("SelectionScene");
        }
        else if (this.name.Equals("NextBTN")) {

            Debug.Log("NextBTN:Clicked");

            UserPrefs.isLevelCompleteOrFailSoundPlay = false;

            Debug.Log("+++ UL: " + UserPrefs.currentLevel + " LPE: " + UserPrefs.levelsPerEpisode + " +++");
            
            // A level number divisible by levelsPerEpisode is the last in its episode (e.g. level
            // 20 with 10 per episode), so there is no next level and play returns to selection.
            if(UserPrefs.currentLevel % UserPrefs.levelsPerEpisode == 0) {

                //last level
                Application.LoadLevel("SelectionScene");
            }
            else {

                // Only currentLevel changes; the loading scene picks its scene from
                // currentEpisode, which stays the same.
                UserPrefs.currentLevel++;
                Application.LoadLevel("LoadingScene");
            }
        }
        else if (this.name.Equals("RetryBTN")) {

            UserPrefs.isLevelCompleteOrFailSoundPlay = false;

            Debug.Log("RetryBTN:Clicked");
            // Reloads through the loading scene with currentLevel unchanged, which restarts the
            // same level.
            Application.LoadLevel("LoadingScene");
        }
        else if (this.name.Equals("SkipBTN")) {

            Debug.Log("SkipBTN:Clicked");
            UserPrefs.isLevelCompleteOrFailSoundPlay = false;
            
            if(UserPrefs.currentLevel % UserPrefs.levelsPerEpisode == 0) {

                //last level
                Application.LoadLevel("SelectionScene");
            }
            else if(UserPrefs.currentLevel % UserPrefs.levelsPerEpisode < UserPrefs.levelUnlockArray[UserPrefs.currentEpisode - 1]) {

                //levels below the unlocked level can be skipped for free
                UserPrefs.currentLevel++;
                Application.LoadLevel("LoadingScene");
            }
            else {

                // The skip submenu is offered only with at least 50 coins; no coins are taken in
                // this method.
                if (UserPrefs.totalCoins >= 50) {

                    Instantiate(Resources.Load("SubMenus/SkipMenu"));
                }
                else {

                    Instantiate(Resources.Load("SubMenus/OutOfCoinsMenu"));
                }

                // The screen the button was clicked on is then destroyed by the tag matching the
                // current game state, and unreferenced assets are unloaded.
                if (PlayPref.gameState == PlayPref.GameStatus.OUT_OF_FUEL) {

                    Destroy(GameObject.FindGameObjectWithTag("OutOfFuelMenu"));
                    Resources.UnloadUnusedAssets();
                }
                else if (PlayPref.gameState == PlayPref.GameStatus.FAILED) {

                    Destroy(GameObject.FindGameObjectWithTag("CrashedMenu"));
                    Resources.UnloadUnusedAssets();
                }
            }
        }
        else if (this.name.Equals("RefillBTN01")) {

            Debug.Log("RefillBTN01:Clicked");
            UserPrefs.isLevelCompleteOrFailSoundPlay = false;
            
            // The three refill buttons differ only in price and refill share: 25 coins buys 0.25,
            // 50 buys 0.5 and 75 buys 0.75. On success the coins are taken and saved, and
            // isFuelRefill with fuelRefillPercent requests the refill. The state then returns to
            // PLAYING and the truck's physics resume.
            if (UserPrefs.totalCoins >= 25) {

                GA.API.Design.NewEvent("CoinCons:LevelTimeUp:Boost:" + 25 + ":" + UserPrefs.currentLevel);

                UserPrefs.totalCoins -= 25;
                UserPrefs.Save();

                PlayPref.isMenu = false;
                UserPrefs.fuelRefillPercent = 0.25f;
                UserPrefs.isFuelRefill = true;

                PlayPref.gameState = PlayPref.GameStatus.PLAYING;

                GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = false;
            }
            else {

                Instantiate(Resources.Load("SubMenus/OutOfCoinsMenu"));
            }

            // The out-of-fuel menu is destroyed whether or not the purchase worked; on failure,
            // the out-of-coins submenu has just been opened in its place.
            Destroy(GameObject.FindGameObjectWithTag("OutOfFuelMenu"));
            Resources.UnloadUnusedAssets();
        }
        else if (this.name.Equals("RefillBTN02")) {

            Debug.Log("RefillBTN02:Clicked");
            UserPrefs.isLevelCompleteOrFailSoundPlay = false;
            
            if (UserPrefs.totalCoins >= 50) {

                GA.API.Design.NewEvent("CoinCons:LevelTimeUp:Boost:" + 50 + ":" + UserPrefs.currentLevel);

                UserPrefs.totalCoins -= 50;
                UserPrefs.Save();

                PlayPref.isMenu = false;
                UserPrefs.fuelRefillPercent = 0.5f;
                UserPrefs.isFuelRefill = true;

                PlayPref.gameState = PlayPref.GameStatus.PLAYING;

                GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = false;
            }
            else {

                Instantiate(Resources.Load("SubMenus/OutOfCoinsMenu"));
            }

            Destroy(GameObject.FindGameObjectWithTag("OutOfFuelMenu"));
            Resources.UnloadUnusedAssets();
        }
        else if (this.name.Equals("RefillBTN03")) {

            Debug.Log("RefillBTN03:Clicked");
            UserPrefs.isLevelCompleteOrFailSoundPlay = false;

            if (UserPrefs.totalCoins >= 75) {

                GA.API.Design.NewEvent("CoinCons:LevelTimeUp:Boost:" + 75 + ":" + UserPrefs.currentLevel);

                UserPrefs.totalCoins -= 75;
                UserPrefs.Save();

                PlayPref.isMenu = false;
                UserPrefs.fuelRefillPercent = 0.75f;
                UserPrefs.isFuelRefill = true;

                PlayPref.gameState = PlayPref.GameStatus.PLAYING;

                GameObject.FindGameObjectWithTag("Truck").rigidbody.isKinematic = false;
            }
            else {

                Instantiate(Resources.Load("SubMenus/OutOfCoinsMenu"));
            }

            Destroy(GameObject.FindGameObjectWithTag("OutOfFuelMenu"));
            Resources.UnloadUnusedAssets();
        }
    }

    void updateAchivements() {

        if(UserPrefs.currentLevel == 3) {

            if(!UserPrefs.isTheDeliverer) {
            }
        }
        else if(UserPrefs.currentLevel == 10) {

            if(!UserPrefs.isTheDeliverer) {
            }
            if(!UserPrefs.isTheSavior) {
            }
        }
        else if(UserPrefs.currentLevel == 25) {

            if(!UserPrefs.isTheDeliverer) {
            }
            if(!UserPrefs.isTheSavior) {
            }
            if(!UserPrefs.isPrinceOfPeace) {
            }
        }
        else if(UserPrefs.currentLevel == 50) {

            if(!UserPrefs.isTheDeliverer) {
            }
            if(!UserPrefs.isTheSavior) {
            }
            if(!UserPrefs.isPrinceOfPeace) {
            }
            if(!UserPrefs.isTheGoodShepherd) {
            }
        }
    }

    /// <summary>
    /// Invoked 1 second after a level ends; nothing is shown when isIgnoreAds or isAmazonBuild is
    /// set.
    /// </summary>
    void showMoPubAds() {

        if (!UserPrefs.isIgnoreAds && !UserPrefs.isAmazonBuild) {

            showMoPubInterstitalAd();
        }
    }

    private void showMoPubInterstitalAd() {

        // Only an ad that has already loaded is shown. The shared state is then reset to DEFAULT,
        // so the same ad is not shown twice and MainMenuScript's loader will request a new one.
        if (MoPubAndroidManager.INTERSTITIAL_AD_STATE == MoPubAndroidManager.INTERSTITIAL_STATES.MOPUB_AD_LOADED) {

            MoPubAndroid.showInterstitalAd();
            MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.DEFAULT;
        }
    }

    void playFailureSound() {

        // The coroutine is started on this component, so Unity stops it if this object is
        // destroyed.
        StartCoroutine(soundManagerCSScript.GetComponent<SoundManagerCSharp>().playLevelFailedSound());
    }

    void playSuccessSound() {

        StartCoroutine(soundManagerCSScript.GetComponent<SoundManagerCSharp>().playLevelCompleteSound());
    }
}
