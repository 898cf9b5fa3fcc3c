/*
 * Stops every AudioSource in the scene when its object is clicked.
 */
using UnityEngine;
using ELMERIA;

class StopSounds : GPBehavior
{
	void OnClick()
	{
		SoundEffectsSubsystem.StopAllSounds();
	}
}
