/*
 * Unlocks and launches level buttons. Each button's name holds its two-digit level number within
 * the current episode, which is compared with that episode's unlock count to hide the lock and to
 * decide whether the level may start.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour {

    void Start() {

        int levelIndex;
        // Characters 5 and 6 hold the level number, made 0-based below, so "07" gives index 6. A
        // failed parse leaves 0, which becomes -1.
        int.TryParse(this.gameObject.name.Substring(5, 2), out levelIndex);

        levelIndex--;
        if (levelIndex < UserPrefs.levelUnlockArray[UserPrefs.currentEpisode - 1]) {

            this.gameObject.GetComponentInChildren<LockScript>().removeLock();
        }

    }

    void OnClick() {

        int levelIndex;
        int.TryParse(this.gameObject.name.Substring(5, 2), out levelIndex);

        levelIndex--;

        // Only an unlocked level plays, as Start shows it: an index below the unlock count.
        if (levelIndex < UserPrefs.levelUnlockArray[UserPrefs.currentEpisode - 1]) {

            // Converts to the global level number: index 6 in episode 2 with 10 levels per episode
            // gives 7 + 10 = 17.
            UserPrefs.currentLevel = (levelIndex + 1) + ((UserPrefs.currentEpisode - 1) * UserPrefs.levelsPerEpisode);

            GA.API.Design.NewEvent("ELevels:" + UserPrefs.currentEpisode + ":" + UserPrefs.currentLevel);

            Application.LoadLevel("LoadingScene");
        }
    }
}
