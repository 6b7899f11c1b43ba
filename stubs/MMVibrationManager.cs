// Replacement for the vibration plug-in: there is no vibration motor here, so the haptic is printed.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("Haptic " + type);
    }
}
