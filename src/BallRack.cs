/*
 * Holds the queue of upcoming ball specs for a shooting game and mirrors each change to
 * BallRackDisplay. Reset fills five slots with the common spec and picks the selected power-up
 * ball if the player owns one; SelectBall hands out slot 0 and shifts the rest forward. Power-ups
 * replace common balls from the back, power-downs replace the first non-powerdown from the front,
 * and BallHog shrinks ballQueueLength so only the front slots are used. Reset relies on BallTypes
 * having been populated, which Start does.
 */
using System;
using UnityEngine;

internal class BallRack : GPBehavior
{
	public Ball.Spec[] ballQueue;
	/// <summary>
	/// Number of usable slots counted from the front; kept between 1 and ballQueue.Length.
	/// </summary>
	public int ballQueueLength;

	/// <summary>
	/// The spec that PushPowerUpBall displaced from slot 0.
	/// </summary>
	public Ball.Spec ball0;
	/// <summary>
	/// One-shot spec for the last usable slot on the next SelectBall; cleared after use.
	/// </summary>
	public Ball.Spec ball5;
	public Ball.Spec powerUpBall;

	public static BallRack Instance { get; private set; }

	private ELMERIA.Config.IntOption selectedPowerUpItemId;

	private PowerupBallSelector powerupSelector = new PowerupBallSelector();
	private PowerdownBallSelector powerdownSelector = new PowerdownBallSelector();

	private void Awake()
	{
		BallRack.Instance = this;
	}
	
	private void OnDestroy()
	{
		BallRack.Instance = null;
	}
	
	private void Start()
	{
		BallTypes.PopulateBallTypes();
		powerupSelector.Initialize();
		powerdownSelector.Initialize();
	}
	
	public void Reset()
	{
		this.ballQueue = new Ball.Spec[5];
		for (int i = 0; i < this.ballQueue.Length; ++i)
		{
			this.ballQueue[i] = BallTypes.common;
		}

		this.ballQueueLength = this.ballQueue.Length;

		selectedPowerUpItemId = ELMERIA.Config.GetInt("selectedPowerUpItemId");
		
		if (SPTutorialLogic.activeTutorial == 0)
		{
			// Only outside tutorials, and only when the player owns at least one of the selected
			// item.
			powerUpBall = PlayerItemAgent.GetPlayerItemQuantity((int)selectedPowerUpItemId) > 0 ?
				BallTypes.ballSpecs[selectedPowerUpItemId] : null;
		}
		else
		{
			powerUpBall = null;
		}
	}

	public void AwardRandomPowerup(int count)
	{
		for (int i = 0; i < count; ++i)
		{
			AwardPowerup((Ball.Spec)powerupSelector.Select(ShootingGame.Level));
		}
	}

	public void AwardRandomPowerdown()
	{
		AwardPowerdown((Ball.Spec)powerdownSelector.Select(ShootingGame.Level));
	}

	public void AwardPowerup(Ball.Spec ballSpec)
	{
		// Scans from the back so power-ups land as late as possible; with no common ball in a
		// usable slot the award is dropped.
		for (int i = this.ballQueueLength - 1; i >= 0; --i)
		{
			if (ballQueue[i].item.type == Item.Type.CommonBall)
			{
				ballQueue[i] = ballSpec;
				BallRackDisplay.Instance.AwardPowerup(i);
				break;
			}
		}
	}
	
	public void AwardPowerdown(Ball.Spec ballSpec)
	{	
		// Replaces the first usable slot that isn't a powerdown, a power-up included; does nothing
		// if all usable slots are powerdowns.
		for (int i = 0; i < this.ballQueueLength; ++i)
		{
			if (ballQueue[i].item.type != Item.Type.PowerDownBall)
			{
				ballQueue[i] = ballSpec;
				BallRackDisplay.Instance.AwardPowerdown(i);
				break;
			}
		}
	}
	
	public void ApplyBallHog(int ballsToHide)
	{
		int oldBallQueueLength = this.ballQueueLength;
		// Clamped to 1..ballQueue.Length; e.g. length 5 with 6 to hide gives 1, so the display is
		// told 4 balls went.
		this.ballQueueLength -= ballsToHide;
		if (this.ballQueueLength < 1) this.ballQueueLength = 1;
		if (this.ballQueueLength > this.ballQueue.Length) this.ballQueueLength = this.ballQueue.Length;
		int balls = oldBallQueueLength - this.ballQueueLength;			
		BallRackDisplay.Instance.ApplyBallHog(balls); 
	}
	
	public void ApplyAllStarPowerUp()
	{
		for (int i = 0; i < this.ballQueueLength; ++i)
		{
			if (ballQueue[i].item.type != Item.Type.PowerUpBall)
			{
				ballQueue[i] = (Ball.Spec)powerupSelector.Select(ShootingGame.Level);
			}
		}

		BallRackDisplay.Instance.ApplyAllStarPowerUp();
	}
	
	public Ball.Spec SelectBall()
	{
		Ball.Spec result = this.ballQueue[0];

		// Shifts usable slots forward by one and refills the last; with length 5, slot 4 gets
		// ball5 or common. Slots past the length are untouched.
		int len = this.ballQueueLength - 1;
		Array.Copy(this.ballQueue, 1, this.ballQueue, 0, len);
		this.ballQueue[len] = this.ball5 == null ? BallTypes.common : this.ball5;
		this.ball5 = null;

		BallRackDisplay.Instance.SelectBall();

		return result;
	}

	public void PushPowerUpBall()
	{
		// Only swaps a power-up ball in over a common front ball.
		if (powerUpBall == null || ballQueue[0].item.type != Item.Type.CommonBall)
		{
			return;
		}
		
		bool hasEnough;
		// Consumes one owned ball first; if none remain, nothing is swapped.
		int remaining = UpdatePowerUpBallCount(-1, out hasEnough);
		if (!hasEnough)
		{
			return;
		}

		ball0 = ballQueue[0];
		ballQueue[0] = powerUpBall;

		BallRackDisplay.Instance.PushPowerUpBall(remaining > 0);
	}
	
	public int UpdatePowerUpBallCount(int quantity, out bool hasEnough)
	{
		hasEnough = false;

		if (powerUpBall == null)
		{
			return 0;
		}

		selectedPowerUpItemId = ELMERIA.Config.GetInt("selectedPowerUpItemId");

		int powerUpBallCount = PlayerItemAgent.GetPlayerItemQuantity(selectedPowerUpItemId);
		// A change that would drop below zero removes only what is owned and reports hasEnough
		// false; e.g. owning 0 with -1 adds 0.
		if (powerUpBallCount + quantity < 0)
		{
			hasEnough = false;
			quantity = -powerUpBallCount;
		}
		else
		{
			hasEnough = true;
		}

		PlayerItem playerItem = PlayerItemAgent.AddItem(selectedPowerUpItemId, quantity);

		BallRackDisplay.Instance.powerUpBallCount.text = playerItem.quantity.ToString();

		return playerItem.quantity;
	}

	public void ShowHandsAndBall0(bool show)
	{
		BallRackDisplay.Instance.ShowHandsAndBall0(show);
	}
}
