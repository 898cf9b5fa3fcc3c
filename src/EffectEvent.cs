/*
 * Declares two enums: the kinds of effect event and the tags naming what they concern. For
 * example, EffectsConduit.TriggerEvent is given Type.Unlocked together with the string
 * "Challenge".
 */
using System;

using UnityEngine;


public class EffectEvent {
	public enum Type {
		None,
		AGame,
		AlleyOoped,
		Assisted,
		Bounced,
		Ended,
		Failed,
		Hit,
		Lost,
		Made,
		Paused,
		Purchased,
		Selected,
		Shooting,
		Spun,
		Shot,
		Stolen,
		Streaked,
		Streaking,
		Tapped,
		Taunted,
		Unlocked,
		Visible,
		Won,
		Started,
	}


	/// <summary>
	/// Inserting a name in the middle shifts the integer values of every entry after it.
	/// </summary>
	public enum Tag {
		None,
		Achievement,
		Airball,
		AllStar,
		Backboard,
		BallHog,
		Button,
		City,
		Charge,
		Challenge,
		Cheerleaders,
		Defensive,
		FastBreak,
		Fireball,
		FreeThrow,
		Foul,
		GameMode,
		Iceball,
		InvalidButton,
		LeadBall,
		Main,
		Mascot,
		MedicineBall,
		MoneyBall,
		Offensive,
		PutBack,
		Rim,
		Round,
		SlamDunk,
		ZoneDefense,
		Counting, // For the Amount Awarded Screens (SPLevelCompletedView, and TearOffReceiptScreen)
	}
}
