/*
 * Mutes the AudioSource on this object when the SoundController's FX volume is zero or below; this
 * is checked once in Start, so later volume changes are not applied.
 */
using UnityEngine;

public class AudioMute : MonoBehaviour
{
    AudioSource audioSource;
    SoundController soundController;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        soundController = GameObject.FindObjectOfType<SoundController>();

        if (audioSource != null)
        {
            if (soundController.volumeFX <= 0)
            {
                audioSource.mute = true;
            }
            else
            {
                audioSource.mute = false;
            }
        }
    }
}
