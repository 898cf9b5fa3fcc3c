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
	}
}
