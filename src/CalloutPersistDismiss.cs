/*
 * Counts dismissals per callout id in stored config and destroys the callout on later loads once
 * it has been dismissed twice.
 */
using UnityEngine;

class CalloutPersistDismiss : GPBehavior
{
	public enum CalloutId
	{
		Default,
		SwipeForPowerup
	}

	public CalloutId id;
	public Callout callout;

	private ELMERIA.Config.IntOption dismissCount;

	private void Awake()
	{
		this.dismissCount = ELMERIA.Config.GetInt("calloutDismissed" + this.id);

		if (this.dismissCount >= 2)
		{
			Destroy(gameObject);
		}
		else
		{
			this.callout.onDismiss += this.OnDismiss;
		}
	}
	
	private void OnDismiss()
	{
		this.dismissCount.Value++;
	}
}
