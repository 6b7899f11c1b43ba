/*
 * Keeps sound and vibration settings, saves them in PlayerPrefs and plays effect clips. Awake
 * loads the saved values and publishes the component through the static Instance. Start then
 * copies them onto toggles, which must hold at least three entries in the order FX, music,
 * vibration. The Change methods serve as toggle handlers: each stores 1 or 0, or a bool, and saves
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    public Toggle[] toggles;

    [HideInInspector]
    public float volumeMusic = 1;
    [HideInInspector]
    public float volumeFX = 1;

    AudioSource audioSource;

    public bool usingVibarte;

    public AudioClip[] audioClips;

    private void Awake()
    {
        Instance = this;

        audioSource = GetComponent<AudioSource>();

        volumeMusic = PlayerPrefs.GetFloat("volumeMusic", 1);
        volumeFX = PlayerPrefs.GetFloat("volumeFX", 1);

        // Stored as the text of a bool, matching the ToString output written by
        // ChangeVibrateSetting, so a missing key means vibration is on.
        usingVibarte = PlayerPrefs.GetString("usingVibarte", "True") == "True";
    }

    private void Start()
    {
        // Sync toggles with current settings.
        toggles[0].isOn = volumeFX == 1;
        toggles[1].isOn = volumeMusic == 1;
        toggles[2].isOn = usingVibarte;
    }

    public void ChangeMusicSetting(bool isActive)
    {
        if (isActive)
            volumeMusic = 1;
        else
            volumeMusic = 0;

        PlayerPrefs.SetFloat("volumeMusic", volumeMusic);
        PlayerPrefs.Save();

        // Only the AudioSource on this GameObject follows volumeMusic; effect clips take volumeFX
        // instead.
        audioSource.volume = volumeMusic;

        // Starts the source if it is stopped, so turning music on plays it, while turning it off
        // leaves it playing at volume 0.
        if (!audioSource.isPlaying) audioSource.Play();
    }

    public void ChangeFXSetting(bool isActive)
    {
        if (isActive)
            volumeFX = 1;
        else
            volumeFX = 0;

        PlayerPrefs.SetFloat("volumeFX", volumeFX);
        PlayerPrefs.Save();
    }

    public void ChangeVibrateSetting(bool isActive)
    {
        usingVibarte = isActive;
        PlayerPrefs.SetString("usingVibarte", usingVibarte.ToString());
        PlayerPrefs.Save();

        VibrationsManager.Instance.TriggerLightImpact();
    }

    public void PlayFX(string type = "click")
    {
        if (volumeFX <= 0) return;

        // Select AudioClip based on the provided clip type.
        int c = 0;
        // Unknown names fall back to index 0, the same as "click". Index 5 is never chosen, and
        // the last three names share index 8, so audioClips needs at least nine entries.
        switch (type)
        {
            case "click":
                c = 0;
                break;
            case "knock":
                c = 1;
                break;
            case "levelup":
                c = 2;
                break;
            case "wereaway":
                c = 3;
                break;
            case "upgrade":
                c = 4;
                break;
            case "success":
                c = 6;
                break;
            case "unlockfloor":
                c = 7;
                break;
            case "UtilitiesBills":
            case "Manager":
            case "TVAdvertisement":
                c = 8;
                break;
            default:
                break;
        }

        // Camera.main looks up the camera tagged MainCamera, so one must exist for the clip to
        // play at its position.
        AudioSource.PlayClipAtPoint(audioClips[c], Camera.main.transform.position, volumeFX);
    }
}
