/*
 * Maps each provider call onto a static FlurryBinding call and leaves StartSession to platform
 * subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FlurryAnalytics : Analytics.Provider
{	
	public override void SetName(string name)
	{
		FlurryBinding.setUserID(name);
	}
	public override void TriggerEvent(string name, bool timed = false)
	{
		FlurryBinding.logEvent(name, timed);
	}

	public override void TriggerEvent(string name, Dictionary<string, string> parameters, bool timed = false)
	{
		// A null dictionary falls back to the parameterless log instead of being handed to the
		// binding.
		if (parameters == null)
			TriggerEvent(name, timed);
		else
			FlurryBinding.logEventWithParameters(name, parameters, timed);
	}

	public override void UntriggerEvent(string name)
	{
		FlurryBinding.endTimedEvent(name);
	}
}
