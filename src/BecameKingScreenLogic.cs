/*
 * Celebrates the local player becoming king by showing their name. On the first cycle, when a
 * previous king is known, it shows that name and hides the new one at zero scale so that a swap
 * animation can reveal it. In every other case it starts fireworks right away. When
 * OnIntroAnimationFinished runs, it either plays the swap clip, whose end leads to the fanfare, or
 * schedules the fanfare and refreshes the team background. IsValid keeps the flow waiting until a
 * king update exists.
 */
using UnityEngine;

class BecameKingScreenLogic
	: GPBehavior
{
	public UILabel
		previousKingLabel,
		kingLabel;

	public Transform kingScale;

	public GameObject fireworksPrefab, fireworksRoot;
	public Color[] fireworkColors;

	public Vector2 fireworksExtents = new Vector2(50, 35);

	bool doSwapKingAnimation;

	public static string[] screen = { "Team Background Screen", "Became King Screen" };

	void Start()
	{
		kingLabel.text = PlayerAgent.LocalPlayer.player_name;
		KingUpdate kingUpdate = KingUpdateAgent.kingUpdate;
		if (ScreenFlow.isFirstCycle && kingUpdate.previousKingName != null)
		{
			doSwapKingAnimation = true;
			previousKingLabel.text = kingUpdate.previousKingName;
			// Zero scale hides the new king's name until the swap animation grows it.
			kingScale.localScale = Vector3.zero;
		}
		else
		{
			previousKingLabel.enabled = false;
			StartFireworks();
		}
	}

	void OnIntroAnimationFinished()
	{
		if (doSwapKingAnimation)
		{
			animation.Play("swapKingName");
		}
		else
		{
			Invoke("StartFanfare", 1.5f);
			SwapTeamBackground();
		}
	}

	void SwapTeamBackground()
	{
		JumbotronTeamBackground.Refresh();
	}

	void StartFireworks()
	{
		// Starts four independent chains; each firework schedules one replacement when it
		// finishes, so about four stay active.
		Invoke("ContinueFireworks", Random.value);
		Invoke("ContinueFireworks", Random.value);
		Invoke("ContinueFireworks", Random.value);
		Invoke("ContinueFireworks", Random.value);
	}

	void ContinueFireworks()
	{
		GameObject fireworks = NGUITools.AddChild(fireworksRoot, fireworksPrefab);
		
		fireworks.GetComponent<UISprite>().color = fireworkColors[Random.Range(0, fireworkColors.Length)];
		fireworks.transform.localPosition = new Vector3(Random.Range(-fireworksExtents.x, fireworksExtents.x), Random.Range(-fireworksExtents.y, fireworksExtents.y));
		// When its animation ends, each firework is destroyed and a new one is scheduled within 0
		// to 1 seconds, so the loop runs for as long as this object exists.
		fireworks.GetComponent<UISpriteAnimation>().onFinishedPlaying = () =>
		{
			Destroy(fireworks);
			Invoke("ContinueFireworks", Random.value);
		};
	}

	void OnSwapAnimationFinished()
	{
		StartFanfare();
	}
	
	void StartFanfare()
	{
		if (ScreenFlow.isFirstCycle)
		{
			// The won effect fires only on the first cycle, so repeated cycles only replay the
			// animation.
			EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Won, "King");
		}
		animation.Play("fanfare");
	}

	public static bool IsValid(ref bool wait)
	{
		KingUpdate kingUpdate = KingUpdateAgent.kingUpdate;
		if (kingUpdate == null)
		{
			// Sets wait and a short advance time so that the flow checks again in half a second
			// while the update has not arrived.
			wait = true;
			ScreenFlow.advanceTime = 0.5f;
			return false;
		}

		// Clears any manual-advance callback, such as the one AchievementsScreenLogic sets, so
		// that it is not called on this screen.
		ScreenFlowAdvance.onManualAdvance = null;
		return kingUpdate.becameKing;
	}
}
