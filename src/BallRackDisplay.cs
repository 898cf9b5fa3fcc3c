/*
 * Animates the rack of queued ball sprites during the shooting game so that it mirrors the queue
 * held by BallRack.Instance. Awake stores each sprite's resting local position and works out, from
 * the anchor transforms, the off-rack points that balls slide in from. Start fills the rack,
 * passes the ball-0 offsets to ShootHandsDisplay and sets the power-up ball's alpha. The public
 * methods are called after BallRack has changed its queue. Each one snaps sprites to a begin
 * position, tweens them with AnimateTo, and after the same duration uses Invoke to call
 * SetPowerUpGlow. BallRack.Instance must exist before this Awake runs.
 */
using UnityEngine;

class BallRackDisplay : GPBehavior
{
	public ShootHandsDisplay shootHandsDisplay;

	public GameObject powerUpDisplay;

	public UISprite[] ballPositions;
	public UISprite ballExtra;
	public UISprite ball0Extra;
	public UISprite powerUpBall;
	public UISprite powerUpBallExtra;
	public UISprite powerUpBallGlow;

	public Transform centorAnchor;
	public Transform bottomLeftAnchor;
	public Transform bottomRightAnchor;

	public UILabel powerUpBallCount;

	/// <summary>
	/// Resting local positions, one per ballPositions entry and in the same order.
	/// </summary>
	Vector3[] endPositions;

	Vector3 ball0Begin;
	Vector3 ball1Begin;

	Vector3 ball0End;
	Vector3 ball0ExtraEnd;
	Vector3 ballExtraEnd;
	Vector3 powerUpBallEnd;
	Vector3 powerUpBallExtraEnd;

	Vector3 ball0OffScreenBegin;
	Vector3 ball0PowerUpBallBegin;
	Vector3 ballOffScreenEnd;

	/// <summary>
	/// Taken from BallRack.Instance in Awake and used by every animation for the queue contents and
	/// length.
	/// </summary>
	BallRack ballRackInstance;

	// Accessors

	public static BallRackDisplay	Instance			{ get; private set; }

	void Awake()
	{
		Instance = this;

		ballRackInstance = BallRack.Instance;

		// Cache the end positions

		this.endPositions = new Vector3[ballPositions.Length];
		for (int i = 0; i < ballPositions.Length; i++)
		{
			this.endPositions[i] = this.ballPositions[i].transform.localPosition;
		}

		this.powerUpBallEnd		= powerUpBall.transform.localPosition;
		this.powerUpBallExtraEnd = powerUpBallExtra.transform.localPosition;
		this.ball0ExtraEnd		= ball0Extra.transform.localPosition;
		this.ballExtraEnd		= ballExtra.transform.localPosition;

		// Cache the initial animation positions

		this.ball0End				= endPositions[0];
		// This reduces to endPositions[1] minus centorAnchor.localPosition: slot 1's spot
		// corrected by the centre anchor offset, which is where ball 0 slides in from when the
		// rack advances.
		this.ball0Begin				= ball0End - (centorAnchor.localPosition + ball0End - this.endPositions[1]);
		this.ballOffScreenEnd		= endPositions[ballPositions.Length-1];
		// Pushes the last slot 100 units further along x so that a ball entering there starts
		// beyond the visible rack.
		this.ballOffScreenEnd.x		+= 100.0f; // offsreen extra
		// This reduces to ballOffScreenEnd minus centorAnchor.localPosition, and is used for ball
		// 0 when the queue holds a single ball.
		this.ball0OffScreenBegin	= ball0End - (centorAnchor.localPosition + ball0End - ballOffScreenEnd);
		// This reduces to bottomLeft + powerUpBallEnd - bottomRight - centor, the power-up ball's
		// slot seen from ball 0's spot. A pushed power-up appears to travel from its slot into
		// ball 0.
		this.ball0PowerUpBallBegin	= ball0End - (bottomRightAnchor.localPosition
										+ centorAnchor.localPosition + ball0End - (bottomLeftAnchor.localPosition + powerUpBallEnd)
										);

		// The extra sprites only appear during swap and push animations, and OnAnimateBallFinished
		// hides them again.
		this.ball0Extra.enabled = false;
		this.ballExtra.enabled = false;
	}

	// Unity lifecycle messages

	void Start ()
	{
		if (this.ballRackInstance.powerUpBall != null)
		{
			powerUpBall.spriteName = this.ballRackInstance.powerUpBall.icon;
		}
		else
		{
			// With no power-up ball, the whole power-up display is deactivated instead of showing
			// an empty icon.
			NGUITools.SetActive(this.powerUpDisplay, false);
		}

		AnimateRackFill();

		// These are the offsets from ball 0's resting spot to its three start points, multiplied
		// by this object's x scale. ShootHandsDisplay adds them to the hands' resting spots so the
		// hands start from the matching offset.
		Vector3 ball0Move = (ball0Begin - ball0End) * gameObject.transform.localScale.x;
		Vector3 ball0SwapMove = (ball0ExtraEnd - ball0End) * gameObject.transform.localScale.x;
		Vector3 ball0PowerUpMove = (ball0PowerUpBallBegin - ball0End) * gameObject.transform.localScale.x;

		this.shootHandsDisplay.Ball0Move(ball0Move, ball0SwapMove, ball0PowerUpMove);

		SetPowerUpAlpha();
	}

	// Unity message handlers

	void OnDestroy()
	{
		Instance = null;
	}

	// Methods

	private void AnimateRack()
	{
		float duration = 0.2f;

		// The glow stays off while balls move, and SetPowerUpGlow turns it back on once the tweens
		// end.
		this.powerUpBallGlow.alpha = 0.0f;

		Vector3 beginPosition, endPosition;
		// Every ball shifts one slot toward the front: slot i starts at slot i+1 and the last slot
		// starts offscreen. For a queue of 3, slot 0 comes from ball0Begin, slot 1 from
		// endPositions[2] and slot 2 from ballOffScreenEnd. ballQueueLength must not exceed
		// ballPositions.Length.
		for (int i = 0; i < ballRackInstance.ballQueueLength; i++)
		{
			this.ballPositions[i].spriteName = ballRackInstance.ballQueue[i].icon;

			if (i == 0)
			{
				beginPosition = ballRackInstance.ballQueueLength > 1 ? ball0Begin : ball0OffScreenBegin;
				endPosition = ball0End;
			}
			else
			{
				beginPosition = (i < ballRackInstance.ballQueueLength - 1 ? endPositions[i+1] : ballOffScreenEnd);
				endPosition = endPositions[i];
			}

			ballPositions[i].transform.localPosition = beginPosition;
			AnimateTo.Target(ballPositions[i].gameObject,  endPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);
		}

		Invoke("SetPowerUpGlow", duration);
	}

	private void AnimateRackPushPowerUp(bool renew)
	{
		float duration = 0.3f;

		this.powerUpBallGlow.alpha = 0.0f;

		Vector3 beginPosition, endPosition;

		UISprite sprite;

		// ball0Extra carries the old ball 0 (BallRack.ball0) out to the extra spot while the new
		// queue head slides in from the power-up slot.
		sprite = this.ball0Extra;
		sprite.spriteName = ballRackInstance.ball0.icon;
		beginPosition = ball0End;
		endPosition = ball0ExtraEnd;
		sprite.transform.localPosition = beginPosition;
		sprite.enabled = true;
		AnimateTo.Target(sprite.gameObject,  endPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		ballPositions[0].spriteName = ballRackInstance.ballQueue[0].icon;
		beginPosition = ball0PowerUpBallBegin;
		endPosition = ball0End;
		ballPositions[0].transform.localPosition = beginPosition;
		AnimateTo.Target(ballPositions[0].gameObject,  endPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		// powerup ball replacement
		if (renew)
		{
			beginPosition	= powerUpBallExtraEnd;
			endPosition		= powerUpBallEnd;
			powerUpBall.transform.localPosition	= beginPosition;
			AnimateTo.Target(powerUpBall.gameObject,  endPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);
		}
		else
		{
			powerUpBall.enabled = false;
		}

		Invoke("SetPowerUpGlow", duration);
		Invoke("OnAnimateBallFinished", duration);
	}

	private void AnimateRackFill()
	{
		float duration = 0.5f;

		this.powerUpBallGlow.alpha = 0.0f;

		Vector3 beginPosition, endPosition;
		for (int i = 0; i < ballRackInstance.ballQueueLength; i++)
		{
			// The sprite is disabled while its icon and position are reset, and enabled again just
			// before the tween starts.
			this.ballPositions[i].enabled = false;
			this.ballPositions[i].spriteName = ballRackInstance.ballQueue[i].icon;

			if (i == 0)
			{
				// Slot 0 enters from its extra spot and every other slot enters from the shared
				// ballExtraEnd.
				beginPosition = ball0ExtraEnd;
				endPosition = ball0End;
			}
			else
			{
				beginPosition = ballExtraEnd;
				endPosition = endPositions[i];
			}

			ballPositions[i].transform.localPosition = beginPosition;
			ballPositions[i].enabled = true;
			AnimateTo.Target(ballPositions[i].gameObject,  endPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);
		}

		Invoke("SetPowerUpGlow", duration);
	}

	void OnAnimateBallFinished()
	{
		this.ball0Extra.enabled = false;
		this.ballExtra.enabled = false;
	}

	private void AnimateBallSwap(int i)
	{
		float duration = 0.3f;

		Vector3 beginPosition, endPosition;
		UISprite sprite;

		// Only a swap of slot 0 also replays the hands, using the matching 0.3 s swap path.
		if (i == 0)
		{
			sprite = this.ball0Extra;
			beginPosition = ball0ExtraEnd;
			endPosition = ball0End;

			this.shootHandsDisplay.AnimateHandsSwap();
		}
		else
		{
			sprite = this.ballExtra;
			beginPosition = ballExtraEnd;
			endPosition = endPositions[i];
		}

		// The old icon must be copied onto the extra sprite before the slot takes its new icon
		// from the queue. The two sprites then run opposite paths: the slot goes from extra to
		// rest, and the extra goes from rest to extra.
		sprite.spriteName = ballPositions[i].spriteName;
		sprite.enabled = true;
		this.ballPositions[i].spriteName = ballRackInstance.ballQueue[i].icon;

		this.ballPositions[i].transform.localPosition = beginPosition;
		AnimateTo.Target(ballPositions[i].gameObject,  endPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		sprite.transform.localPosition = endPosition;
		AnimateTo.Target(sprite.gameObject,  beginPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		Invoke("SetPowerUpGlow", duration);
		Invoke("OnAnimateBallFinished", duration);
	}

	private void AnimateBallRemoval(int i)
	{
		float duration = 0.3f;

		Vector3 beginPosition, endPosition;

		// Slides slot i from its resting spot to ballExtraEnd and leaves it there, since nothing
		// here resets it.
		endPosition = ballExtraEnd;
		beginPosition = endPositions[i];

		this.ballPositions[i].transform.localPosition = beginPosition;
		AnimateTo.Target(ballPositions[i].gameObject,  endPosition, null, duration, 0.0f, "AnimateTo", null, 1.0f, false);

		Invoke("SetPowerUpGlow", duration);
	}

	// Public

	public void AwardPowerup(int i)
	{
		AnimateBallSwap(i);
		SetPowerUpAlpha();
	}

	public void AwardPowerdown(int i)
	{
		AnimateBallSwap(i);
		SetPowerUpAlpha();
	}

	public void ApplyBallHog(int ballsToHidden)
	{
		// The indices start at ballQueueLength, so the slots just past the current queue end are
		// removed. For example, a length of 3 and ballsToHidden of 2 removes slots 3 and 4, which
		// must exist in ballPositions.
		for (int i = 0; i < ballsToHidden; ++i)
		{
			AnimateBallRemoval(i + ballRackInstance.ballQueueLength);
		}
		SetPowerUpAlpha();
	}

	public void ApplyAllStarPowerUp()
	{
		AnimateRackFill();
		SetPowerUpAlpha();
	}

	public void SelectBall()
	{
		AnimateRack();
		this.shootHandsDisplay.AnimateHands();
		SetPowerUpAlpha();
	}

	public void PushPowerUpBall(bool renew)
	{
		AnimateRackPushPowerUp(renew);
		this.shootHandsDisplay.AnimateHandsPowerUp();
		SetPowerUpAlpha();
	}

	public void SetPowerUpAlpha()
	{
		// The power-up icon is fully opaque only while the queue head is a common ball, and
		// half-transparent otherwise. This reads ballQueue[0], so the queue must not be empty.
		this.powerUpBall.alpha = ballRackInstance.ballQueue[0].item.type == Item.Type.CommonBall ? 1.0f : 0.5f;
	}

	public void SetPowerUpGlow()
	{
		// The glow shows, tinted with the head's glowColor, only when the head is a power-up or
		// power-down ball.
		if (ballRackInstance.ballQueue[0].item.type == Item.Type.PowerUpBall
			|| ballRackInstance.ballQueue[0].item.type == Item.Type.PowerDownBall)
		{
			this.powerUpBallGlow.alpha = 1.0f;
			this.powerUpBallGlow.color = ballRackInstance.ballQueue[0].glowColor;
		}
		else
		{
			this.powerUpBallGlow.alpha = 0.0f;
		}
	}

	public void ShowHandsAndBall0(bool show)
	{
		this.ballPositions[0].enabled = show;
		this.shootHandsDisplay.Show(show);
	}
}
