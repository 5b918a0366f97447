/*
 * Deactivates the object it is attached to when removeLockOverlay runs.
 */
using UnityEngine;

public class EpisodeLockScript : MonoBehaviour
{
    public void removeLockOverlay()
    {
        gameObject.SetActive(false);
    }
}
