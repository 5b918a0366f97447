/*
 * Runs the episode-selection screen. One component sits on several UI objects, and each object's
 * name decides which branch of Start, OnClick and Update runs. On start, the back button, coins
 * panel and level panel slide in from off-screen, and the coins label and level panel store
 * themselves in static fields. Each episode button also hides its lock when that episode is
 * unlocked. Clicking an unlocked episode plays the carousel animation and, after a delay, swaps
 * the episode menu for a level panel, while clicking a locked one tries to buy it with coins. The
 * back button or Escape undoes that swap, or returns to the main menu scene, depending on
 * UserPrefs.currentMenu (1 while episodes show, 2 while levels show).
 */
using UnityEngine;

public class EpisodeScript : MonoBehaviour {

    /// <summary>
    /// Set by the level panel's own Start so that the back button, which is a different instance,
    /// can slide it away later; it has to be static for the two objects to share it.
    /// </summary>
    private static GameObject levelMenu;
    /// <summary>
    /// Set by the totalCoins object's Start, and setCoinsLabel on any instance writes through it.
    /// The label object must therefore have started before a purchase or an Update refresh calls
    /// setCoinsLabel.
    /// </summary>
    private static GameObject coinsLabel;

	void Start () {

        if (this.name.Equals("BackBTN")) {

            // MoveFrom animates from the given local offset back to where the object was placed,
            // so the button slides in from 150 units to the left over 2 seconds.
            iTween.MoveFrom(this.gameObject, iTween.Hash("position", new Vector3(-150.0f, 0.0f, 0.0f), "islocal", true, "time", 2.0f));
        }
        else if (this.name.Equals("CoinsPanel")) {

            iTween.MoveFrom(this.gameObject, iTween.Hash("position", new Vector3(250.0f, 0.0f, 0.0f), "islocal", true, "time", 2.0f));
        }
        else if (this.name.Equals("LevelPanel(Clone)")) {

            iTween.MoveFrom(this.gameObject, iTween.Hash("position", new Vector3(1000.0f, 0.0f, 0.0f), "islocal", true, "time", 2.0f));
            levelMenu = this.gameObject;
        }
        else if (this.name.Equals("totalCoins")) {

            coinsLabel = this.gameObject;
            setCoinsLabel();
        }
        else if (this.name.Contains("episode")) {

            // Characters 7 and 8 hold the episode number, e.g. "episode03" gives "03" and index 2.
            // A shorter name throws, and a failed parse gives 0.
            int episodeIndex;
            int.TryParse(this.gameObject.name.Substring(7, 2), out episodeIndex);

            episodeIndex--;
            if (UserPrefs.episodeUnlockArray[episodeIndex]) {
                this.gameObject.GetComponentInChildren<EpisodeLockScript>().removeLockOverlay();
            }
        }
	}

    void setCoinsLabel() {

        // Shows the balance as plain digits, e.g. a total of 120 becomes "120".
        coinsLabel.GetComponent<UILabel>().text = UserPrefs.totalCoins.ToString();
    }

    /// <summary>
    /// Called through Invoke so the carousel animation has 0.7 seconds to play before the scene
    /// changes.
    /// </summary>
    void delayedMenuLoading() {

        Application.LoadLevel("MainMenuScene");
    }

    /// <summary>
    /// Runs 0.5 seconds after the episode menu is instantiated again. It marks the episode menu as
    /// current and destroys the level panel by tag, which had been sliding off during that time.
    /// </summary>
    void delayedEpisodeMenu() {

        UserPrefs.currentMenu = 1;

        Destroy(GameObject.FindGameObjectWithTag("LevelPanel"));
    }

    void OnClick() {

        if(this.name.Equals("BackBTN")) {

            Debug.Log("BackBTN");
            // currentMenu 2 means the level panel is showing, so this slides it off to the right,
            // brings the episode menu back and destroys the panel after a delay. Otherwise the
            // episode menu is showing, and the button leaves for the main menu scene.
            if (UserPrefs.currentMenu == 2) {

                iTween.MoveTo(levelMenu, iTween.Hash("position", new Vector3(1000.0f, 0.0f, 0.0f), "islocal", true, "time", 2.0f));
                
                Instantiate(Resources.Load("Menus/EpisodeMenu"));
                Invoke("delayedEpisodeMenu", 0.5f);
            }
            else {

                // Requires an object tagged EpisodeMenu with a Carousel in its children to exist.
                GameObject.FindGameObjectWithTag("EpisodeMenu").GetComponentInChildren<Carousel>().animate();
                Invoke("delayedMenuLoading", 0.7f);
            }
        }
        else if (this.name.Equals("CoinsBTN")) {

            Debug.Log("CoinsBTN");

            // The event name records which screen the store was opened from, using currentMenu as
            // set by the episode and level transitions.
            if(UserPrefs.currentMenu == 1) {

                GA.API.Design.NewEvent("Buttons:Store:EpisodeSelection");
            }
            else {

                GA.API.Design.NewEvent("Buttons:Store:LevelSelection");
            }

            Instantiate(Resources.Load("Menus/StoreMenu"));
        }
        else if (this.name.Equals("episode01")) {

            Debug.Log("episode01");
            if (UserPrefs.episodeUnlockArray[0]) {

                UserPrefs.currentEpisode = 1;

                // The event carries the 1-based number, so episode01 sends "Episode:Career:EP1".
                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(0);
            }
        }
        else if (this.name.Equals("episode02")) {

            Debug.Log("episode02");
            if (UserPrefs.episodeUnlockArray[1]) {

                UserPrefs.currentEpisode = 2;

                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(1);
            }
        }
        else if (this.name.Equals("episode03")) {

            Debug.Log("episode03");
            if (UserPrefs.episodeUnlockArray[2]) {

                UserPrefs.currentEpisode = 3;

                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(2);
            }
        }
        else if (this.name.Equals("episode04")) {

            Debug.Log("episode04");
            if (UserPrefs.episodeUnlockArray[3]) {

                UserPrefs.currentEpisode = 4;

                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(3);
            }
        }
        else if (this.name.Equals("episode05")) {

            Debug.Log("episode05");
            if (UserPrefs.episodeUnlockArray[4]) {

                UserPrefs.currentEpisode = 5;

                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(4);
            }
        }
        else if (this.name.Equals("episode06")) {

            Debug.Log("episode06");
            if (UserPrefs.episodeUnlockArray[5]) {

                UserPrefs.currentEpisode = 6;

                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(5);
            }
        }
        else if (this.name.Equals("episode07")) {

            Debug.Log("episode07");
            if (UserPrefs.episodeUnlockArray[6]) {

                UserPrefs.currentEpisode = 7;

                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(6);
            }
        }
        else if (this.name.Equals("episode08")) {

            Debug.Log("episode08");
            if (UserPrefs.episodeUnlockArray[7]) {

                UserPrefs.currentEpisode = 8;

                GA.API.Design.NewEvent("Episode:Career:EP" + UserPrefs.currentEpisode);

                displayLevelPanel();
            }
            else {

                unlockEpisode(7);
            }
        }
    }

    /// <summary>
    /// Runs 0.8 seconds after displayLevelPanel, once the carousel has had time to animate. It
    /// marks the level menu as current, destroys the episode menu and adds the level panel under
    /// the middle anchor, where the panel's own Start slides it in.
    /// </summary>
    void delayedLevelPanel() {

        UserPrefs.currentMenu = 2;
        
        Destroy(GameObject.FindGameObjectWithTag("EpisodeMenu"));
        
        GameObject middleAnchor = GameObject.FindGameObjectWithTag("MiddleAnchor");
        GameObject levelPrefab = Resources.Load("Menus/LevelPanel") as GameObject;
        
        // AddChild parents the new instance under the anchor; Start's "LevelPanel(Clone)" branch
        // expects the instance to carry that name.
        NGUITools.AddChild(middleAnchor, levelPrefab);
    }

    /// <summary>
    /// Called only for unlocked episodes. The delay lets the carousel animate before
    /// delayedLevelPanel destroys its menu.
    /// </summary>
    void displayLevelPanel() {

        GameObject.FindGameObjectWithTag("EpisodeMenu").GetComponentInChildren<Carousel>().animate();
        Invoke("delayedLevelPanel", 0.8f);
    }

    /// <summary>
    /// selectedEpisode is the 0-based index into both episodePrices and episodeUnlockArray. A price
    /// equal to the balance counts as affordable: with 200 coins and a price of 200, the balance
    /// drops to 0 and the episode unlocks. The coins are deducted, the flag set, the lock hidden
    /// and the label refreshed before UserPrefs.Save is called. If the player can't afford it, the
    /// out-of-coins submenu opens instead.
    /// </summary>
    void unlockEpisode(int selectedEpisode) {

        if (UserPrefs.episodePrices[selectedEpisode] <= UserPrefs.totalCoins) {

            UserPrefs.totalCoins -= UserPrefs.episodePrices[selectedEpisode];
            UserPrefs.episodeUnlockArray[selectedEpisode] = true;
            
            this.gameObject.GetComponentInChildren<EpisodeLockScript>().removeLockOverlay();

            setCoinsLabel();

            UserPrefs.Save();

            AchievementCompleted();
        }
        else {

            Instantiate(Resources.Load("SubMenus/OutOfCoinsMenu"));
        }
    }

    void Update() {

        // Only the back button instance polls, so Escape is not handled by every button that
        // carries this component.
        if (this.name.Equals("BackBTN")) {

            if (Input.GetKeyDown(KeyCode.Escape)) {

                Debug.Log("+++++++ BackPressed +++++++++");
                GameObject subMenuObject = GameObject.FindGameObjectWithTag("SubMenu");
                // An open submenu (tag SubMenu) takes priority. Escape closes it, clears isMenu
                // and unloads assets that are no longer referenced, without changing screens.
                if (subMenuObject != null) {

                    PlayPref.isMenu = false;
                    Destroy(subMenuObject);
                    Resources.UnloadUnusedAssets();
                }
                else if (UserPrefs.currentMenu == 2) {

                    iTween.MoveTo(levelMenu, iTween.Hash("position", new Vector3(1000.0f, 0.0f, 0.0f), "islocal", true, "time", 2.0f));
                    
                    Instantiate(Resources.Load("Menus/EpisodeMenu"));
                    Invoke("delayedEpisodeMenu", 0.5f);
                }
                else {

                    GameObject.FindGameObjectWithTag("EpisodeMenu").GetComponentInChildren<Carousel>().animate();
                    Invoke("delayedMenuLoading", 0.7f);
                }
            }

            // Refreshes the label every frame while the flag is set; nothing here clears the flag.
            if (UserPrefs.isCoinsNeedsToUpdate == true) {

                setCoinsLabel();
            }
        }
    }

    void AchievementCompleted() {

        if (!UserPrefs.isExplorer1) {

            return;
        }
    }
}
