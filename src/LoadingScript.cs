/*
 * Starts loading the gameplay scene for the current episode in the background. Episodes 1 to 4 and
 * 5 to 8 use the same four scenes in order, and any other episode number starts no load.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {

    void Start() {

        if (UserPrefs.currentEpisode == 1 || UserPrefs.currentEpisode == 5) {

            Application.LoadLevelAsync("Day Scene NewF");

        }
        else if (UserPrefs.currentEpisode == 2 || UserPrefs.currentEpisode == 6) {

            Application.LoadLevelAsync("Night Scene NewF");

        }
        else if (UserPrefs.currentEpisode == 3 || UserPrefs.currentEpisode == 7) {

            Application.LoadLevelAsync("Winter Day");

        }
        else if (UserPrefs.currentEpisode == 4 || UserPrefs.currentEpisode == 8) {

            Application.LoadLevelAsync("Winter Night");

        }
    }
}
