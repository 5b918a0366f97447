using System.Collections;
using UnityEngine;

/// <summary>
/// On the SoundManager-tagged object, beside its AudioSource: the level-end sounds.
/// </summary>
public class SoundManagerCSharp : MonoBehaviour {

	public AudioClip levelCompleteSound;
	public AudioClip levelFailedSound;

	public IEnumerator playLevelCompleteSound() {
		return playOnce(levelCompleteSound);
	}

	public IEnumerator playLevelFailedSound() {
		return playOnce(levelFailedSound);
	}

	IEnumerator playOnce(AudioClip clip) {
		// isLevelCompleteOrFailSoundPlay marks the sound played for this level end; the end-screen
		// buttons clear it.
		if (UserPrefs.isSound && !UserPrefs.isLevelCompleteOrFailSoundPlay) {
			UserPrefs.isLevelCompleteOrFailSoundPlay = true;
			audio.PlayOneShot(clip);
		}
		yield break;
	}
}
