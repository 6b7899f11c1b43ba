using UnityEngine;

namespace MoreMountains.NiceVibrations
{
	/// <summary>
	/// Types of possible haptic feedbacks
	/// Selection
	/// Success
	/// Warning
	/// Failure
	/// LightImpact
	/// MediumImpact
	/// HeavyImpact
	/// </summary>
	public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }
}
