/*
 * Runs a shooting round. Start plays the camera intro, and FinishIntro records the player's
 * starting pose, resets state and pushes the shooting view. The countdown, or skipStartCountdown,
 * leads to OnCountdownFinished, which sets the level and starts the repeating OnPlay loop and the
 * shot clock. OnFire picks force and pitch from where the hoop sits on screen, and OnFire2
 * enforces a gap between shots before launching a ball. ConsiderEndingGame ends the round once
 * time is up and no ball is live.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ELMERIA;
using static ELMERIA.Config;

public class ShootingGame : GPBehavior {
	public GameObject ballPrefab;
	public GameObject hoop;
	public GameObject floor;
	public GameObject background;
	public Transform freeThrowLocator;
	private Vector3 initialPlayerPosition;
	private Quaternion initialPlayerRotation;

	public GameObject challengeTrackers;
	public GameObject achievementTrackers;
	public HashSet<ChallengeProgressTracker> completedChallenges;
	public HashSet<AchievementProgressTracker> completedAchievements;
	public int completedCity;

	/// <summary>
	/// Set in Awake and cleared in CleanupSpace; the Level setter reads playParams through it and
	/// raises onLevelUp, so setting Level needs a live instance and an onLevelUp subscriber.
	/// </summary>
	private static ShootingGame instance = null;

	public static ShootingGame Instance { get { return instance; } }

	private static int level;
	public static int Level { 
		get { return level; }
		set {
			level = value;
			levelPlayParams = instance.playParams.Select(level);
			instance.onLevelUp(level, levelPlayParams);
		}
	}
	public delegate void OnLevelUp(int level, LevelPlayParams levelPlayParams);
	public event OnLevelUp onLevelUp;
	
	/// <summary>
	/// Filled only by the Level setter, so Level must be set before OnPlay reads it.
	/// </summary>
	private static LevelPlayParams levelPlayParams;
	public static LevelPlayParams LevelPlayParams { 
		get {
			return levelPlayParams;
		}
	}

	public ShootingControls controls;

	Coach coach;
	PlayerMotion motion;

	private float lastShotTime;

	private FloatOption shotPitchLow, shotPitchHigh;
	public FloatOption ballMassNormal;
	private FloatOption ballShootLowForce, ballShootHighForce;
	private FloatOption shotRefractoryPeriod;
	public FloatOption playerHeight;
	private IntOption ballBackSpinRate;
	private FloatOption shootVsPassBoxWidth, shootVsPassBoxHeight;
	private FloatOption shootForceDistanceDefaultFactor, shootForceCloseInAdditionalFactor;
	public FloatOption threePointParabolaP, threePointParabolaH;
	private BoolOption skipStartCountdown;
	float initialHoopMagnitude;

	PlayParams playParams = new PlayParams();

	/// <summary>
	/// The override applies while Time.time is below the until-time; negative infinity means no
	/// override, since no time is below it.
	/// </summary>
	private float shotRefractoryPeriodOverride = 0f;
	private float shotRefractoryPeriodOverrideUntil = float.NegativeInfinity;

	public bool tapToShootMode = true; // we want everyone to be in tap to shoot mode

	void Awake() {
		Configure();

		instance = this;
		coach = GetComponent<Coach>();

		Messenger.onTransitionToMapStart += OnTransitionToMapStart;
		ShootingCountdown.onCountdownCompleted += OnCountdownFinished;
		ShootingCountdown.onCountdownPopped += ConsiderShowingCallout;
		ChallengeTracker.onChallengeCompleted += OnChallengeCompleted;
		AchievementTracker.onAchievementCompleted += OnAchievementCompleted;
		Messenger.onSPCityCompleted += OnSPCityCompleted;
	}

	void OnDestroy() {
		Messenger.onTransitionToMapStart -= OnTransitionToMapStart;
		ShootingCountdown.onCountdownCompleted -= OnCountdownFinished;
		ShootingCountdown.onCountdownPopped -= ConsiderShowingCallout;
		ChallengeTracker.onChallengeCompleted -= OnChallengeCompleted;
		AchievementTracker.onAchievementCompleted -= OnAchievementCompleted;
		Messenger.onSPCityCompleted -= OnSPCityCompleted;
	}

	private void Configure() {
		shotPitchHigh = Config.GetFloat("shotPitchHigh");
		shotPitchLow = Config.GetFloat("shotPitchLow");
		ballMassNormal = Config.GetFloat("ballMassNormal");
		ballShootLowForce = Config.GetFloat("ballShootLowForce");
		ballShootHighForce = Config.GetFloat("ballShootHighForce");
		shotRefractoryPeriod = Config.GetFloat("shotRefractoryPeriod");
		playerHeight = Config.GetFloat("playerHeight");
		ballBackSpinRate = Config.GetInt("ballBackSpinRate");
		shootVsPassBoxWidth = Config.GetFloat("shootVsPassBoxWidth");
		shootVsPassBoxHeight = Config.GetFloat("shootVsPassBoxHeight");
		shootForceDistanceDefaultFactor = Config.GetFloat("shootForceDistanceDefaultFactor");
		shootForceCloseInAdditionalFactor = Config.GetFloat("shootForceCloseInAdditionalFactor");
		threePointParabolaP = Config.GetFloat("threePointParabolaP");
		threePointParabolaH = Config.GetFloat("threePointParabolaH");
		skipStartCountdown = Config.GetBool("skipStartCountdown");
	}

	void Start() {
		var introAnim = Broker.GameCamera.animation["courtIntro"];
		introAnim.speed = 1.0f;
		introAnim.normalizedTime = 0f;

		Broker.GameCamera.animation.Play("courtIntro");

		StartCoroutine("FinishIntro");

		playParams.Initialize();

		motion = Broker.GameCamera.AddComponent<PlayerMotion>();

		// Apply a fancier background after the stuff has loaded
		Invoke("ApplyCourtBackground", 0.9166667f);
	}

	void ApplyCourtBackground() {
		background.GetComponent<CourtBackground>().ApplySkin();
	}

	//////////////////////////////
	/// INTRO AND RESET
	IEnumerator FinishIntro() {
		// Waits the clip's length plus a frame end, so the recorded start pose is the camera's
		// final intro pose.
		float duration = Broker.GameCamera.animation["courtIntro"].length;
		yield return new WaitForSeconds(duration);
		yield return new WaitForEndOfFrame();

		initialPlayerPosition = Broker.GameCamera.transform.localPosition;
		initialPlayerRotation = Broker.GameCamera.transform.localRotation;
		// This distance is the baseline OnFire uses to tell whether the player has moved closer to
		// the hoop.
		initialHoopMagnitude = (hoop.transform.position - Broker.GameCamera.transform.position).magnitude;
		Messenger.OnTransitionToShootingEnd();

		Reset();

		// Preload ball spawns so there's no lag when you make your first bucket with a powerup
		Ball dummy = Ball.Allocate(Vector3.zero, BallTypes.common);
		// Not a shot: out of play before it goes back, so it does not count as a miss.
		dummy.State = Ball.States.Missed;
		Ball.Deallocate(dummy.gameObject);

		StartGame();		
	}

	public void Reset() {
		if (onOkToShootChange != null) {
			onOkToShootChange(false);
		}

		BallRack.Instance.Reset();
		Scorekeeper.Reset();
		ShotClock.Reset();

		shotRefractoryPeriodOverrideUntil = float.NegativeInfinity;
	
		CancelInvoke("OnPlay");

		motion.enabled = true;
		floor.GetComponent<CourtFloor>().ApplySkin();
		ApplyCourtBackground();

		Destroy(achievementTrackers);
		achievementTrackers = new GameObject("Achievement Trackers");
		achievementTrackers.transform.parent = transform;

		Destroy(challengeTrackers);
		challengeTrackers = new GameObject("Challenge Trackers");
		challengeTrackers.transform.parent = transform;

		completedChallenges = new HashSet<ChallengeProgressTracker>();
		completedAchievements = new HashSet<AchievementProgressTracker>();

		completedCity = 0;

		Analytics.QueueEvents();

		var data = new Dictionary<string, string>();

		// When no player item matches the configured id, analytics records powerup as none, with
		// no quantity.
		var selectedItemId = (int) Config.GetInt("selectedPowerUpItemId");

		var playerItem = PlayerItemAgent.FindPlayerItemById(selectedItemId);

		if (playerItem == null) {
			data.Add("powerup", "none");
		} else {
			var item = playerItem.Item;

			data.Add("powerup", item.code_name);
			data.Add("quantity", playerItem.quantity.ToString());
		}

		Analytics.TriggerEvent("Shooting", data, false);
	}

	public void StartGame() {
		System.Action callback = () => OnShootingViewPushed ();
		ViewManager.Push(typeof(ShootingView), false, callback);

		SoundEffectsSubsystem.StopEffects(Broker.GameCamera, -1);

		bool safe;
		BallRack.Instance.UpdatePowerUpBallCount(0, out safe);
		
		BallRack.Instance.ShowHandsAndBall0(false);
	}
	
	private void OnShootingViewPushed() {
		ViewManager.Tag("Shooting");
		controls.cameraControl.Engage(true);
		
		// Skipping the countdown calls OnCountdownFinished directly, so ConsiderShowingCallout,
		// tied to the countdown's pop event, does not run.
		if (skipStartCountdown) {
			OnCountdownFinished();
		} else {
			ViewManager.Push(typeof(ShootingCountdown), true);
		}
	}
	
	private void ConsiderShowingCallout() {
		var courtData = Broker.SelectedCourt;
		if (courtData != null && courtData.callout != null) {
			ViewManager.Push(new string[] { courtData.callout }, false, null, "Shooting");
		}
	}
	
	private void OnCountdownFinished() {
		if (onOkToShootChange != null) {
			onOkToShootChange(true);
		}

		BallRack.Instance.ShowHandsAndBall0(true);

		Messenger.OnShootingGameStart();
		PersistentConfig.SuspendWrite();

		var courtData = Broker.SelectedCourt;
		// Courts tied to an SP city start at that city's starting level, others at 0; setting
		// Level fills levelPlayParams before OnPlay reads it.
		if (courtData != null && courtData.sp_city != 0) {
			Level = courtData.SPCity.starting_level;
		} else {
			Level = 0;
		}

		if (courtData != null) {
			Scorekeeper.score.court_id = courtData.id;
		}

		OnPlay();
		ShotClock.StartClock();		
	}

	/// <summary>
	/// Reschedules itself: each call may raise the level, schedules the next call, then starts a
	/// coach play while time remains. With levelUpChance 0.1 and durations 4 to 8, a level-up is
	/// one-in-ten and the next call comes 4 to 8 seconds later. Rescheduling continues after expiry
	/// until ConsiderEndingGame or Reset cancels it.
	/// </summary>
	private void OnPlay() {
		// potentially levelup curr level
		float r = UnityEngine.Random.value;
		if (r < levelPlayParams.levelUpChance) {
			Level++;
		}

		// invoke next play logic some time later
		float delay = UnityEngine.Random.Range(levelPlayParams.durationMin, levelPlayParams.durationMax);
		Invoke("OnPlay", delay);

		// play the play if the game is still going
		if (!ShotClock.IsExpired) {
			coach.NewPlay();
		}
	}

	private void LevelChanged() {
	}

	public delegate void OnOkToShootChange(bool okToShoot);

	/// <summary>
	/// Listeners get false when a shot fires or the round resets, and true when the countdown ends
	/// or a shot's refractory period runs out.
	/// </summary>
	public static OnOkToShootChange onOkToShootChange;

	private void RefactoryPeriodOver() {
		if (onOkToShootChange != null) {
			onOkToShootChange(true);
		}
	}

	/// <summary>
	/// For example, (0.2, 5) at Time.time 100 gates shots at 0.2 seconds until time 105.
	/// </summary>
	public void OverrideShotRefactoryPeriod(float newRefractoryPeriod, float seconds) {
		ShootAnims.FastBreakActive = true;
		shotRefractoryPeriodOverride = newRefractoryPeriod;
		shotRefractoryPeriodOverrideUntil = Time.time + seconds;
	}

	/// <summary>
	/// The hoop's offset from screen centre, as a fraction of screen size, must fall inside both
	/// box fractions. On a 1000-pixel-wide screen, a hoop at x 600 gives 0.1, inside a width of
	/// 0.15.
	/// </summary>
	public void OnFire() {
		var shootingForceAddOn = 0f;
		var hoopOnScreen = ((Camera) Broker.GameCamera.camera).WorldToScreenPoint(hoop.transform.position);
		var distOffCenter_x = Mathf.Abs(hoopOnScreen.x - Screen.width * 0.5f) / Screen.width;
		var distOffCenter_y = Mathf.Abs(hoopOnScreen.y - Screen.height * 0.5f) / Screen.height;
		
		var isClose = distOffCenter_x < shootVsPassBoxWidth && distOffCenter_y < shootVsPassBoxHeight; 
		if (isClose) {
			var currentHoopMagnitude = (hoop.transform.position - Broker.GameCamera.transform.position).magnitude;
			// Negative when the player stands nearer than after the intro. With initial 10 and
			// current 7 this is -3, so the factor gains 3 times the additional factor and the
			// negative add-on lowers the high force.
			var closeInMagnitude = currentHoopMagnitude - initialHoopMagnitude;
			var shootForceFactor = 
				shootForceDistanceDefaultFactor + 
				(closeInMagnitude < 0 ? shootForceCloseInAdditionalFactor * -closeInMagnitude : 0);
			shootingForceAddOn = closeInMagnitude * shootForceFactor;			
		}

		// Off-box shots use the low force and pitch, with no add-on and no backspin.
		OnFire2(isClose ? (float)ballShootHighForce + shootingForceAddOn : ballShootLowForce, 
			(float)(isClose ? shotPitchHigh : shotPitchLow), 
			isClose);
	}

	public bool IsShotRefactoryPeriodOverriden() {
		return Time.time < shotRefractoryPeriodOverrideUntil;
	}
	
	/// <summary>
	/// Returns without shooting or signalling if the clock has expired or too little time has
	/// passed since the last shot.
	/// </summary>
	public void OnFire2(float ballForce, float ballAngle, bool addBackSpin) {
		if (ShotClock.IsExpired) {
			return;
		}
	
		float time = Time.time;
		float shootInterval = time - lastShotTime;
		float refractoryPeriod = IsShotRefactoryPeriodOverriden() ? shotRefractoryPeriodOverride : (float) shotRefractoryPeriod;
	
		if (refractoryPeriod == shotRefractoryPeriod && ShootAnims.FastBreakActive) {
			ShootAnims.FastBreakActive = false;
		}
	
		// lastShotTime starts at 0, so the first shot also needs Time.time to reach the period.
		if (shootInterval < refractoryPeriod) {
			return;
		}
	
		if (onOkToShootChange != null) {
			onOkToShootChange(false);
		}
		Invoke("RefactoryPeriodOver", refractoryPeriod);
		
		lastShotTime = time;
	
		// The spawn point is 1.5 units ahead of and 0.22 below the camera, rotated into world
		// space.
		var hoopPivotLocalPosition = new Vector3(0, -0.22f, 1.50f);
	
		var hoopPivotWorldPosition = Broker.GameCamera.transform.position + Broker.GameCamera.transform.rotation * hoopPivotLocalPosition;
	
		var spec = BallRack.Instance.SelectBall();
		var ballComponent = Ball.Allocate(hoopPivotWorldPosition, spec);
		var newBall = ballComponent.gameObject;
	
		var thetaDegInY = ballAngle;
		var yQtrn = Quaternion.AngleAxis(thetaDegInY, Broker.GameCamera.transform.right);
		var force = yQtrn * Broker.GameCamera.transform.forward;
		force *= ballForce;
		newBall.rigidbody.AddForce(force, ForceMode.Impulse);

		var cameraPositionRelativeToHoop = Broker.GameCamera.transform.position - hoop.transform.position;
		ballComponent.threePoints = isBeyondThreePointParabola(cameraPositionRelativeToHoop);

		if (addBackSpin) {
			newBall.rigidbody.AddTorque(Vector3.forward * ballBackSpinRate);
		}

		EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Shot, spec == null ? null : spec.item.code_name, 0);
	}

	/// <summary>
	/// Intersects the line z = m·x with the curve x = h + z²/(4p), by solving a·x² − x + h = 0, and
	/// counts the point as beyond when its x lies below the minus-root. With p 2 and h 1, the point
	/// x 2, z 2 gives a 0.125, discriminant 0.5 and an intersect of about 1.17, so the result is
	/// false.
	/// </summary>
	private bool isBeyondThreePointParabola(Vector3 point) {
		if (point.x == 0) {
			return false; // undefined math
		} else if (point.z == 0) {
			return point.x < threePointParabolaH;
		}

		var m = point.z / point.x;
		var a = m*m / (4 * threePointParabolaP);
		var b = -1;
		var c = threePointParabolaH;
		var discriminant = b*b - 4 * a * c;
		// A non-positive discriminant is treated as zero, giving the root 1/(2a).
		var square_root = discriminant > 0 ? Mathf.Sqrt(discriminant) : 0;

		// we can have two intersections per m/-m line
		// but given that far beyond the 3pt line, they
		// are for all purposes the same point - so arbitrariliy choose one
		var intersect_x0 = (-b - square_root) / (2 * a);

		return point.x < intersect_x0;
	}

	public void PushPowerUpBall() {
		BallRack.Instance.PushPowerUpBall();
	}

	/// <summary>
	/// Does nothing until the clock has expired and no ball is live. ShotClock calls it each frame
	/// once the countdown passes zero, so teardown runs on the first frame where both hold.
	/// </summary>
	public void ConsiderEndingGame() {
		if (Ball.liveBallCount == 0 && ShotClock.IsExpired) {
			controls.cameraControl.Engage(false);
			motion.enabled = false;

			SoundEffectsSubsystem.StopEffects(Broker.GameCamera, -1);
			EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Ended, "Round", 0);

			AnimateTo.Target(Broker.GameCamera, initialPlayerPosition, initialPlayerRotation, 1.0f);

			CancelInvoke("OnPlay");
			Coach.Instance.CancelPlay();
			ShotClock.StopClock();

			BallRack.Instance.ShowHandsAndBall0(false);

			PersistentConfig.ResumeWrite();
			Messenger.OnShootingGameEnd();

			// With spin tokens won, the spin view comes first; OnSpinToWinFinished then
			// unsubscribes itself and shows the results.
			if (Scorekeeper.score.spinTokensWon > 0) {
				SpinToWinScreen.onFinished += OnSpinToWinFinished;
				ViewManager.Replace(typeof(SpinToWinView), "Shooting");
			} else {
				ViewManager.Replace(typeof(ResultsView), "Shooting");
			}

			Analytics.FlushEvents();
		}
	}

	private void OnSpinToWinFinished() {
		SpinToWinScreen.onFinished -= OnSpinToWinFinished;
		ViewManager.Replace(typeof(ResultsView), "SpinToWinView");
	}

	public void OnTransitionToMapStart() {
		CleanupSpace();
	}

	/// <summary>
	/// Destroys the motion component and this object and clears instance, so Instance is null
	/// afterwards.
	/// </summary>
	public void CleanupSpace() {
		Destroy(motion);
		Destroy(gameObject);
		instance = null;
	}

	public void MovePlayerToKey(float speed, float dwellTime) {
		motion.MoveToTarget(freeThrowLocator.position, speed: speed, dwell: dwellTime, forceDwell: true);
	}

	private void OnSPCityCompleted(int cityId) {
		completedCity = cityId;
	}

	private void OnChallengeCompleted(ChallengeProgressTracker tracker) {
		completedChallenges.Add(tracker);
	}

	private void OnAchievementCompleted(AchievementProgressTracker tracker) {
		completedAchievements.Add(tracker);
	}
}
