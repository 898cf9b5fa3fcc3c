/*
 * Pools basketball GameObjects in a static stack and runs each ball's life from launch to miss.
 * Allocate pops a pooled object or instantiates the prefab, resets its transform and physics, and
 * calls Initialize to apply a Spec. Initialize sets mass, texture and any attached effects object,
 * then starts the BallExpiry timer, whose expiry shrinks the ball and calls Deallocate. Deallocate
 * counts a still-unresolved ball as missed, destroys its effects object and pushes it back.
 * ConsiderMissed applies powerdown effects and sets the state to Missed, so later calls do
 * nothing. liveBallCount is allocations minus deallocations.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ball : GPBehavior
{
	// Used for analytics.
	public static int liveBallCount = 0;

	/** ENUMS
     *
     */ 

   	public enum States
	{
		InPlay,
		Missed,
		HitBackboardRim,
		HitBasket,
		HitAlly,
		HitOpponent,
		HitBackground1,
		HitBackground2,
		HitCheerleaders,
		HitMascot,
    }

   	public struct  Effect
   	{
   		public enum Type
   		{
   			AssistPointBonus,
   			MakePointBonus,
   			AssistTimeBonus,
   			MakeTimeBonus,
   			SpinToken,
   			FireRateMod,
   			Fireball,
   			Iceball,
   			PutBack,
   			FreeThrow,
   			AllStar,
   			MoveToKey,
   			Mass,
   			TimeLoss,
   			ZoneDefense,
   			Foul,
   			BallHog,
   			MissKeepAlive,
   		}

   		public Type type;
   		/// <summary>
   		/// Effect-specific values: Mass reads param[0] as the mass, TimeLoss as seconds removed,
   		/// ZoneDefense as the wanted opponent count, Foul as the value passed to DisableAllies,
   		/// BallHog as balls to hide; null when the item data gave none.
   		/// </summary>
   		public float[] param;

   		public Effect(Type type, float[] param = null)
   		{
   			this.type = type;
   			this.param = param;
   		}
   	}

	public class Spec
	{
		public string icon;
		public Texture texture;
		public GameObject visualEffectsPrefab;
		public Item item;
		public Color glowColor;
		public List<Effect> effects = new List<Effect>();
	}

	/** STATIC
	 *
	 */


	private static Stack<GameObject> pool = new Stack<GameObject>();

	public static Ball Allocate(Vector3 location, Spec spec)
	{
		GameObject gameObject = null;

		if (pool.Count > 0)
		{
			gameObject = pool.Pop();
		}
		else
		{
			gameObject = Instantiate(ShootingGame.Instance.ballPrefab) as GameObject;
		}

		// Deallocate deactivated pooled objects, so they are reactivated before their transform,
		// rigidbody and components are reset.
		gameObject.SetActiveRecursively(true);

		gameObject.transform.position = location;
		// Expiry tweens the scale to zero before deallocation, so a reused ball must get its full
		// size back.
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.rotation = Random.rotation;

		// Clears motion carried over from the ball's previous use.
		gameObject.rigidbody.velocity = Vector3.zero;
		gameObject.rigidbody.angularVelocity = Vector3.zero;

		TweenScale tween = gameObject.GetComponent<TweenScale>();
		if (tween != null)
		{
			tween.enabled = false;
		}

		Ball ball = gameObject.GetComponent<Ball>();
		ball.Initialize(spec);

		++liveBallCount;

		return ball;
	}

	public static void Deallocate(GameObject ball)
	{
		--liveBallCount;

		Ball scriptBall = ball.GetComponent<Ball>();
		// A ball still in play or only touching backboard or rim is reported as a miss here,
		// firing its powerdowns.
		scriptBall.ConsiderMissed();

		if (scriptBall.visualEffects != null)
		{
			Destroy(scriptBall.visualEffects);
		}

		ball.SetActiveRecursively(false);

		pool.Push(ball);
	}

	/** MEMBER
	 *
	 */

	public Spec spec;
	public MeshRenderer model;
	public bool threePoints;

	private States state;
	public States State
	{
		get { return state; }
		set { state = value; }
	}
	
	public bool IsLive
	{
		get { return state == States.InPlay; }
	}

	private GameObject visualEffects;
	private Texture modelTexture;

	void Awake()
	{
		// The model's own texture, shown again when a pooled ball is reused for a spec without one.
		this.modelTexture = this.model.material.mainTexture;
	}

	public void Initialize(Spec spec)
	{
		this.spec = spec;

		// Cancels only Invokes pending on this Ball component; BallExpiry cancels its own timer
		// when disabled.
		this.CancelInvoke();

		this.state = States.InPlay;
		// Normal mass is set first so a Mass effect from the previous spec doesn't carry over; a
		// Mass effect below then overrides it.
		this.rigidbody.mass = ShootingGame.Instance.ballMassNormal;

		this.model.material.mainTexture = this.spec.texture != null ? this.spec.texture : this.modelTexture;

		if( this.spec.visualEffectsPrefab != null )
		{
			this.visualEffects = Instantiate( this.spec.visualEffectsPrefab ) as GameObject;
			Transform t = this.visualEffects.transform;
			t.parent = this.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}

		// Only Mass acts at launch; the powerdown types act on a miss through ApplyPowerdowns.
		foreach (Effect effect in this.spec.effects)
		{
			switch(effect.type)
			{
				case Effect.Type.Mass: this.rigidbody.mass = effect.param[0]; break;
			}
		}

		//Due to "per shot" analytics, a certain percentage of players who reached ball 2 and 3, were
		//purchasing coins. This is soo we can measure a release of a version w/o faulty analytics.
		float expireTime = 3f;
		if (ShootingGame.Instance.IsShotRefactoryPeriodOverriden())
		{
			expireTime = 1.8f;
		}
		
		// After expireTime seconds BallExpiry shrinks the ball over 0.25 seconds and then
		// deallocates it.
		BallExpiry expiry = GetComponent<BallExpiry>();
		expiry.StartTimer(expireTime);
	}
	
	public void ConsiderMissed()
	{
		// HitBackboardRim still counts as a miss; any other resolved state skips this, so
		// powerdowns and OnMissed fire at most once per launch.
		if (this.IsLive || this.state == States.HitBackboardRim)
		{
			// Runs before the state changes to Missed, while the spec's effects still belong to
			// this shot.
			this.ApplyPowerdowns();

			this.State = States.Missed;
			Messenger.OnMissed(this, TargetTag.Missed);
		}
	}

	public void ApplyPowerdowns()
	{
		foreach ( Effect effect in this.spec.effects )
		{
			switch ( effect.type )
			{
				case Effect.Type.TimeLoss: 
				{
					ShotClock.AddRawTime(-effect.param[0]);
					EffectsConduit.TriggerEvent(this.gameObject, EffectEvent.Type.Failed, "Charge");
					break;
				}
                case Effect.Type.ZoneDefense:
                {
                    // Calls the zone defense play enough times to bring OpponentTarget children up
                    // to param[0]; e.g. param 4 with 1 present calls it 3 times, and none when
                    // already at or above.
                    int count = (int)effect.param[0] - (Coach.Instance.GetComponentsInChildren<OpponentTarget>()).Length;
                    for(int i=0; i<count; ++i)
					{
                        Coach.Instance.CallPlay(Coach.zoneDefensePlay);
					}
					EffectsConduit.TriggerEvent(this.gameObject, EffectEvent.Type.Failed, "ZoneDefense");

                    break;
                }
                case Effect.Type.Foul:
                {
                    // Disables allies, then destroys every AllyTarget currently under the coach.
                    Coach.Instance.DisableAllies(effect.param[0]);

                    AllyTarget[] allyTargets = Coach.Instance.GetComponentsInChildren<AllyTarget>();
                    foreach(AllyTarget target in allyTargets)
                    {
                        Destroy(target.gameObject);
                    }

					EffectsConduit.TriggerEvent(this.gameObject, EffectEvent.Type.Failed, "Foul");

                    break;
                }
                case Effect.Type.BallHog:
                {
                    // The float parameter is truncated to a whole number of balls.
                    BallRack.Instance.ApplyBallHog((int)effect.param[0]);
					EffectsConduit.TriggerEvent(this.gameObject, EffectEvent.Type.Failed, "BallHog");
                    break;
                }
				case Effect.Type.MissKeepAlive: 
				{
					// Puts this same spec back into the rack as a powerdown, so it returns after
					// the miss.
					BallRack.Instance.AwardPowerdown(this.spec);
					EffectsConduit.TriggerEvent(this.gameObject, EffectEvent.Type.Failed, "AirBall");
					break;
				}
			}
		}
	}
}
