/*
 * Drives the locker and the spin-to-win wheel end to end through the Game harness. Each test boots
 * with a canned session answer and builds the screens' prefabs from bare GameObjects wired to
 * their components. It then steps frames and checks labels, sprites, sent requests and logged
 * analytics. Part, Clip and Locker assemble hierarchies, while LockerElements and WheelElement
 * register whole elements. RoundEnds sets the statics a finished round leaves and replaces the
 * shooting view with the wheel. Elements are built before the frames that open them, and Start
 * clears the player item agent's static cache so no earlier test's items remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// J20 and J21: the locker of owned power-ups, and the spin-to-win wheel that a round with spin tokens ends in,
/// its prizes won into the locker bay and the player's items.
public class LockerTests
{
	/// Boots with the player's items as the session answer gives them (the agent's cache is static), and other
	/// results it carries.
	static Game Start(string playerItems, string results = "")
	{
		// boot: false holds off booting, so the session answer below is registered before
		// PlayerStart.Boot runs.
		Game game = new Game(boot: false);
		// The results text goes straight after the session id, so a non-empty value must begin
		// with its own comma. The default empty string leaves only the session id and the items.
		game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"abc\"" + results + ",\"playerItems\":" + playerItems + "}");
		// Clearing after the answer and before Boot means the agent holds this answer's items, not
		// those cached by an earlier test.
		PlayerItemAgent.Clear();
		PlayerStart.Boot();
		return game;
	}

	static GameObject Part(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The object is parented before any component is added, so every component starts out
		// already under its parent.
		go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Typed form of Part: adds the one component and returns it rather than the object.
	/// </summary>
	static T Part<T>(GameObject parent, string name) where T : Component { return Part(parent, name, typeof(T)).GetComponent<T>(); }

	/// A clip of half a second on the object's animation, sending the message at its end if one is given.
	static void Clip(GameObject go, string name, string message = null)
	{
		// An existing Animation is reused, so several clips can share one object, as the bay's
		// shuffle clip and per-locker clips do.
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip();
		// The curve holds scale z at 1 from 0 to 0.5 seconds, so it changes nothing and only gives
		// the clip its half-second length. That is why callers step 0.6 seconds before expecting
		// the end message.
		clip.SetCurve("", typeof(Transform), "localScale.z", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1f)));
		if (message != null) clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = message });
		animation.AddClip(clip, name);
	}

	/// <summary>
	/// Returns the first live component of the type, or null when none exists.
	/// </summary>
	static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	/// A title element as the screens hold it: a Title with its label and shadow.
	static void TitleElement(string name)
	{
		GameObject go = PlayerStart.Blank(name);
		Title title = go.AddComponent<Title>();
		title.label = Part<UILabel>(go, "Label");
		title.shadow = Part<UILabel>(go, "Shadow");
		// The prefab is registered under "Elements/" plus the name, where the screens load titles
		// from.
		Host.Prefab("Elements/" + name, go);
	}

	/// The locker screens: a type button for power-ups and one for the team store, the sub screen's title, grid
	/// of tiles and coming-soon text, and the details popup.
	static void LockerElements()
	{
		GameObject types = Game.Element("Locker Element");
		foreach (Item.Type type in new[] { Item.Type.PowerUpBall, Item.Type.Custom })
			Part(types, type.ToString(), typeof(LockerTypeButton)).GetComponent<LockerTypeButton>().type = type;
		TitleElement("LockerSub Title Element");
		GameObject sub = Game.Element("LockerSub Element", typeof(LockerSubLogic));
		LockerSubLogic logic = sub.GetComponent<LockerSubLogic>();
		logic.regularGrid = Part<UICenteredGrid>(sub, "Grid");
		logic.featuredGrid = Part<UICenteredGrid>(sub, "Featured");
		// Both grids wrap at four tiles per line.
		logic.regularGrid.maxPerLine = logic.featuredGrid.maxPerLine = 4;
		logic.comingSoonText = Part<UILabel>(sub, "Coming Soon");
		GameObject tile = new GameObject("Tile");
		// The tile root is inactive, so the prefab's components do not wake before a copy is
		// placed in a grid.
		tile.active = false;
		LockerSubItem item = tile.AddComponent<LockerSubItem>();
		item.glow = Part(tile, "Glow");
		item.label = Part<UILabel>(tile, "Label");
		item.image = Part<UISprite>(tile, "Image");
		item.quantityLabel = Part<UILabel>(tile, "Quantity");
		logic.itemPrefab = Host.Prefab("Tile", tile);
		GameObject popup = Game.Element("Locker Details Popup Element", typeof(LockerDetailsPopup));
		LockerDetailsPopup details = popup.GetComponent<LockerDetailsPopup>();
		details.glow = Part(popup, "Glow");
		details.title = Part<UILabel>(popup, "Title");
		details.body = Part<UILabel>(popup, "Body");
		details.image = Part<UISprite>(popup, "Image");
		details.quantityLabel = Part<UILabel>(popup, "Quantity");
		// LockerView and LockerSubView are registered as blank views, so the screens can be pushed
		// without other content.
		Game.Blanks(typeof(LockerView), typeof(LockerSubView));
	}

	static LockerTypeButton TypeButton(Item.Type type)
	{
		// Single throws when no button, or more than one, carries the type, so a duplicated
		// element fails the test here.
		return UnityEngine.Object.FindObjectsOfType(typeof(LockerTypeButton)).Cast<LockerTypeButton>().Single(b => b.type == type);
	}

	[Fact]
	public void TheLockerShowsOwnedPowerUpsAndATilesDetails()
	{
		// Only item 10 is held with a positive count (3); item 11 is listed with quantity 0.
		using (Game game = Start("[{\"guid\":\"a\",\"item\":10,\"quantity\":3},{\"guid\":\"b\",\"item\":11,\"quantity\":0}]"))
		{
			// The slide-out menu with its locker button.
			Menu m = Game.MenuElement();
			Part(m.buttonRoot, "Locker", typeof(MenuLockerButton));
			Game.Register(m);
			LockerElements();
			game.Frames(1f);

			// The menu's locker button opens the locker element; the power-up type button then
			// opens the sub screen with its grid.
			Find<MenuLockerButton>().SendMessage("OnClick");
			game.Frames(1f);
			Assert.Contains("Locker Element", Game.OpenElements);
			TypeButton(Item.Type.PowerUpBall).SendMessage("OnClick");
			game.Frames(1f);

			LockerSubItem[] tiles = Find<LockerSubLogic>().regularGrid.GetComponentsInChildren<LockerSubItem>();
			// The grid holds one tile per power-up item in the catalogue, owned or not, so the
			// tile count matches FindItemsByType rather than the player's items.
			Assert.Equal(ItemAgent.FindItemsByType(Item.Type.PowerUpBall).Count, tiles.Length);
			LockerSubItem slamDunk = tiles.Single(t => t.label.text == "SLAM DUNK");
			Assert.Equal("basketball_icon_slamdunk", slamDunk.image.spriteName);
			Assert.True(slamDunk.quantityLabel.enabled);
			Assert.Equal("3", slamDunk.quantityLabel.text);
			// A tile whose item is not held with a positive count hides its quantity label rather
			// than showing 0.
			Assert.False(tiles.Single(t => t.label.text == "MONEY BALL").quantityLabel.enabled);
			// The power-up screen has tiles, so its coming-soon text stays empty.
			Assert.Equal("", Find<LockerSubLogic>().comingSoonText.text);

			// Clicking a tile opens the details popup with that tile's name, description and
			// count.
			slamDunk.SendMessage("OnClick");
			game.Frames(1f);
			LockerDetailsPopup details = Find<LockerDetailsPopup>();
			Assert.Equal("SLAM DUNK", details.title.text);
			Assert.Equal("RUN TO THE KEY AND DUNK.", details.body.text);
			Assert.Equal("3", details.quantityLabel.text);
			Assert.True(Game.Errors.Length == 0, string.Join("\n", Game.Errors));
		}
	}

	[Fact]
	public void OtherLockerTypesShowTheirComingSoonTextOverAnEmptyGrid()
	{
		// One power-up is owned, yet the team-store grid must stay empty.
		using (Game game = Start("[{\"guid\":\"a\",\"item\":10,\"quantity\":3}]"))
		{
			LockerElements();
			game.Frames(1f);
			// LockerView is pushed directly, skipping the menu; the Custom type button then opens
			// the team-store sub screen.
			ViewManager.Push(typeof(LockerView));
			game.Frames(1f);
			TypeButton(Item.Type.Custom).SendMessage("OnClick");
			game.Frames(1f);

			LockerSubLogic logic = Find<LockerSubLogic>();
			Assert.Equal("TEAM STORE", Find<Title>().label.text);
			Assert.StartsWith("Coming Soon!", logic.comingSoonText.text);
			Assert.Equal(0, logic.regularGrid.transform.childCount);
		}
	}

	/// <summary>
	/// Builds one locker with a door, prize icon and quantity badge, the shape used both in the bay
	/// and as the results grid's prefab.
	/// </summary>
	static SpinToWinLocker Locker(GameObject parent, string name)
	{
		GameObject go = Part(parent, name, typeof(Animation));
		SpinToWinLocker locker = go.AddComponent<SpinToWinLocker>();
		locker.door = Part<UISprite>(go, "Door");
		locker.prizeIcon = Part<UISprite>(go, "Icon");
		locker.quantityLabel = Part<UILabel>(go, "Quantity");
		locker.quantityBackground = Part<UISprite>(go, "Badge");
		return locker;
	}

	/// The spin-to-win element: the wheel of slices with its drag and tap triggers, the token counter, and the
	/// bay of lockers whose clips end in the prize's arrival; its intro ends in OnIntroFinished.
	static SpinToWinScreen WheelElement(int slices, int lockers)
	{
		GameObject go = Game.Element("Spin To Win Element", typeof(SpinToWinScreen));
		// The intro clip ends in OnIntroFinished half a second after the element opens.
		Clip(go, "intro", "OnIntroFinished");
		SpinToWinScreen screen = go.GetComponent<SpinToWinScreen>();
		// The ball hangs under "Ball Parent", and both transforms go to the screen.
		GameObject ball = Part(Part(go, "Ball Parent"), "Ball");
		screen.ballParentTransform = ball.transform.parent;
		screen.ballTransform = ball.transform;
		screen.wheelAnimation = ball.AddComponent<SpinToWinWheelAnimation>();
		// The wheel animation starts disabled; the spin trigger holds it as its wheel.
		screen.wheelAnimation.enabled = false;
		// The slice count comes from the caller, for example eight slices named "Slice 0" to
		// "Slice 7".
		screen.ballSlices = Enumerable.Range(0, slices).Select(i => Part<UISprite>(ball, "Slice " + i)).ToArray();
		screen.tapWheelTrigger = Part<SpinToWinTapWheelTrigger>(go, "Tap");
		screen.spinWheelTrigger = Part<SpinToWinSpinWheelTrigger>(go, "Spin");
		screen.spinWheelTrigger.wheel = screen.wheelAnimation;
		screen.spinTokensCounterLabel = Part<UILabel>(go, "Tokens");
		screen.blankPrizeIcon = Part(go, "Blank", typeof(Animation));
		screen.tapIndicator = Part(go, "Tap Indicator", typeof(Animation));
		GameObject bay = Part(go, "Bay");
		// The bay gets one shuffle clip plus one intoLocker clip per locker index, so three
		// lockers get intoLocker0, intoLocker1 and intoLocker2.
		Clip(bay, "shuffleLocker", "OnIntroNewLocker");
		for (int i = 0; i < lockers; i++) Clip(bay, "intoLocker" + i, "OnPrizeAnimationFinished");
		screen.lockerBay = bay.AddComponent<SpinToWinLockerBay>();
		screen.lockerBay.prizeMover = Part<UISprite>(bay, "Prize");
		screen.lockerBay.lockerPanel = Part<UIPanel>(bay, "Panel");
		screen.lockerBay.lockers = Enumerable.Range(0, lockers).Select(i => Locker(bay, "Locker " + i)).ToArray();
		return screen;
	}

	/// What a round that won spin tokens leaves: its score and level, the court, and the round's handler on the
	/// wheel's finish; then it replaces the shooting view with the wheel.
	static void RoundEnds(int tokens, int level)
	{
		// The score carries only the spin tokens won; everything else keeps its default.
		Scorekeeper.score = new Score { spinTokensWon = tokens };
		SPTutorialLogic.activeTutorial = SPTutorialLogic.TutorialType.None;
		// A local court the player can shoot on is selected for the round.
		Broker.SelectedCourt = new Court { id = 900, sp_city = 1, localCanShoot = Court.LocalCanShoot.Yes };
		ShootingGame round = new GameObject("Shooting Game").AddComponent<ShootingGame>();
		round.enabled = false;
		// The shooting game's static level is set by reflection, so prizes can be looked up at
		// that level.
		Game.SetStatic(typeof(ShootingGame), "level", level);
		// Delegate.CreateDelegate binds the round's OnSpinToWinFinished by name, so the wheel's
		// finish reaches this round. A name that does not resolve throws here.
		Game.SetStatic(typeof(SpinToWinScreen), "onFinished", Delegate.CreateDelegate(typeof(Action), round, "OnSpinToWinFinished"));
		// The wheel's view replaces the one named "Shooting".
		ViewManager.Replace(typeof(SpinToWinView), "Shooting");
	}

	static Dictionary<string, string> Analytic(string name)
	{
		// Picks the recorded logEventWithParameters calls with this event name and returns the
		// parameters of the last one. It returns null when none was logged, so a missing event
		// fails at the caller's indexer.
		return FlurryBinding.calls.Where(c => (string)c[0] == "logEventWithParameters" && (string)c[1] == name).Select(c => (Dictionary<string, string>)c[2]).LastOrDefault();
	}

	[Fact]
	public void TwoSpinTokensWinTwoPrizesIntoTheBayAndThePlayersItems()
	{
		// The prize table has one prize at the round's level: every slice holds it.
		using (Game game = Start("[]", ",\"spinToWinPrize\":[{\"id\":100,\"level\":1000,\"item\":10,\"weight\":1,\"quantity\":1}]"))
		{
			// Eight slices and three lockers.
			WheelElement(8, 3);
			GameObject results = Game.Element("Results Element", typeof(ResultsLogic));
			Clip(results, "intro", "OnIntroFinished");
			ResultsLogic logic = results.GetComponent<ResultsLogic>();
			logic.closeButton = Part(results, "Close");
			logic.shootAgainButton = Part(results, "Shoot Again");
			logic.setPowerupButton = Part(results, "Power-up");
			// The results screen lays its lockers three per line, from an inactive locker prefab.
			GameObject screen = Game.Element("Spin To Win Results Screen", typeof(SpinToWinResultsScreen));
			SpinToWinResultsScreen lockers = screen.GetComponent<SpinToWinResultsScreen>();
			lockers.grid = Part<UICenteredGrid>(screen, "Grid");
			lockers.grid.maxPerLine = 3;
			GameObject item = new GameObject("Locker");
			item.active = false;
			lockers.itemPrefab = Host.Prefab("Locker", Locker(item, "Locker").gameObject);
			// ResultsView is blank, so the wheel's finish has a view to open.
			Game.Blanks(typeof(ResultsView));
			game.Frames(1f);
			// Analytics logged during setup are dropped, so Analytic sees only this round's
			// events.
			FlurryBinding.calls.Clear();

			RoundEnds(2, 1000);
			game.Frames(1f);
			// The prize leaves the agent's table only after the first frame has filled the slices;
			// the wins below still come out as this prize.
			SpinToWinPrizeAgent.SpinToWinPrizes.Remove(100);
			SpinToWinScreen wheel = Find<SpinToWinScreen>();
			Assert.All(wheel.ballSlices, s => Assert.Equal("basketball_icon_slamdunk", s.spriteName));
			Assert.Equal("2", wheel.spinTokensCounterLabel.text);
			// The start event carries the token count as the string "2".
			Assert.Equal("2", Analytic("SpinToWin Started")["tokens"]);

			// A 200-pixel drag to the left spins the wheel; after two seconds the tap indicator is
			// up.
			wheel.spinWheelTrigger.SendMessage("OnDrag", new Vector2(-200f, 0f));
			game.Frames(2f);
			Assert.True(wheel.tapIndicator.active);
			// Each tap stops a spin and spends a token, so two taps bring the counter from 2 to 0.
			wheel.tapWheelTrigger.SendMessage("OnPress", true);
			game.Frames(1f);
			wheel.tapWheelTrigger.SendMessage("OnPress", true);
			game.Frames(0.6f);
			SpinToWinLocker first = wheel.lockerBay.lockers[0];
			Assert.Equal("basketball_icon_slamdunk", first.prizeIcon.spriteName);
			// Both wins of item 10 stack in the first locker at quantity 2, so the second locker
			// shows no icon.
			Assert.Equal("2", first.quantityLabel.text);
			Assert.False(wheel.lockerBay.lockers[1].prizeIcon.enabled);
			Assert.Equal("0", wheel.spinTokensCounterLabel.text);

			// Three more seconds let the locker clips and the wheel's finish run through to the
			// results.
			game.Frames(3f);
			Assert.True(Game.Errors.Length == 0, string.Join("\n", Game.Errors));
			// The player ends with two of item 10, sent in a single updateplayeritems request.
			Assert.Equal(2, PlayerItemAgent.GetPlayerItemQuantity(10));
			string sent = game.Requests("profile/updateplayeritems").Single().body;
			Assert.Contains("\"item\":10", sent);
			Assert.Contains("\"quantity\":2", sent);
			Assert.Equal("slamdunk", Analytic("SpinToWin Won")["prize"]);
			Assert.Contains("Spin To Win Results Screen", Game.OpenElements);
			// The results grid shows one locker holding the stacked prize.
			SpinToWinLocker shown = Find<SpinToWinResultsScreen>().grid.GetComponentsInChildren<SpinToWinLocker>().Single();
			Assert.Equal("basketball_icon_slamdunk", shown.prizeIcon.spriteName);
			Assert.Equal("2", shown.quantityLabel.text);
		}
	}

	[Fact]
	public void PrizesPastTheLastLockerShuffleTheBayAndAllReachTheInventory()
	{
		using (Game game = Start("[]"))
		{
			// Two lockers, one token, level 0; no prize table is given, since prizes are added
			// straight to the bay.
			WheelElement(8, 2);
			game.Frames(1f);
			RoundEnds(1, 0);
			game.Frames(1f);

			SpinToWinLockerBay bay = Find<SpinToWinLockerBay>();
			// Four prizes go into two lockers: the third lands past the last locker, and the
			// fourth repeats item 10. Each waits 0.6 seconds so the half-second intoLocker clip
			// ends before the next.
			foreach (int item in new[] { 10, 11, 12, 10 })
			{
				bay.AddPrize(new SpinToWinPrize { item = item, quantity = 1 });
				game.Frames(0.6f);
			}
			// At the end, the second locker holds item 10's slam-dunk icon at quantity 2, and the
			// first shows no quantity label.
			Assert.Equal(new[] { "basketball_icon_freethrow", "basketball_icon_slamdunk" }, bay.lockers.Select(l => l.prizeIcon.spriteName));
			Assert.Equal(new[] { false, true }, bay.lockers.Select(l => l.quantityLabel.enabled));
			Assert.Equal("2", bay.lockers[1].quantityLabel.text);
			// The inventory counts every prize, including those whose lockers were shuffled out:
			// item 10 twice, items 11 and 12 once each.
			Assert.Equal(new[] { 2, 1, 1 }, new[] { 10, 11, 12 }.Select(i => SpinToWinPrizeInventory.itemToQuantity[i]));
			// The bay is idle once the last clip has ended.
			Assert.False(bay.busy);
		}
	}

	[Fact]
	public void TapsCountOnlyOnTheFastWheelAndABlankWinsNothing()
	{
		// The only prize at level 1001 has quantity 0, so each spin wins a blank.
		using (Game game = Start("[]", ",\"spinToWinPrize\":[{\"id\":101,\"level\":1001,\"item\":3,\"weight\":1,\"quantity\":0}]"))
		{
			// The blank prize icon gets a blankPrize clip to play on a blank win.
			Clip(WheelElement(8, 2).blankPrizeIcon, "blankPrize");
			Game.Blanks(typeof(ResultsView));
			game.Frames(1f);
			RoundEnds(2, 1001);
			game.Frames(1f);
			SpinToWinPrizeAgent.SpinToWinPrizes.Remove(101);

			SpinToWinScreen wheel = Find<SpinToWinScreen>();
			// A tap before any drag spends nothing, so the counter stays at 2.
			wheel.tapWheelTrigger.SendMessage("OnPress", true);
			Assert.Equal("2", wheel.spinTokensCounterLabel.text);
			wheel.spinWheelTrigger.SendMessage("OnDrag", new Vector2(-200f, 0f));
			game.Frames(2f);
			// Once the drag has spun the wheel, a tap spends a token and plays the blank prize's
			// clip.
			wheel.tapWheelTrigger.SendMessage("OnPress", true);
			Assert.Equal("1", wheel.spinTokensCounterLabel.text);
			Assert.True(wheel.blankPrizeIcon.animation.IsPlaying("blankPrize"));
			// A blank never goes into the bay, so the bay is not busy.
			Assert.False(wheel.lockerBay.busy);
			wheel.tapWheelTrigger.SendMessage("OnPress", true);
			Assert.Equal("0", wheel.spinTokensCounterLabel.text);
			game.Frames(3f);

			// Nothing was won, so the inventory is empty and no update is sent, yet the results
			// element still opens.
			Assert.Empty(SpinToWinPrizeInventory.itemToQuantity);
			Assert.Empty(game.Requests("profile/updateplayeritems"));
			Assert.Contains("Results Element", Game.OpenElements);
			Assert.True(Game.Errors.Length == 0, string.Join("\n", Game.Errors));
		}
	}

	[Fact]
	public void AGridLeftAtItsDefaultPerLineCountLaysTheTilesInOneCentredRow()
	{
		using (Game game = Start("[]"))
		{
			LockerElements();
			((GameObject)Resources.Load("Elements/LockerSub Element")).GetComponent<LockerSubLogic>().regularGrid.maxPerLine = 0;
			game.Frames(1f);
			ViewManager.Push(typeof(LockerView));
			game.Frames(1f);
			TypeButton(Item.Type.PowerUpBall).SendMessage("OnClick");
			game.Frames(1f);

			Vector3[] tiles = Find<LockerSubLogic>().regularGrid.GetComponentsInChildren<LockerSubItem>().Select(t => t.transform.localPosition).OrderBy(p => p.x).ToArray();
			// With maxPerLine 0, all tiles fall in one row, 200 apart and centred on x = 0. For
			// three tiles, i = 0, 1 and 2 give 200i − 200, that is −200, 0 and 200.
			Assert.Equal(Enumerable.Range(0, tiles.Length).Select(i => 200f * i - 100f * (tiles.Length - 1)), tiles.Select(p => p.x));
			Assert.All(tiles, p => Assert.Equal(0f, p.y));
			Assert.True(Game.Errors.Length == 0, string.Join("\n", Game.Errors));
		}
	}
}
