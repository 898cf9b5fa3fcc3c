/*
 * Clicking pops back to the "Jumbotron" tag; once popped, the time scale returns to 1 and the shot
 * clock's own Seconds are subtracted from it.
 */
using UnityEngine;

class EndRoundButton : GPBehavior
{
	void OnClick()
	{
		ViewManager.Pop("Jumbotron", true, OnPopped);
	}

	void OnPopped()
	{
		Time.timeScale = 1.0f;
		ShotClock.AddRawTime(-ShotClock.Seconds);
	}
}
