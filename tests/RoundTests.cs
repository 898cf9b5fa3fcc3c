/*
 * Builds a whole shooting round out of plain GameObjects registered as prefabs through
 * Host.Prefab, then drives it through its public buttons and simulated physics. RoundScene.Build
 * registers the balls, targets, court skin, shooting space and view elements. Start boots the
 * game, runs Build and presses the shoot button until the shot clock runs. Shoot, ShootPowerUp,
 * Make, Miss and Drag then act as the player's taps and drags and the physics reports. RoundTests
 * uses these to check scoring, the clock, streaks, power-ups, feedback animations and pausing.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

/// The round's scene as the game holds it: the "Spaces/Shooting Space" prefab (game, coach, scorekeeper, rack,
/// clock, rig, hoop with basket, rim and net, floor, background, free-throw locator, kill box), the ball, target
/// (with their knock-down, turn-around and crossing clips) and court prefabs it loads, the game camera's intro
/// clip, and the shooting, pause and results view elements.
public static class RoundScene
{
	/// Builds and registers everything for a round on this court (a multiplayer court without a king by default).
	public static void Build(Court court = null)
	{
		// The ball pool is static; the balls an earlier test left in it went with that test's scene.
		Game.SetStatic(typeof(Ball), "pool", new System.Collections.Generic.Stack<GameObject>());
		// The live-ball count is reset together with the pool, so a new round does not start
		// counting from an earlier test's balls.
		Ball.liveBallCount = 0;
		MapCourt selected = new GameObject("Selected Court").AddComponent<MapCourt>();
		// The default court is named "Rucker Park". The pause test expects it upper-cased on the
		// court details screen.
		selected.court = court ?? new Court { id = 7, name = "Rucker Park" };
		Broker.SelectedMapCourt = selected;
		// The camera stands at the origin and the hoop at x = 9, so a shot from here counts as a
		// three. From the free-throw spot at x = 4.5 it counts as a two.
		Broker.GameCamera.transform.position = new Vector3(0f, 1.8f, 0f);
		// The 1 s courtIntro clip is the camera intro played at the start of the round.
		Clip(Broker.GameCamera, "courtIntro", 1f);

		// The ball prefab stays inactive. Its scale tween is disabled, and its model's texture is
		// named "basketball".
		GameObject ball = Inactive("Ball", typeof(Rigidbody), typeof(SphereCollider), typeof(Ball), typeof(BallExpiry), typeof(TweenScale));
		ball.tag = "Ball";
		ball.GetComponent<TweenScale>().enabled = false;
		ball.GetComponent<Ball>().model = Child<MeshRenderer>(ball, "Model");
		ball.GetComponent<Ball>().model.sharedMaterial = new Material((Shader)null) { mainTexture = new Texture2D(1, 1) { name = "basketball" } };
		Host.Prefab("Shooting/Ball", ball);
		// Each tuple pairs a prefab name with its target type. Every target gets particle
		// children, a 0.5 s KnockDown clip ending in a Cleanup event, and a 0.5 s TurnAround clip.
		foreach (var t in new[] { ("AssistTeammate", typeof(AllyTarget)), ("Defender", typeof(OpponentTarget)), ("AlleyOopTeammate", typeof(AlleyOopTarget)) })
		{
			GameObject target = Inactive(t.Item1, typeof(MeshRenderer), typeof(Animation), typeof(Collider), typeof(TrackedTarget), t.Item2);
			Fill(target.GetComponent(t.Item2), typeof(ParticleSystem));
			Clip(target, "KnockDown", 0.5f, "Cleanup");
			Clip(target, "TurnAround", 0.5f);
			Host.Prefab("Shooting/" + t.Item1, target);
		}
		// The blocker's two 2 s crossing clips each end in Cleanup.
		GameObject blocker = Inactive("Blocker", typeof(MeshRenderer), typeof(Animation), typeof(Collider), typeof(BlockerTarget));
		Clip(blocker, "BlockerLeftToRight", 2f, "Cleanup");
		Clip(blocker, "BlockerRightToLeft", 2f, "Cleanup");
		Host.Prefab("Shooting/Blocker", blocker);
		// The court skin "driveway" is registered under Courts/ with a 1 s intro clip.
		GameObject skin = Inactive("driveway", typeof(Animation));
		Clip(skin, "intro", 1f);
		Host.Prefab("Courts/driveway", skin);

		GameObject space = Inactive("Shooting Space", typeof(ShootingGame), typeof(Coach), typeof(Scorekeeper), typeof(BallRack), typeof(ShotClock), typeof(CourtRig));
		// The shot clock starts disabled. Start treats the clock being enabled as the sign that
		// the round is running.
		space.GetComponent<ShotClock>().enabled = false;
		CourtRig rig = space.GetComponent<CourtRig>();
		rig.rig = Host.Prefab("Test/Rig", Inactive("Rig"));
		rig.tutorialRig = Host.Prefab("Test/Tutorial Rig", Inactive("Tutorial Rig"));
		ShootingGame game = space.GetComponent<ShootingGame>();
		game.ballPrefab = ball;
		game.hoop = Child(space, "HoopTarget", typeof(BoxCollider), typeof(BasketTarget));
		// The hoop is 3.05 m high at x = 9. Make places the ball 0.3 m above and below this point.
		game.hoop.transform.position = new Vector3(9f, 3.05f, 0f);
		Fill(game.hoop.GetComponent<BasketTarget>(), typeof(ParticleSystem));
		Child(game.hoop, "Rim", typeof(BoxCollider), typeof(BackboardRimTarget));
		GameObject net = Child(game.hoop, "Net", typeof(NetController));
		// The net gets three flick clips, named flick0 to flick2.
		for (int i = 0; i < 3; i++) Clip(net, "flick" + i, 0.5f);
		game.floor = Child(space, "Floor", typeof(BoxCollider), typeof(CourtFloor));
		// The floor collider is 2 x 0.1 x 15.
		game.floor.GetComponent<BoxCollider>().size = new Vector3(2f, 0.1f, 15f);
		Fill(game.floor.GetComponent<CourtFloor>(), typeof(MeshRenderer));
		game.floor.GetComponent<CourtFloor>().asphalt.renderer.sharedMaterial = new Material((Shader)null) { mainTexture = new Texture2D(1, 1) };
		game.background = Child(space, "Background", typeof(CourtBackground));
		game.freeThrowLocator = Child(space, "Free Throw").transform;
		game.freeThrowLocator.position = new Vector3(4.5f, 0f, 0f);
		Child(space, "Kill Box", typeof(BoxCollider), typeof(KillBox));
		Host.Prefab("Spaces/Shooting Space", space);

		// The shooting view element holds the controls, hands display, ball rack display, clock
		// display and feedback animations. Every widget field these components read gets its own
		// child.
		GameObject shooting = PlayerStart.Blank("Shooting Element");
		shooting.AddComponent<ShootingControls>();
		Child(shooting, "Shoot Button", typeof(BoxCollider), typeof(ShootButton));
		Child(shooting, "Timeout Button", typeof(BoxCollider), typeof(ShootingViewTimeoutButton));
		ShootHandsDisplay hands = shooting.AddComponent<ShootHandsDisplay>();
		hands.passSprite = Child<UISprite>(shooting, "Pass Hand");
		hands.shootSprite = Child<UISprite>(shooting, "Shoot Hand");
		BallRackDisplay rack = shooting.AddComponent<BallRackDisplay>();
		rack.shootHandsDisplay = hands;
		// Five rack slots, named Ball 0 to Ball 4, plus separate extra-ball sprites.
		rack.ballPositions = Enumerable.Range(0, 5).Select(i => Child<UISprite>(shooting, "Ball " + i)).ToArray();
		rack.ballExtra = Child<UISprite>(shooting, "Ball Extra");
		rack.ball0Extra = Child<UISprite>(shooting, "Ball0 Extra");
		rack.powerUpDisplay = Child(shooting, "Power Up", typeof(BoxCollider), typeof(PushPowerUpButton));
		rack.powerUpBall = Child<UISprite>(rack.powerUpDisplay, "Power Up Ball");
		rack.powerUpBallExtra = Child<UISprite>(rack.powerUpDisplay, "Power Up Ball Extra");
		rack.powerUpBallGlow = Child<UISprite>(rack.powerUpDisplay, "Power Up Glow");
		rack.powerUpBallCount = Child<UILabel>(rack.powerUpDisplay, "Power Up Count");
		rack.centorAnchor = Child(shooting, "Center").transform;
		rack.bottomLeftAnchor = Child(shooting, "Bottom Left").transform;
		rack.bottomRightAnchor = Child(shooting, "Bottom Right").transform;
		ShotClockDisplay clock = shooting.AddComponent<ShotClockDisplay>();
		clock.label = Child<UILabel>(shooting, "Clock");
		clock.greencolor = Color.green;
		clock.redcolor = Color.red;
		clock.clockpips = Child<UIFilledSprite>(shooting, "Clock Pips");
		clock.clockGlowRing = Child<UISprite>(shooting, "Clock Glow");
		ShootAnims anims = Child<ShootAnims>(shooting, "Shoot Anims");
		Fill(anims, typeof(Animation));
		// Every Animation child that Fill created gets a 1 s clip named after its object. The
		// feedback test relies on this length: shown 0.6 s after a make, hidden 0.6 s later.
		foreach (Animation a in anims.GetComponentsInChildren<Animation>(true)) Clip(a.gameObject, a.name, 1f);
		// Only MakeAnim has a score label. The slam-dunk and put-back label arrays are empty.
		anims.scorelabels = new[] { Child<UILabel>(anims.MakeAnim, "Points") };
		anims.slamdunklabels = anims.putbacklabels = new UILabel[0];
		Host.Prefab("Elements/Shooting Element", shooting);

		// The score and spin-token displays share one shape: a label with a disabled colour tween.
		Label<ScoreDisplay>("Score Display Element", (d, l, t) => { d.label = l; d.tweenColor = t; });
		Label<SpinTokenDisplay>("Spin Token Display Element", (d, l, t) => { d.label = l; d.tweenColor = t; });
		GameObject streak = PlayerStart.Blank("Streak Display Element");
		StreakDisplay s = streak.AddComponent<StreakDisplay>();
		s.starsObject = Child(streak, "Stars", typeof(TweenScale));
		s.tweenScale = s.starsObject.GetComponent<TweenScale>();
		s.tweenScale.enabled = false;
		// Three stars and three grey stars sit under one scaled parent, and the progress fill
		// shows the streak's units.
		s.stars = Enumerable.Range(0, 3).Select(i => Child(s.starsObject, "Star " + i)).ToArray();
		s.grayStars = Enumerable.Range(0, 3).Select(i => Child(s.starsObject, "Gray Star " + i)).ToArray();
		s.streakProgress = Child<UIFilledSprite>(streak, "Progress");
		s.streakBG = Child<UISlicedSprite>(streak, "Background");
		Host.Prefab("Elements/Streak Display Element", streak);
		GameObject countdown = PlayerStart.Blank("Shooting Countdown Element");
		countdown.AddComponent<ShootingCountdown>().valueObject = Child<UILabel>(countdown, "Value").gameObject;
		// The countdown's 0.5 s intro ends by calling BeginCountdown.
		Clip(countdown, "intro", 0.5f, "BeginCountdown");
		Host.Prefab("Elements/Shooting Countdown Element", countdown);

		GameObject pause = PlayerStart.Blank("Pause Element");
		pause.AddComponent<PauseLogic>();
		Clip(pause, "intro", 0.5f, "OnIntroFinished");
		// The intro pushes the jumbotron screens when it ends, so the view must not wait for it.
		pause.GetComponent<ViewElement>().introMode = ViewElement.WaitMode.DontWait;
		Child(pause, "Resume", typeof(BoxCollider), typeof(UnpauseButton));
		Child(pause, "End Round", typeof(BoxCollider), typeof(EndRoundButton));
		Host.Prefab("Elements/Pause Element", pause);
		// The jumbotron, blank screens and a results element with a ScreenFlow complete the
		// elements that pausing and ending a round open.
		Game.Element("Jumbotron Element", typeof(JumbotronLogic));
		GameObject details = PlayerStart.Blank("MP Court Details Screen");
		MPCourtDetailsScreen screen = details.AddComponent<MPCourtDetailsScreen>();
		screen.courtName = Child<UILabel>(details, "Court Name");
		screen.highScore = Child<UILabel>(details, "High Score");
		screen.king = Child<UILabel>(details, "King");
		Host.Prefab("Elements/MP Court Details Screen", details);
		foreach (string blank in new[] { "Team Background Screen", "Spin To Win Element" }) Game.Element(blank);
		Game.Element("Results Element", typeof(ScreenFlow));
	}

	/// Boots the game, builds the scene, presses the court details' shoot button and runs through the intro and
	/// the 3-2-1-GO countdown until the clock runs; setup, if any, runs on the built scene before the press.
	public static Game Start(Court court = null, Action<Game> setup = null)
	{
		// The version and session replies are set before the boot so its first requests get
		// answers.
		Game game = new Game(boot: false);
		game.Answer("get_version", "{\"version\":\"1.0\"}");
		game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"abc\"}");
		PlayerStart.Boot();
		game.Frames(1f);
		Build(court);
		if (setup != null) setup(game);
		// A fixed random seed makes the round's random choices repeat from run to run.
		UnityEngine.Random.seed = 4;
		new GameObject("Shoot", typeof(CourtDetailsShootButton)).SendMessage("OnClick");
		// Polls for at most 100 steps of 0.1 s, which is 10 s. It stops once the round instance
		// exists, its clock is enabled and the countdown element has closed.
		for (int i = 0; i < 100 && !(ShootingGame.Instance && ShootingGame.Instance.GetComponent<ShotClock>().enabled && !Game.OpenElements.Contains("Shooting Countdown Element")); i++) game.Frames(0.1f);
		return game;
	}

	/// <summary>
	/// Searches every component and keeps the first that is a T, giving null when there is none.
	/// </summary>
	public static T Find<T>() where T : Component { return (T)Object.FindObjectsOfType(typeof(Component)).OfType<T>().FirstOrDefault(); }

	/// Taps the shoot button and returns the ball it launched (null when no ball left the rack).
	public static Ball Shoot()
	{
		// Comparing the balls before and after the tap finds the one the tap launched. It is null
		// when the rack had nothing ready.
		Ball[] before = Object.FindObjectsOfType(typeof(Ball)).Cast<Ball>().ToArray();
		Find<ShootButton>().SendMessage("OnClick");
		return Object.FindObjectsOfType(typeof(Ball)).Cast<Ball>().FirstOrDefault(b => !before.Contains(b));
	}

	/// Awards the power-up ball into the rack, as an assist does, and shoots until it leaves the rack.
	public static Ball ShootPowerUp(Game game, string codeName)
	{
		// Takes the first ball spec whose item has this code name.
		Ball.Spec spec = BallTypes.ballSpecs.Values.First(b => b.item.code_name == codeName);
		BallRack.Instance.AwardPowerup(spec);
		Ball ball;
		// Each pass waits 0.6 s, the gap that lets the rack reload. The regular balls launched
		// before the power-up are not made.
		do { game.Frames(0.6f); ball = Shoot(); } while (ball.spec != spec);
		return ball;
	}

	/// A touch dragged across the screen by dx (and dy) pixels over ten frames (of 1/30 s unless given).
	public static void Drag(Game game, float dx, float dy = 0f, float frame = 1f / 30f)
	{
		// The press starts at (400, 240). Ten steps of one frame each move it by a tenth of dx and
		// dy. With dx = 100, each step moves it 10 px, and it is released at (500, 240).
		Host.Mouse(new Vector3(400f, 240f, 0f), true, true);
		for (int i = 1; i <= 10; i++)
		{
			Host.Run(frame, frame);
			Host.Mouse(new Vector3(400f + dx * i / 10f, 240f + dy * i / 10f, 0f), true, false);
		}
		Host.Run(frame, frame);
		Host.Mouse(new Vector3(400f + dx, 240f + dy, 0f), false, false);
	}

	/// The physics report of a ball dropping through the basket trigger: in above the hoop, out below it.
	public static void Make(Ball ball)
	{
		GameObject hoop = Find<BasketTarget>().gameObject;
		// The ball enters the trigger 0.3 m above the hoop and leaves it 0.3 m below, the order of
		// a ball falling through.
		ball.transform.position = hoop.transform.position + Vector3.up * 0.3f;
		Host.Trigger(hoop, ball.gameObject, true);
		ball.transform.position = hoop.transform.position - Vector3.up * 0.3f;
		Host.Trigger(hoop, ball.gameObject, false);
	}

	/// The ball hits the rim and falls out of the court's kill box.
	public static void Miss(Ball ball)
	{
		// A rim hit followed by the ball leaving the kill box counts as a miss.
		Host.Collide(Find<BackboardRimTarget>().gameObject, ball.gameObject);
		Host.Trigger(Find<KillBox>().gameObject, ball.gameObject, false);
	}

	static GameObject Inactive(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// Gives every empty GameObject (or component type) field of the component a child of that name with the component.
	static void Fill(Component c, Type component)
	{
		// Only fields typed GameObject or the given component type, and still null, are filled.
		// Each gets a child named after the field.
		foreach (FieldInfo f in c.GetType().GetFields().Where(f => (f.FieldType == typeof(GameObject) || f.FieldType == component) && f.GetValue(c) == null))
		{
			GameObject child = Child(c.gameObject, f.Name, component);
			f.SetValue(c, f.FieldType == component ? child.GetComponent(component) : (object)child);
		}
	}

	/// Adds a clip of this length to the object's animation, with an event at its end when named.
	public static void Clip(GameObject go, string name, float length, string endEvent = null)
	{
		AnimationClip clip = new AnimationClip { name = name };
		// A flat curve from time 0 to length gives the clip that length. The optional event fires
		// at its last moment.
		clip.SetCurve("-", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(length, 0f)));
		if (endEvent != null) clip.AddEvent(new AnimationEvent { functionName = endEvent, time = length });
		(go.GetComponent<Animation>() ?? go.AddComponent<Animation>()).AddClip(clip, name);
	}

	/// A display element with a label flashing through a colour tween.
	static void Label<T>(string name, Action<T, UILabel, TweenColor> set) where T : Component
	{
		// The element is registered under Elements/ plus its name. The caller's delegate wires up
		// the label and tween fields.
		GameObject go = PlayerStart.Blank(name);
		T display = go.AddComponent<T>();
		UILabel label = Child<UILabel>(go, "Label");
		TweenColor tween = label.gameObject.AddComponent<TweenColor>();
		tween.enabled = false;
		set(display, label, tween);
		Host.Prefab("Elements/" + name, go);
	}
}

/// J4: a shooting round from the court details' shoot button to the results, with the scoring, streak, clock
/// and shot rules it rests on; J7: pause, resume and end a round.
public class RoundTests
{
	/// <summary>
	/// The four elements open while shooting, in this order.
	/// </summary>
	static readonly string[] shooting = { "Shooting Element", "Score Display Element", "Spin Token Display Element", "Streak Display Element" };

	[Fact]
	public void RoundScoresMakesAndMissesAndEndsInTheResultsWhenTheClockRunsOut()
	{
		using (Game game = RoundScene.Start())
		{
			Assert.Equal(shooting, Game.OpenElements);
			float clock = ShotClock.Seconds;
			// The first shot from the origin flies up and toward the hoop and counts as a three.
			// The camera then moves to the free-throw spot, where the next shot is a two.
			Ball three = RoundScene.Shoot();
			Assert.True(three.rigidbody.velocity.y > 0f && three.rigidbody.velocity.x > 0f && three.threePoints);
			RoundScene.Make(three);
			game.Frames(1f);
			Broker.GameCamera.transform.position = new Vector3(4.5f, 1.8f, 0.5f);
			Ball two = RoundScene.Shoot();
			Assert.False(two.threePoints);
			RoundScene.Make(two);
			game.Frames(1f);
			RoundScene.Miss(RoundScene.Shoot());

			Score score = Scorekeeper.score;
			// 3 + 2 = 5 points, with 2 makes and 1 miss. The miss leaves the streak at 2 units,
			// level 0, and the bar at 2/3.
			Assert.Equal(new[] { 5, 2, 1, 0, 2 }, new[] { score.points, score.shotsMade, score.shotsMissed, score.streakLevel, score.streakUnits });
			Assert.Equal("5", RoundScene.Find<ScoreDisplay>().label.text);
			Assert.Equal(2f / 3f, RoundScene.Find<StreakDisplay>().streakProgress.fillAmount, 3);
			// Each make adds 2 s while about 2 s of frames pass: clock + 4 - 2.
			Assert.Equal(clock + 2 * 2f - 2f, ShotClock.Seconds, 1);
			int ended = 0;
			Action onEnd = () => ended++;
			Messenger.onShootingGameEnd += onEnd;
			// 34 s of frames run the clock out. The shooting-game end event must fire exactly
			// once, and the score must not change afterwards.
			game.Frames(34f);
			Messenger.onShootingGameEnd -= onEnd;
			Assert.Equal(1, ended);
			Assert.Equal(new[] { "Jumbotron Element", "Results Element" }, Game.OpenElements);
			Assert.Equal(new[] { 5, 2, 1 }, new[] { score.points, score.shotsMade, score.shotsMissed });
			Assert.Empty(Game.Errors);

			// Shoot again pops the results and starts a new round.
			new GameObject("Shoot Again", typeof(ShootAgainButton)).SendMessage("OnClick");
			// 6 s are enough for the new round's countdown to finish. The clock is then checked to
			// be running again.
			game.Frames(6f);
			Assert.Equal(shooting, Game.OpenElements);
			Assert.Equal(0, Scorekeeper.score.points);
			clock = ShotClock.Seconds;
			game.Frames(1f);
			Assert.True(ShotClock.Seconds < clock);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void SpinTokensWonInTheRoundLeadToSpinToWinInsteadOfTheResults()
	{
		using (Game game = RoundScene.Start())
		{
			// The moneyball counts 3 points plus 3 and wins one spin token. After the clock runs
			// out, only Spin To Win is open, with 4 misses counted.
			RoundScene.Make(RoundScene.ShootPowerUp(game, "moneyball"));
			Assert.Equal("1", RoundScene.Find<SpinTokenDisplay>().label.text);
			Assert.Equal(3 + 3, Scorekeeper.score.points);
			game.Frames(40f);
			Assert.Equal(new[] { "Spin To Win Element" }, Game.OpenElements);
			Assert.Equal(4, Scorekeeper.score.shotsMissed);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void PauseFreezesTheRoundOverTheJumbotronThenResumesOrEndsIt()
	{
		using (Game game = RoundScene.Start())
		{
			float clock = ShotClock.Seconds;
			RoundScene.Find<ShootingViewTimeoutButton>().SendMessage("OnClick");
			// A timeout pauses time almost completely. Over 2 s of frames the clock does not move
			// while the court details are shown over the jumbotron.
			Assert.True(Time.timeScale < 0.001f);
			game.Frames(2f);
			Assert.Equal(new[] { "Jumbotron Element", "Pause Element", "Team Background Screen", "MP Court Details Screen" }, Game.OpenElements);
			Assert.Equal("RUCKER PARK", RoundScene.Find<MPCourtDetailsScreen>().courtName.text);
			Assert.Equal(clock, ShotClock.Seconds, 2);

			RoundScene.Find<UnpauseButton>().SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(shooting, Game.OpenElements);
			// After resuming, a 1 s wait takes 0.3 to 1 s off the clock.
			Assert.InRange(ShotClock.Seconds, clock - 1f, clock - 0.3f);
			float yaw = Broker.GameCamera.transform.eulerAngles.y;
			RoundScene.Drag(game, 100f);
			// Dragging 100 px to the side turns the camera by more than 5 degrees of yaw. A make
			// right after still scores a three.
			Assert.True(Broker.GameCamera.transform.eulerAngles.y - yaw > 5f);
			RoundScene.Make(RoundScene.Shoot());
			Assert.Equal(3, Scorekeeper.score.points);
			game.Frames(5f); // a second timeout later in the round
			RoundScene.Find<ShootingViewTimeoutButton>().SendMessage("OnClick");
			game.Frames(2f);
			RoundScene.Find<EndRoundButton>().SendMessage("OnClick");
			game.Frames(4f);
			// Ending from the pause menu sets the clock to 0 and shows the results.
			Assert.Equal(0f, ShotClock.Seconds);
			Assert.Equal(new[] { "Jumbotron Element", "Results Element" }, Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void MakesBuildAnAllStarStreakThatAnAllStarBallProlongsAndTheClockStopsAtItsMaximum()
	{
		using (Game game = RoundScene.Start())
		{
			Assert.NotNull(RoundScene.Shoot());
			game.Frames(0.3f);
			// A second tap 0.3 s after the first launches nothing, because the rack has not
			// reloaded.
			Assert.Null(RoundScene.Shoot());
			Makes(game, 12);
			Assert.True(Scorekeeper.inAllStarStreak);
			Assert.Equal(12 * 3, Scorekeeper.score.points);
			float start = Time.time;
			Makes(game, 4);
			// Twelve makes at 3 points each start the all-star streak. Each make in the streak is
			// then worth 6: 36 + 4 × 6 = 60.
			Assert.Equal(12 * 3 + 4 * 6, Scorekeeper.score.points);
			RoundScene.Make(RoundScene.ShootPowerUp(game, "allstar"));
			// The all-star ball adds another 6 (36 + 5 × 6 = 66), and the clock stays capped at 60
			// s.
			Assert.Equal(12 * 3 + 5 * 6, Scorekeeper.score.points);
			Assert.Equal(60f, ShotClock.Seconds, 1);
			// The streak is still on 12 s after the streak makes began and has ended 4 s later.
			game.Frames(start + 12f - Time.time);
			Assert.True(Scorekeeper.inAllStarStreak);
			game.Frames(4f);
			Assert.False(Scorekeeper.inAllStarStreak);
			Assert.Empty(Game.Errors);
		}
	}

	static void Makes(Game game, int count)
	{
		// Each make comes 0.6 s after the last, and the clock must never go above 60 s.
		for (int i = 0; i < count; i++)
		{
			game.Frames(0.6f);
			RoundScene.Make(RoundScene.Shoot());
			Assert.True(ShotClock.Seconds <= 60f);
		}
	}

	[Fact]
	public void FeedbackAnimationsShowForTheirWholeClipAtNormalAndFastBreakSpeed()
	{
		using (Game game = RoundScene.Start())
		{
			ShootAnims anims = RoundScene.Find<ShootAnims>();
			Makes(game, 2);
			game.Frames(0.6f);
			Assert.True(anims.MakeAnim.active && anims.MakeAnim.animation.isPlaying);
			game.Frames(0.6f);
			// The make animation shows for its 1 s clip. The fast-break animation is already gone
			// 0.4 s after its make.
			Assert.False(anims.MakeAnim.active);
			RoundScene.Make(RoundScene.ShootPowerUp(game, "fastbreak"));
			Assert.True(anims.FastbreakAnim.active);
			game.Frames(0.4f);
			Assert.False(anims.FastbreakAnim.active);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void StreakDecaysOneUnitPerTickDownALevelAndStopsAtZero()
	{
		using (Game game = RoundScene.Start())
		{
			for (int i = 0; i < 3; i++)
			{
				RoundScene.Make(RoundScene.Shoot());
				game.Frames(0.6f);
			}
			StreakDisplay display = RoundScene.Find<StreakDisplay>();
			Score score = Scorekeeper.score;
			// Three makes fill a level, giving level 1 with 0 units, one lit star, and the first
			// grey star hidden.
			Assert.Equal(new[] { 1, 0 }, new[] { score.streakLevel, score.streakUnits });
			Assert.True(display.stars[0].active && !display.grayStars[0].active && display.grayStars[1].active);
			game.Frames(4.6f);
			// Decay drops level 1 with 0 units to level 0 with 2 units, then one unit per tick,
			// and stops at 0 with the bar empty.
			Assert.Equal(new[] { 0, 2 }, new[] { score.streakLevel, score.streakUnits });
			Assert.True(display.grayStars[0].active);
			game.Frames(3f);
			Assert.Equal(1, score.streakUnits);
			game.Frames(6f);
			Assert.Equal(new[] { 0, 0 }, new[] { score.streakLevel, score.streakUnits });
			Assert.Equal(0f, display.streakProgress.fillAmount);
			Assert.Empty(Game.Errors);
		}
	}
}
