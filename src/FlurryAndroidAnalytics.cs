/*
 * Starts a Flurry session with the API key from the flurryAndroidAPIKey config entry, and ends the
 * session through the binding.
 */
using UnityEngine;

public class FlurryAndroidAnalytics : FlurryAnalytics
{
	public override void StartSession()
	{
		string apiKey = (string)ELMERIA.Config.GetString("flurryAndroidAPIKey");

		FlurryBinding.startSession(apiKey);
	}

	public override void EndSession()
	{
		FlurryBinding.EndSession();
	}
}
