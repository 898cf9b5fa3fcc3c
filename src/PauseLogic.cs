/*
 * When the pause intro finishes, this tags the view stack, turns every collider under "UI Root"
 * off and on again, and starts a ScreenFlow. The flow's sequence is the court-details screen when
 * the selected court has IsMPCourt set, and the challenges screen otherwise. An empty view is
 * pushed and tagged "JumbotronScreen" before the flow starts.
 */
using UnityEngine;
using System;

class PauseLogic : GPBehavior
{
	public ScreenFlow flow;

	Type[] mpSequence =
	{
		typeof(MPCourtDetailsScreen)
	};

	Type[] spSequence =
	{
		typeof(ChallengesScreen)
	};

	void OnIntroFinished()
	{
		ViewManager.Tag("Powerup Flow Start");
		ViewManager.Tag("Jumbotron");
	
		foreach (Collider col in GameObject.Find("UI Root").GetComponentsInChildren<Collider>())
		{
			col.enabled = false;
			col.enabled = true;
		}
		
		Court court = Broker.SelectedCourt;
		
		ScreenFlow flow = gameObject.AddComponent<ScreenFlow>();

		flow.sequence = court.IsMPCourt ? mpSequence : spSequence;

		ViewManager.Push(new string[] { }, true);
		ViewManager.Tag("JumbotronScreen");

		ScreenFlow.Start();
	}
}
