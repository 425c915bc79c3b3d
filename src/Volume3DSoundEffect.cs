/*
 * Sets the attached AudioSource to the effects volume from settings when the object is enabled and
 * whenever UpdateSoundVolume is called.
 */
using UnityEngine;

public class Volume3DSoundEffect : MonoBehaviour {
    void OnEnable()
    {
        GetComponent<AudioSource>().volume = GameManagerScript.Instance.settings.EffectsVolume;
    }

    public void UpdateSoundVolume()
    {
        GetComponent<AudioSource>().volume = GameManagerScript.Instance.settings.EffectsVolume;
    }
}
