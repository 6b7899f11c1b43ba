using MoreMountains.NiceVibrations;
using UnityEngine;

/// <summary>
/// Plays haptics only while vibration is on in the sound settings.
/// </summary>
public class VibrationsManager : MonoBehaviour
{
    public static VibrationsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void TriggerSuccess()
    {
        Trigger(HapticTypes.Success);
    }

    public void TriggerLightImpact()
    {
        Trigger(HapticTypes.LightImpact);
    }

    void Trigger(HapticTypes type)
    {
        if (SoundController.Instance.usingVibarte)
            MMVibrationManager.Haptic(type);
    }
}
