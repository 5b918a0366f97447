using UnityEngine;

public class LevelScript : MonoBehaviour {

    void Start() {

        // Characters 5 and 6 hold the level number within the episode, e.g. "04" gives index 3.
        string tempString = this.gameObject.name.Substring(5, 2);
        int tempInt = 1;
        int.TryParse(tempString, out tempInt);

        tempInt--;
        // levelUnlockArray holds how many levels of each episode are unlocked.
        if (tempInt < UserPrefs.levelUnlockArray[UserPrefs.currentEpisode - 1]) {

            this.gameObject.GetComponentInChildren<LockScript>().removeLock();
        }

    }

    void OnClick() {

        string tempString = this.gameObject.name.Substring(5, 2);
        int tempInt = 1;
        int.TryParse(tempString, out tempInt);

        tempInt--;

        // Only an unlocked level plays, as Start shows it: an index below the unlock count.
        if (tempInt < UserPrefs.levelUnlockArray[UserPrefs.currentEpisode - 1]) {

            // Converts to a global level number, e.g. index 2 of episode 2 with 10 levels per
            // episode gives 13.
            UserPrefs.currentLevel = (tempInt + 1) + ((UserPrefs.currentEpisode - 1) * UserPrefs.levelsPerEpisode);

            GA.API.Design.NewEvent("ELevels:" + UserPrefs.currentEpisode + ":" + UserPrefs.currentLevel);

            Application.LoadLevel("LoadingScene");
        }
    }
}
