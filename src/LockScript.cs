/*
 * Hides a level's lock by deactivating its object, called by LevelScript for unlocked levels.
 */
using UnityEngine;

public class LockScript : MonoBehaviour {

    public void removeLock() {

        this.gameObject.SetActive(false);
    }
}
