using UnityEngine;
using System;


/// <summary>
/// Holds the UI pieces of one challenge row and forwards the outro animation's completion to
/// onOutroCompleted, if set.
/// </summary>
public class ChallengeItem : GPBehavior {
	public UILabel label;
	public UISprite icon;
	public GameObject check;
	public UILabel coins;
	public UILabel swapText;
	public Action onOutroCompleted;


	public ChallengeItem() {}

	// Called by Challenge Outro Animation
	void OnOutroCompleted() {
		if (onOutroCompleted != null) {
			onOutroCompleted();
		}
	}
}
