using UnityEngine;

class UnpauseButton : GPBehavior
{
	void OnClick()
	{
		ViewManager.Pop("Jumbotron", true, OnPopped);
	}

	void OnPopped()
	{
		// Time resumes only once the pop back to the Jumbotron tag completes.
		Time.timeScale = 1.0f;
		// The shooting elements were built anew on the pop, with a camera control not yet engaged.
		ShootingGame.Instance.controls.cameraControl.Engage(true);
	}
}
