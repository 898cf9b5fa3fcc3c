/*
 * Tests drive the single-player map and tutorial through the Game harness by sending Unity
 * messages to objects found by name, stepping frames, and asserting on Game.OpenElements, pin
 * sprites, tutorial court state and Game.Errors. Start resets the static tracker and tutorial
 * state, answers the session request with completed-city trackers, builds the scene's prefabs with
 * Scene, and runs one second of frames before any test acts. Details and Round chain the steps
 * into a tutorial round, and only after them can Ball read ball specs and the callout sets be
 * pressed. The lookup helpers use GameObject.Find, so they work only on objects that are active at
 * that moment.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Game;

/// J12: the single-player career map and the tutorial: the welcome, the map of city pins and links, zoom and
/// divisions, the tutorial courts, court details, and the tutorial callout sequences in the round.
public class SPMapTests
{
	/// <summary>
	/// Kept inactive so the added components don't wake until a copy is instantiated or the object
	/// is activated; callers wire fields in between.
	/// </summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The only curve holds localScale.z at 1, so the clip lasts the given length without changing
	/// anything visible. For example, Clip(0.5f) gives pins and callouts a half-second intro, outro
	/// or pulse.
	/// </summary>
	static AnimationClip Clip(float length)
	{
		AnimationClip clip = new AnimationClip();
		clip.SetCurve("", typeof(Transform), "localScale.z", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(length, 1f)));
		return clip;
	}

	/// The elements, pin, round space and court skins of SP mode as the scene's prefabs hold them.
	static void Scene()
	{
		Transform main = Element<Transform>("Main Element");
		Child<SPButton>(main.gameObject, "SP", typeof(BoxCollider));
		Menu menu = MenuElement();
		// "SP" on the main element and "Menu SP" in the menu are the two entries the tests click.
		Child<MenuSPButton>(menu.buttonRoot, "Menu SP", typeof(BoxCollider));
		Title title = TitleElement("Top Border Element");

		InterstitialLogic interstitial = Element<InterstitialLogic>("Interstitial Element");
		interstitial.content = Child<UILabel>(interstitial.gameObject, "Content");
		interstitial.primaryButtonLabel = Child<UILabel>(Child<InterstitialButton>(interstitial.gameObject, "Primary", typeof(BoxCollider)).gameObject, "Label");
		interstitial.secondaryButton = Child(interstitial.gameObject, "Secondary", typeof(BoxCollider), typeof(InterstitialButton));
		// Cleared so the secondary button is not taken as the primary one; the first test expects
		// "Secondary" not to be found at all.
		interstitial.secondaryButton.GetComponent<InterstitialButton>().primary = false;
		interstitial.secondaryButtonLabel = Child<UILabel>(interstitial.secondaryButton, "Label");

		// The pin prefab has a collider for taps and intro, outro and pulse clips of half a second
		// each; pulse loops so an unlocked pin can still report IsPlaying("pulse") frames later.
		GameObject pin = Prefab("SP Map Court", typeof(BoxCollider), typeof(Animation));
		foreach (string clip in new[] { "intro", "outro", "pulse" }) pin.animation.AddClip(Clip(0.5f), clip);
		pin.animation["pulse"].wrapMode = WrapMode.Loop;
		SPMapCourt court = pin.AddComponent<SPMapCourt>();
		court.pin = Child<UISprite>(pin, "Pin");
		court.logo = Child<UISprite>(pin, "Logo");
		pin.AddComponent<SPMapCourtButton>().mapCourt = court;
		Host.Prefab("SP Map Court", pin);

		SPMapLogic map = Element<SPMapLogic>("SP Map Element", typeof(UIPanel), typeof(UIAtlas));
		map.mapPanel = Child(map.gameObject, "Map Panel");
		// The map and plane fields point at the same sprite object.
		map.map = map.plane = Child(map.mapPanel, "Map", typeof(UISprite));
		map.courtRoot = Child(map.mapPanel, "Courts");
		map.cityLinksRoot = Child(map.mapPanel, "City Links");
		map.topPaddingObject = Child(map.gameObject, "Top Padding");
		map.lockIcon = Child(map.gameObject, "Lock", typeof(UISprite));
		map.mapAtlas = map.GetComponent<UIAtlas>();
		map.courtPrefab = pin;
		// Division buttons sit in the map panel under their own names, and spDivisionName repeats
		// that name.
		foreach (string division in new[] { "Pacific", "Atlantic" })
		{
			SPMapDivisionButton button = Child<SPMapDivisionButton>(map.mapPanel, division, typeof(BoxCollider));
			button.spDivisionName = division;
			button.image = Child(button.gameObject, "Image", typeof(UISprite));
		}

		SPTutorialLogic tutorial = Element<SPTutorialLogic>("SP Tutorial Element");
		// Five courts named "Tutorial 1" to "Tutorial 5". Each callout name, such as "Tutorial 1
		// Element" for i = 0, matches an element that Callouts registers.
		tutorial.courts = new SPTutorialCourt[5];
		for (int i = 0; i < 5; i++)
		{
			SPTutorialCourt c = tutorial.courts[i] = Child<SPTutorialCourt>(tutorial.gameObject, "Tutorial " + (i + 1), typeof(BoxCollider));
			c.callout = "Tutorial " + (i + 1) + " Element";
			c.icon = Child<UISprite>(c.gameObject, "Icon");
			c.locked = Child(c.gameObject, "Locked");
			c.glow = Child(c.gameObject, "Glow");
			c.pressedGlow = Child(c.gameObject, "Pressed Glow", typeof(UISprite));
		}

		Transform zoom = Element<Transform>("SP Map Zoom Buttons Element");
		// "Zoom 0" gets zoom 0 and "Zoom 1" gets zoom 1; the UIButton lets tests read isEnabled.
		for (int i = 0; i < 2; i++) Child<SPMapZoomButton>(zoom.gameObject, "Zoom " + i, typeof(UIButton), typeof(BoxCollider)).zoom = i;

		CourtDetailsLogic details = Element<CourtDetailsLogic>("Court Details Element");
		// Tests check that the Shoot button is missing for a locked city, and a tutorial round is
		// started by clicking it.
		details.startGameButton = Child(details.gameObject, "Shoot", typeof(BoxCollider), typeof(CourtDetailsShootButton));
		details.setPowerupButton = Child(details.gameObject, "Powerup", typeof(BoxCollider));
		TutorialIntroScreen intro = Element<TutorialIntroScreen>("Tutorial Intro Screen");
		intro.label = Child<UILabel>(intro.gameObject, "Intro");
		SPDivisionLockedScreen locked = Element<SPDivisionLockedScreen>("SP Division Locked Screen");
		locked.about = Child<UILabel>(locked.gameObject, "About");

		// Besides the elements wired above, plain elements are registered under the names the
		// opened screens are expected to list.
		Register(main, menu, title, interstitial, map, tutorial, zoom, details, intro, locked,
			Element<Transform>("Bottom Border Element"), Element<InterstitialTitle>("Interstitial Title Element"),
			Element<Transform>("SP Map Title Element"), Element<JumbotronLogic>("Jumbotron Element"),
			Element<Transform>("Team Background Screen"), Element<SPDivisionViewLogic>("SP Division Challenge Element"));
		// Callout elements exist only for the first two tutorial sequences.
		foreach (Type sequence in new[] { typeof(Tutorial1Sequence), typeof(Tutorial2Sequence) })
			Register(Callouts(sequence));

		// The round's space, with what a tutorial round asks of it before play; its intro outlasts the tests.
		GameObject space = Prefab("Shooting Space", typeof(ShootingGame), typeof(ShootingControls));
		ShootingGame round = space.GetComponent<ShootingGame>();
		round.floor = Child(space, "Floor", typeof(BoxCollider));
		round.background = Child(space, "Background", typeof(CourtBackground));
		round.hoop = Child(space, "Hoop");
		// Disabled at the start, so ClockRuns is true only once the tutorial round turns the clock
		// on.
		Child<ShotClock>(space, "Shot Clock").enabled = false;
		Host.Prefab("Spaces/Shooting Space", space);
		Broker.GameCamera.animation.AddClip(Clip(600f), "courtIntro");
		// Skins are registered as "Courts/tutorial_1" to "Courts/tutorial_5", each with a
		// one-second intro; the first tutorial test looks for "tutorial_1(Clone)".
		for (int i = 1; i <= 5; i++)
		{
			GameObject skin = Prefab("tutorial_" + i, typeof(Animation));
			skin.animation.AddClip(Clip(1f), "intro");
			Host.Prefab("Courts/tutorial_" + i, skin);
		}
	}

	/// A tutorial's callout element: each set is a Callout with an outro and a tap target that dismisses it.
	static Component Callouts(Type sequence)
	{
		// Index 8 of the type name is the digit after "Tutorial": for "Tutorial1Sequence" it is
		// '1', giving "Tutorial 1 Element". This works only for single-digit names.
		Component element = PlayerStart.Blank("Tutorial " + sequence.Name[8] + " Element").AddComponent(sequence);
		// Each public GameObject field gets a child named after the field, set through reflection.
		// Only fields whose names start with "set" get an outro and a tap target; the others stay
		// bare children.
		foreach (FieldInfo f in sequence.GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			GameObject set = Child(element.gameObject, f.Name);
			f.SetValue(element, set);
			if (!f.Name.StartsWith("set")) continue;
			set.AddComponent<Animation>().AddClip(Clip(0.5f), "outro");
			// The tap child's CalloutDismissOnTap points at the Callout on its set, so pressing
			// "set1 Tap" dismisses set1.
			Child<CalloutDismissOnTap>(set, f.Name + " Tap", typeof(BoxCollider)).callout = set.AddComponent<Callout>();
		}
		return element;
	}

	/// A game with the SP scene; the session answer carries completed trackers for these cities.
	static Game Start(params int[] completedCities)
	{
		Game game = new Game();
		// Static state outlives a Game, so trackers, the configured flag and the active tutorial
		// are reset before each test.
		ChallengeProgressTrackerAgent.Clear();
		Game.SetStatic(typeof(SPTutorialLogic), "configured", false);
		SPTutorialLogic.activeTutorial = SPTutorialLogic.TutorialType.None;
		// Start(1, 2) gives
		// {"guid":"g1","sp_city":1,"isCompleted":true},{"guid":"g2","sp_city":2,"isCompleted":true};
		// Start() gives an empty array.
		string trackers = string.Join(",", completedCities.Select(c => "{\"guid\":\"g" + c + "\",\"sp_city\":" + c + ",\"isCompleted\":true}"));
		// The answer is set before the scene is built and any frame runs.
		game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"abc\",\"challengeProgressTrackers\":[" + trackers + "]}");
		Scene();
		game.Frames(1f);
		return game;
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so clicking a missing or inactive name throws a
	/// NullReferenceException instead of failing quietly.
	/// </summary>
	static void Click(string name) { GameObject.Find(name).SendMessage("OnClick"); }

	/// <summary>
	/// Transform.Find also returns inactive children, so this reaches pins that are hidden at zoom
	/// 0.
	/// </summary>
	static SPMapCourt Pin(string city) { return GameObject.Find("Courts").transform.Find(city).GetComponent<SPMapCourt>(); }

	static string[] Pins(string sprite)
	{
		// Inactive pins are included, and names come in hierarchy order, so the asserted arrays
		// follow the order in which the pins were created.
		return GameObject.Find("Courts").GetComponentsInChildren<SPMapCourt>(true).Where(p => p.pin.spriteName == sprite).Select(p => p.name).ToArray();
	}

	static UISprite[] Dots { get { return GameObject.Find("City Links").GetComponentsInChildren<UISprite>(true); } }

	static SPTutorialCourt Tutorial(int id) { return GameObject.Find("Tutorial " + id).GetComponent<SPTutorialCourt>(); }

	[Fact]
	public void EnteringSPShowsTheWelcomeOnceThenTheMapWithLockedCitiesAndTheFirstTutorialCourt()
	{
		// With no completed cities, the first entry shows the welcome interstitial.
		using (Game game = Start())
		{
			Click("SP");
			game.Frames(1f);
			Assert.Contains("Interstitial Element", Game.OpenElements);
			Assert.Equal("\uE000 MELTANIA Courts", GameObject.Find("Title").GetComponent<UILabel>().text);
			Assert.StartsWith("Complete skill challenges", GameObject.Find("Content").GetComponent<UILabel>().text);
			Assert.Equal("Start!", GameObject.Find("Primary/Label").GetComponent<UILabel>().text);
			Assert.Null(GameObject.Find("Secondary"));

			// Pressing the primary button closes the welcome and opens the map with its title,
			// tutorial and zoom elements.
			Click("Primary");
			game.Frames(1f);
			Assert.Equal(new[] { "Asphalt Background Element", "Top Border Element", "SP Map Element", "Menu", "SP Map Title Element",
				"SP Tutorial Element", "SP Map Zoom Buttons Element" }, Game.OpenElements);
			// With no trackers, all six city pins carry the locked sprite.
			Assert.Equal(new[] { "Golden State", "Phoenix", "Sacramento", "Boston", "New York", "Toronto" }, Pins("red_locked_city"));
			Assert.Equal(new Vector3(-1248f, -24f, 0f), Pin("Golden State").transform.localPosition);
			Assert.Equal(new Vector3(1088f, 252f, 0f), Pin("Boston").transform.localPosition);
			Assert.Equal("goldenstate", Pin("Golden State").logo.spriteName);
			Assert.False(Pin("Golden State").gameObject.activeSelf);
			Assert.Equal(0, SPMapLogic.Zoom);
			Assert.NotEmpty(Dots);
			// At this stage no link dot has any blue in its colour.
			Assert.All(Dots, d => Assert.Equal(0f, d.color.b));
			Assert.Null(GameObject.Find("Pacific"));
			Assert.NotNull(GameObject.Find("Lock"));
			Assert.True(Tutorial(1).glow.activeSelf && Tutorial(1).collider.enabled && !Tutorial(1).locked.activeSelf);
			Assert.Equal("tutorial_1", Tutorial(1).icon.spriteName);
			// Range(2, 4) yields 2, 3, 4 and 5, so every court after the first must be locked,
			// unlit and unclickable.
			Assert.All(Enumerable.Range(2, 4).Select(Tutorial), c => Assert.True(c.locked.activeSelf && !c.glow.activeSelf && !c.collider.enabled));

			// At zoom 1 the pins that were hidden at zoom 0 become active.
			Click("Zoom 1");
			game.Frames(1f);
			Assert.Equal(1, SPMapLogic.Zoom);
			Assert.True(Pin("Golden State").gameObject.activeSelf);

			// A second entry from the menu skips the welcome.
			Click("Menu SP");
			game.Frames(1f);
			Assert.DoesNotContain("Interstitial Element", Game.OpenElements);
			Assert.Contains("SP Map Element", Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void TheFinishedTutorialAndACompletedCityUnlockItsLinkedCitiesAndALockedCityCannotBeShot()
	{
		// Trackers for cities 1 to 6 make the entry skip the welcome, mark the tutorial complete
		// and open at zoom 1.
		using (Game game = Start(1, 2, 3, 4, 5, 6))
		{
			Click("SP");
			game.Frames(3f);
			Assert.DoesNotContain("Interstitial Element", Game.OpenElements);
			Assert.True(ELMERIA.Config.GetBool("tutorialCompleted"));
			Assert.Equal(1, SPMapLogic.Zoom);
			Assert.Equal(new[] { "Golden State" }, Pins("blue_city_completed"));
			// Phoenix and Toronto are the unlocked edge cities next to the completed Golden State,
			// and Boston is not an edge city.
			Assert.Equal(new[] { "Phoenix", "Toronto" }, Pins("blue_city"));
			Assert.Equal(new[] { "Sacramento", "Boston", "New York" }, Pins("red_locked_city"));
			Assert.True(Pin("Phoenix").isEdgeCity && Pin("Toronto").isEdgeCity && !Pin("Boston").isEdgeCity);
			Assert.True(Pin("Phoenix").animation.IsPlaying("pulse"));
			Assert.True(Pin("Boston").gameObject.activeSelf);
			Assert.Contains(Dots, d => d.color.b > 0f);
			Assert.Contains(Dots, d => d.color.r > 0f);
			Assert.Null(GameObject.Find("Lock"));
			Assert.True(Tutorial(5).collider.enabled && !Tutorial(5).glow.activeSelf);

			// Tapping a locked pin still selects its court and opens the details, but without the
			// Shoot button.
			Click("Sacramento");
			game.Frames(1f);
			Assert.Equal("Sacramento Court", Broker.SelectedCourt.name);
			Assert.Equal(new[] { "Jumbotron Element", "Court Details Element" }, Game.OpenElements);
			Assert.Null(GameObject.Find("Shoot"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ZoomButtonsAndDivisionTapsZoomOrOpenTheDivisionWithItsLockedTextAndAHiddenTutorialLeavesTheMap()
	{
		using (Game game = Start(1, 2, 3, 4, 5))
		{
			// The tutorial is hidden before entry, so the map opens without the tutorial element.
			ELMERIA.Config.GetBool("tutorialVisible").Value = false;
			Click("SP");
			game.Frames(2f);
			Assert.DoesNotContain("SP Tutorial Element", Game.OpenElements);
			// The button for the zoom level already shown is disabled.
			Assert.False(GameObject.Find("Zoom 1").GetComponent<UIButton>().isEnabled);
			Click("Zoom 0");
			game.Frames(2f);
			Assert.Equal(0, SPMapLogic.Zoom);
			Assert.False(GameObject.Find("Zoom 0").GetComponent<UIButton>().isEnabled);
			Assert.Null(GameObject.Find("Pacific/Image"));

			// A click and then a double-click on Atlantic end at zoom 1 and do not open the
			// division.
			Click("Atlantic");
			GameObject.Find("Atlantic").SendMessage("OnDoubleClick");
			game.Frames(1f);
			Assert.Equal(1, SPMapLogic.Zoom);
			Assert.DoesNotContain("SP Division Challenge Element", Game.OpenElements);

			Click("Zoom 0");
			game.Frames(2f);
			// At zoom 0, a single click on Pacific opens the division challenge.
			Click("Pacific");
			game.Frames(1f);
			Assert.Equal(new[] { "Jumbotron Element", "SP Division Challenge Element" }, Game.OpenElements);
			// The intro end is sent to the clone by hand; only then is the locked text set.
			GameObject.Find("SP Division Challenge Element(Clone)").SendMessage("OnIntroFinished");
			game.Frames(1f);
			Assert.Equal(StringTable.divisionLockedPacific, GameObject.Find("About").GetComponent<UILabel>().text);
			Assert.Empty(Game.Errors);
		}
	}

	/// Enters SP and opens the details of this tutorial court as far as its intro screen.
	static void Details(Game game, int tutorial)
	{
		// Two seconds let the map and tutorial courts open before the tutorial court is clicked.
		Click("SP");
		game.Frames(2f);
		Click("Tutorial " + tutorial);
		game.Frames(1f);
		GameObject.Find("Court Details Element(Clone)").SendMessage("OnIntroFinished");
		game.Frames(1f);
	}

	/// Shoots from the court details, then does what the round does up to the countdown's pop: ball types
	/// filled (the rack), clock reset, shooting view tagged.
	static void Round(Game game)
	{
		Click("Shoot");
		game.Frames(2f);
		BallTypes.PopulateBallTypes();
		ShotClock.Reset();
		ViewManager.Tag("Shooting");
		ShootingCountdown.onCountdownPopped();
		game.Frames(1f);
	}

	static bool Shown(string set) { return GameObject.Find(set) != null; }

	static bool ClockRuns { get { return GameObject.Find("Shot Clock").GetComponent<ShotClock>().enabled; } }

	/// <summary>
	/// Inactive so the Ball does not wake. It is used only after Round, which calls
	/// PopulateBallTypes before ballSpecs is read here.
	/// </summary>
	static Ball Ball(string item)
	{
		GameObject go = new GameObject("Ball");
		go.active = false;
		Ball ball = go.AddComponent<Ball>();
		ball.spec = BallTypes.ballSpecs[ItemAgent.FindItemByCodeName(item).id];
		return ball;
	}

	[Fact]
	public void ATutorialCourtOpensItsCourtDetailsAndTheRoundStepsThroughItsCallouts()
	{
		using (Game game = Start())
		{
			// With the welcome marked as shown, the SP click goes straight to the map.
			ELMERIA.Config.GetBool("spWelcomeShown").Value = true;
			Details(game, 1);
			Assert.Equal(SPTutorialLogic.TutorialType.Shooting, SPTutorialLogic.activeTutorial);
			Assert.Equal("Shooting Drill", Broker.SelectedCourt.name);
			Assert.Equal(new[] { "Jumbotron Element", "Court Details Element", "Team Background Screen", "Tutorial Intro Screen" }, Game.OpenElements);
			Assert.StartsWith("WELCOME TO TRAINING CAMP!", GameObject.Find("Intro").GetComponent<UILabel>().text);
			Assert.Null(GameObject.Find("Powerup"));

			Round(game);
			Assert.NotNull(ShootingGame.Instance);
			Assert.NotNull(GameObject.Find("tutorial_1(Clone)"));
			Assert.Equal(new[] { "Tutorial 1 Element" }, Game.OpenElements);
			// After the countdown only the first callout set is shown, and the shot clock is held.
			Assert.True(Shown("set1") && !Shown("set2") && !ClockRuns);

			// Pressing set1's tap target dismisses set1, shows set2 and starts the clock.
			GameObject.Find("set1 Tap").SendMessage("OnPress", true);
			game.Frames(1f);
			Assert.True(!Shown("set1") && Shown("set2") && ClockRuns);

			// A made basket moves the tutorial on to set3 and stops the clock again.
			Messenger.OnShotMade(Ball("common"), TargetTag.Basket);
			game.Frames(1f);
			Assert.True(!Shown("set2") && Shown("set3") && !ClockRuns);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void TutorialTwoMovesOnAfterAnAssistAndThenOnlyOnASlamDunkMake()
	{
		// Completing city 1 lets the second tutorial court be clicked.
		using (Game game = Start(1))
		{
			Details(game, 2);
			Assert.StartsWith("TEAMWORK!", GameObject.Find("Intro").GetComponent<UILabel>().text);
			Round(game);
			GameObject.Find("set1 Tap").SendMessage("OnPress", true);
			game.Frames(1f);
			// In tutorial two, a plain make does not advance set2; only the assist below does.
			Messenger.OnShotMade(Ball("common"), TargetTag.Basket);
			Assert.True(Shown("set2") && !Shown("set3"));

			Messenger.OnAssist(Ball("common"), TargetTag.Ally);
			game.Frames(1f);
			Assert.True(!Shown("set2") && Shown("set3"));
			// From set3 on, a common ball's make is not enough; only the slam dunk ball's make
			// shows set4.
			Messenger.OnShotMade(Ball("common"), TargetTag.Basket);
			game.Frames(1f);
			Assert.True(Shown("set3") && !Shown("set4"));

			Messenger.OnShotMade(Ball("slamdunk"), TargetTag.Basket);
			game.Frames(1f);
			Assert.True(!Shown("set3") && Shown("set4"));
			Assert.Equal(-100, ShootingGame.Level);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void SPCourtsArrivingAgainWhileThePinsAreRevealedRebuildThemWithoutErrors()
	{
		using (Game game = Start(1, 2, 3, 4, 5))
		{
			Click("SP");
			// Steps at 1/30 s, up to 90 times (three seconds), until Courts exists and has pins.
			// One more 1/15 s step leaves the pins partway through their reveal.
			for (int i = 0; i < 90 && (GameObject.Find("Courts") == null || GameObject.Find("Courts").transform.childCount == 0); i++) Host.Step(1f / 30f);
			Host.Step(1f / 15f);
			// The dictionary request the game sends at its start, answered only now.
			game.Answer("loaddictionary", System.IO.File.ReadAllText("Resources/Remote/spData.json"));
			// A second dictionary request with category sp delivers the courts again.
			new WebRequest("loaddictionary", new System.Collections.Hashtable { { "category", "sp" } }).Submit(true);
			game.Frames(2f);
			// Six pins, not twelve, and all active: the rebuild replaces the pins rather than
			// adding to them.
			Assert.Equal(6, GameObject.Find("Courts").transform.childCount);
			Assert.All(GameObject.Find("Courts").GetComponentsInChildren<SPMapCourt>(true), p => Assert.True(p.gameObject.activeSelf));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void APersistentCalloutIsNoLongerShownOnceDismissedTwice()
	{
		using (Game game = new Game())
		{
			GameObject prefab = Prefab("Swipe Callout", typeof(Callout), typeof(CalloutPersistDismiss));
			prefab.GetComponent<CalloutPersistDismiss>().id = CalloutPersistDismiss.CalloutId.SwipeForPowerup;
			prefab.GetComponent<CalloutPersistDismiss>().callout = prefab.GetComponent<Callout>();
			Host.Prefab("Swipe Callout", prefab);
			// Two instances in turn are dismissed, and each dismissal adds to the saved count for
			// SwipeForPowerup.
			for (int i = 0; i < 2; i++)
			{
				((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<Callout>().Dismiss();
				game.Frames(0.1f);
			}
			Assert.Equal(2, (int)ELMERIA.Config.GetInt("calloutDismissedSwipeForPowerup"));
			UnityEngine.Object.Instantiate(prefab);
			game.Frames(0.1f);
			// GameObject.Find sees only active objects, so null means the third copy was removed
			// or deactivated after two dismissals.
			Assert.Null(GameObject.Find("Swipe Callout(Clone)"));
			Assert.Empty(Game.Errors);
		}
	}
}
