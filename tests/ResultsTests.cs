/*
 * Tests the screens shown after a round ends and the power-up purchase from the results view.
 * Reflection helpers build view-element prefabs whose public widget fields each get a child
 * object. EndRound puts the agents, player, court and score in place and builds the view stack of
 * map, court and round. It then replaces the round with ResultsView and starts the results flow.
 * Each test stubs server replies with game.Answer, moves time with game.Frames, and presses
 * buttons by sending OnClick. It then checks Game.OpenElements, the widget text and the request
 * bodies from game.Requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Config = ELMERIA.Config;
using Object = UnityEngine.Object;

/// J8: the results flow after a round, its jumbotron screens, the score sent to the server and the buttons
/// that leave it. J9: choosing and buying a power-up from the results view.
public class ResultsTests
{
	/// <summary>
	/// The startsession reply that opens a session for the requests in these rounds.
	/// </summary>
	const string Session = "{\"JSESSIONID\":\"abc\"}";

	/// The agents keep the options and caches of the process's first config: point them at this test's.
	static void FreshAgents()
	{
		// By reflection, each agent's static data option is pointed at the current config's option
		// and the player caches are emptied. This must run before LocalPlayer is set, which is the
		// order EndRound uses.
		Game.SetStatic(typeof(ResultsAgent), "data", Config.GetString("results"));
		Game.SetStatic(typeof(PlayerAgent), "data", Config.GetString("localPlayer"));
		Game.SetStatic(typeof(PlayerAgent), "players", new Dictionary<int, Player>());
		Game.SetStatic(typeof(PlayerAgent), "localPlayerId", 0);
		Game.SetStatic(typeof(PlayerItemAgent), "data", Config.GetString("playerItems"));
		PlayerItemAgent.Clear();
		PlayerAgent.ClearAchievementsAndChallenges();
	}

	/// A view element prefab holding T (and the other components), its widget fields filled.
	static T Prefab<T>(string name, params Type[] more) where T : Component
	{
		// The element gets the extra component types plus T. T is then fetched back and its empty
		// widget fields are filled.
		return Widgets((T)Game.Element(name, more.Append(typeof(T)).ToArray()).GetComponent(typeof(T)));
	}

	/// A prefab that is not a view element (a row or grid item).
	static GameObject Item<T>(string name) where T : Component
	{
		// The prefab is registered under "Items/" plus its name while inactive, with T's widgets
		// filled, so rows or grid items can be made from it.
		GameObject go = Host.Prefab("Items/" + name, new GameObject(name) { active = false });
		Widgets(go.AddComponent<T>());
		return go;
	}

	static Component Add(GameObject parent, string name, Type type)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// A GameObject always has its own Transform and cannot take a second one. When Transform
		// is asked for, the new child's existing transform is returned instead.
		return type == typeof(Transform) ? go.transform : go.AddComponent(type);
	}

	/// Gives each unset widget field of the component (label, sprite, button, table, grid) a child holding one.
	static T Widgets<T>(T c) where T : Component
	{
		// Only public fields whose type derives from Component and that are still null get a child
		// named after the field. Fields already set are left alone, so calling this again changes
		// nothing.
		foreach (FieldInfo f in typeof(T).GetFields())
			if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
				f.SetValue(c, Add(c.gameObject, f.Name, f.FieldType));
		return c;
	}

	/// <summary>
	/// Returns one active object of type T, or null when none exists. Tests use this to read the
	/// screen that is currently open.
	/// </summary>
	static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }

	/// The state a finished round leaves on this court, the results view's elements as the scene holds them,
	/// and the view stack of map, court and round, the round's end replacing the round with the results.
	static void EndRound(Game game, Court court, Score score, Player player, SPTutorialLogic.TutorialType tutorial = 0)
	{
		FreshAgents();
		PlayerAgent.LocalPlayer = player;
		Broker.SelectedCourt = court;
		// On a multiplayer court the leaders are requested up front, so the getleaders reply must
		// already be set before EndRound runs.
		if (court.IsMPCourt) CourtLeadersAgent.RequestLeaders(court);
		Scorekeeper.score = score;
		SPTutorialLogic.activeTutorial = tutorial;
		// The round object is created inactive, so its own update code does not run. It only
		// serves as ShootingGame's static instance, holding the empty achievement and challenge
		// sets.
		ShootingGame round = new GameObject("Shooting Space") { active = false }.AddComponent<ShootingGame>();
		round.completedAchievements = new HashSet<AchievementProgressTracker>();
		round.completedChallenges = new HashSet<ChallengeProgressTracker>();
		Game.SetStatic(typeof(ShootingGame), "instance", round);
		// The game camera gets an empty clip named courtOutro.
		Broker.GameCamera.animation.AddClip(new AnimationClip(), "courtOutro");

		// The map view gets blank elements, so that pushing MPMapView below opens them.
		Game.Blanks(typeof(MPMapView));
		JumbotronLogic jumbotron = Prefab<JumbotronLogic>("Jumbotron Element");
		Add(jumbotron.gameObject, "Background", typeof(ScreenBackground));
		ResultsLogic results = Prefab<ResultsLogic>("Results Element");
		results.closeButton = Add(results.gameObject, "Close", typeof(ResultsCloseButton)).gameObject;
		results.shootAgainButton = Add(results.gameObject, "Shoot Again", typeof(ShootAgainButton)).gameObject;
		results.setPowerupButton = Widgets((SetPowerupButton)Add(results.gameObject, "Set Powerup", typeof(SetPowerupButton))).gameObject;
		Add(results.gameObject, "Advance", typeof(ScreenFlowAdvance));
		ResultsScreen screen = Prefab<ResultsScreen>("Results Screen", typeof(JumbotronScreen));
		// These labels hold format strings. The tests later expect "24" and "Assists: 3", which
		// shows the screen fills in {0}.
		screen.assists.text = "Assists: {0}";
		screen.score.text = "{0}";
		CourtLeadersScreen leaders = Prefab<CourtLeadersScreen>("Court Leaders Screen", typeof(JumbotronScreen));
		leaders.courtLeadersItemPrefab = Item<CourtLeadersItem>("Court Leaders Item");
		leaders.courtLeadersItemPrefab.GetComponent<CourtLeadersItem>().selectedColor = Color.yellow;
		Prefab<JumbotronTeamBackground>("Team Background Screen", typeof(JumbotronScreen));
		Prefab<BecameKingScreenLogic>("Became King Screen", typeof(JumbotronScreen));

		// Steps of 0.2 s let each view change finish. The map is tagged MP, two empty pushes stand
		// for the court and the round, and the round is tagged Shooting. Replace then swaps the
		// Shooting entry for ResultsView.
		game.Frames(1f);
		ViewManager.Push(typeof(MPMapView));
		ViewManager.Tag("MP");
		game.Frames(0.2f);
		ViewManager.Push(new string[0]);
		game.Frames(0.2f);
		ViewManager.Push(new string[0]);
		ViewManager.Tag("Shooting");
		game.Frames(0.2f);
		ViewManager.Replace(typeof(ResultsView), "Shooting");
		game.Frames(0.2f);
		// The results logic is told directly that its intro has finished, and the screens checked
		// in the tests follow from that.
		Find<ResultsLogic>().SendMessage("OnIntroFinished");
		game.Frames(0.1f);
	}

	/// <summary>
	/// A new court is made on each read. Its id 7 matches the court_id in every Score these tests
	/// send.
	/// </summary>
	static Court MPCourt { get { return new Court { id = 7 }; } }

	/// An MP round with no leaders and no new king, run to the end of the first lap (the buttons show).
	static void PlainMPRound(Game game, Player player, string session = Session)
	{
		// Empty leaders and becameKing false keep the flow to the results screen alone. The 5 s
		// wait brings the buttons into view.
		game.Answer("user/useraccount/startsession", session);
		game.Answer("playercourt/getleaders", "{\"leaderIds\":[]}");
		game.Answer("playercourt/shot", "{\"results\":{},\"kingUpdate\":{\"becameKing\":false}}");
		EndRound(game, MPCourt, new Score { court_id = 7 }, player);
		game.Frames(5f);
	}

	[Fact]
	public void MPResultsShowTheScorePostItShowTheNewKingAndCloseToTheMap()
	{
		using (Game game = new Game())
		{
			game.Answer("user/useraccount/startsession", Session);
			// becameKing true with previousKingName Bob leads to the Became King screen checked
			// later.
			game.Answer("playercourt/shot", "{\"results\":{},\"kingUpdate\":{\"becameKing\":true,\"previousKingName\":\"Bob\"}}");
			game.Answer("playercourt/getleaders", "{\"leaderIds\":[]}");
			EndRound(game, MPCourt, new Score { court_id = 7, points = 24, shotsMade = 12, shotsAssisted = 3 },
				new Player { id = 5, player_name = "Me", favorite_team = 3 });

			Assert.Contains("Results Screen", Game.OpenElements);
			Assert.Equal("24", Find<ResultsScreen>().score.text);
			Assert.Equal("Assists: 3", Find<ResultsScreen>().assists.text);
			GameServer.Request shot = game.Requests("playercourt/shot").Single();
			Assert.Contains("\"points\":24", shot.body);
			Assert.Contains("\"court_id\":7", shot.body);
			// The shot's body is kept in the "results" option until the server answers. One second
			// later the option is back to "Empty".
			Assert.Equal(shot.body, (string)Config.GetString("results"));
			game.Frames(1f);
			Assert.Equal("Empty", (string)Config.GetString("results"));
			// Close is not shown during the first pass of screens. The next waits are 4 s to the
			// king screen and another 4 s back to the results.
			Assert.Null(GameObject.Find("Close"));

			game.Frames(4f);
			Assert.Contains("Became King Screen", Game.OpenElements);
			Assert.Equal("Bob", Find<BecameKingScreenLogic>().previousKingLabel.text);
			Assert.Equal("Me", Find<BecameKingScreenLogic>().kingLabel.text);

			game.Frames(4f);
			Assert.Contains("Results Screen", Game.OpenElements);
			Assert.NotNull(GameObject.Find("Shoot Again"));
			GameObject.Find("Close").SendMessage("OnClick");
			game.Frames(1f);
			// Closing returns to exactly the map view's elements and nothing else.
			Assert.Equal(MPMapView.view, Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void CourtLeadersKeepTheLocalPlayerInTheLastRowSelectedWhenHeIsNotAmongThem()
	{
		using (Game game = new Game())
		{
			game.Answer("user/useraccount/startsession", Session);
			// The leaders are player courts 101 to 103, while the local player's court 105 is not
			// among them. The table keeps the first two leaders and puts the local player in the
			// last row with no place number.
			game.Answer("playercourt/getleaders", "{\"players\":[{\"id\":1,\"player_name\":\"Ann\"},{\"id\":2,\"player_name\":\"Bob\"},"
				+ "{\"id\":3,\"player_name\":\"Cy\"},{\"id\":5,\"player_name\":\"Me\"}],\"playerCourts\":[{\"id\":101,\"player\":1,\"court\":7,\"score\":90},"
				+ "{\"id\":102,\"player\":2,\"court\":7,\"score\":80},{\"id\":103,\"player\":3,\"court\":7,\"score\":70},"
				+ "{\"id\":105,\"player\":5,\"court\":7,\"score\":24}],\"leaderIds\":[101,102,103]}");
			game.Answer("playercourt/shot", "{\"results\":{}}");
			EndRound(game, MPCourt, new Score { court_id = 7, points = 24 }, new Player { id = 5, player_name = "Me", favorite_team = 3 });
			// After 4.5 s the flow is on the Court Leaders screen.
			game.Frames(4.5f);

			Assert.Contains("Court Leaders Screen", Game.OpenElements);
			// Rows are sorted by object name so the checks have a fixed order. Only the local
			// player's row is yellow, the colour set on the prefab.
			CourtLeadersItem[] rows = Find<CourtLeadersScreen>().table.GetComponentsInChildren<CourtLeadersItem>().OrderBy(r => r.name).ToArray();
			Assert.Equal(new[] { "1 ANN 90", "2 BOB 80", " ME 24" }, rows.Select(r => r.place.text + " " + r.playerName.text + " " + r.score.text));
			Assert.Equal(new[] { Color.white, Color.white, Color.yellow }, rows.Select(r => r.playerName.color));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void APowerUpBoughtWithCoinsIsSelectedSentAndOfferedNextRoundUntilTheCoinsRunShort()
	{
		using (Game game = new Game())
		{
			// The profile update is answered with an empty object; the test then checks the
			// request that was sent.
			game.Answer("profile/updateplayeritems", "{}");
			Prefab<PowerupOverviewScreen>("Powerup Overview Screen").powerupItemPrefab = Item<PowerupOverviewItem>("Powerup Item");
			Prefab<PowerupDetailsScreen>("Powerup Details Screen").buyButton.gameObject.AddComponent<PowerupBuyButton>();
			Prefab<PowerupPurchaseScreen>("Powerup Purchase Screen").confirmButton.gameObject.AddComponent<PowerupConfirmBuyButton>();
			// The session reply carries two player items: item 2 with quantity 250, which the
			// purchase screen shows as "250 coin", and item 10 with quantity 2.
			PlainMPRound(game, new Player { id = 5, favorite_team = 3 }, "{\"JSESSIONID\":\"abc\",\"playerItems\":["
				+ "{\"id\":1,\"guid\":\"g1\",\"item\":2,\"quantity\":250},{\"id\":2,\"guid\":\"g2\",\"item\":10,\"quantity\":2}]}");

			GameObject.Find("Set Powerup").SendMessage("OnClick");
			game.Frames(0.5f);
			Assert.Contains("Powerup Overview Screen", Game.OpenElements);
			PowerupOverviewItem[] items = Find<PowerupOverviewScreen>().grid.GetComponentsInChildren<PowerupOverviewItem>();
			// The grid shows eight power-ups. Only one shows a quantity, "*2", taken from the two
			// of item 10.
			Assert.Equal(8, items.Length);
			Assert.Equal(new[] { "*2" }, items.Where(i => i.quantityLabel.enabled).Select(i => i.quantityLabel.text));
			GameObject.Find("5fireball").SendMessage("OnClick");
			game.Frames(0.5f);
			Assert.Equal("FIRE BALL", Find<PowerupDetailsScreen>().nameLabel.text);
			Find<PowerupDetailsScreen>().buyButton.SendMessage("OnClick");
			game.Frames(0.5f);
			PowerupPurchaseScreen purchase = Find<PowerupPurchaseScreen>();
			// The price of 140 against the 250 owned allows the purchase, so no denied label is
			// shown yet.
			Assert.Equal("140 coin", purchase.costLabel.text);
			Assert.Equal("250 coin", purchase.youHaveLabel.text);
			Assert.Null(GameObject.Find("deniedLabel"));

			purchase.confirmButton.SendMessage("OnClick");
			game.Frames(0.5f);
			Assert.Equal("1", purchase.quantityLabel.text);
			// Buying leaves 250 - 140 = 110 coins. Item 14 is selected, its icon shows on the Set
			// Powerup button, and both values go out in the update request.
			Assert.Equal("110 coin", purchase.youHaveLabel.text);
			Assert.Equal(14, (int)Config.GetInt("selectedPowerUpItemId"));
			Assert.Equal("basketball_icon_fireball", Find<SetPowerupButton>().powerupIcon.spriteName);
			Assert.True(Find<SetPowerupButton>().powerupIcon.enabled);
			string sent = game.Requests("profile/updateplayeritems").Single().body;
			Assert.Contains("\"item\":14", sent);
			Assert.Contains("\"quantity\":110", sent);
			// With 110 coins, another purchase at 140 is not possible, so the confirm button is
			// gone and the denied label appears.
			Assert.Null(GameObject.Find("confirmButton"));
			Assert.NotNull(GameObject.Find("deniedLabel"));
			// A second press on Set Powerup closes the power-up screens and leaves only the
			// jumbotron and results.
			GameObject.Find("Set Powerup").SendMessage("OnClick");
			game.Frames(0.5f);
			Assert.Equal(new[] { "Jumbotron Element", "Results Screen", "Results Element" }, Game.OpenElements);

			// A new rack that is reset offers item 14 as its power-up ball, so the choice carries
			// over to the next round.
			BallRack rack = new GameObject("Ball Rack").AddComponent<BallRack>();
			game.Frames(0.1f);
			rack.Reset();
			Assert.Equal(14, rack.powerUpBall.item.id);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ClosingAnMPRoundWithoutAFavouriteTeamAsksForOne()
	{
		using (Game game = new Game())
		{
			// The player has no favorite_team, so closing the results should open the
			// favourite-team view, tagged FavoriteTeam.
			Game.Blanks(typeof(TutorialFavoriteTeamView));
			PlainMPRound(game, new Player { id = 5 });

			GameObject.Find("Close").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal(TutorialFavoriteTeamView.view, Game.OpenElements);
			Assert.True(ViewManager.TopHasTag("FavoriteTeam"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void AScoreLeftUnacknowledgedBySomeEarlierRunIsSentAgainOnEnteringMultiplayer()
	{
		using (Game game = new Game())
		{
			game.Answer("user/useraccount/startsession", Session);
			game.Answer("playercourt/shot", "{\"results\":{}}");
			FreshAgents();
			// A registered player with the MP welcome already marked as shown, and a score left in
			// "results", stand for the state an earlier run left behind.
			PlayerAgent.LocalPlayer = new Player { id = 5, registered = true };
			Config.GetBool("mpWelcomeShown").Value = true;
			Config.GetString("results").Set("{\"court_id\":7,\"points\":30}");
			// The MP map space prefab is registered, inactive, for TransitionToMP to load.
			Host.Prefab("Spaces/MP Map Space", new GameObject("MP Map Space") { active = false });
			Game.Blanks(typeof(MPMapView));
			game.Frames(1f);

			GameMode.TransitionToMP();
			game.Frames(1f);
			// The stored body is sent unchanged, and the option is reset to "Empty" once the reply
			// arrives.
			Assert.Equal("{\"court_id\":7,\"points\":30}", game.Requests("playercourt/shot").Single().body);
			Assert.Equal("Empty", (string)Config.GetString("results"));
			// Both lists are sorted because only the set of open elements is compared, not their
			// order.
			Assert.Equal(MPMapView.view.OrderBy(e => e), Game.OpenElements.OrderBy(e => e));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void AFailedTutorialRoundSaysSoAndOffersToShootAgainButNoPowerUp()
	{
		using (Game game = new Game())
		{
			game.Answer("user/useraccount/startsession", Session);
			Prefab<TutorialResultScreen>("Tutorial Result Screen", typeof(JumbotronScreen));
			Prefab<ChallengesScreen>("Challenges Screen", typeof(JumbotronScreen)).itemParents = new Transform[0];
			new GameObject("Shot Clock").AddComponent<ShotClock>();
			// The shot clock is stopped and the challenge list is empty, so the tutorial round
			// ends with no shots and no challenge progress.
			ShotClock.StopClock();
			Broker.currentChallenges = new List<ChallengeProgressTracker>();
			Court court = SPCourtAgent.FindCourtBySPCity(SPCityAgent.FindSPCityByCodeName("sp_tutorial_1"));
			EndRound(game, court, new Score { court_id = court.id }, new Player { id = 5 }, SPTutorialLogic.TutorialType.Shooting);

			Assert.Contains("Tutorial Result Screen", Game.OpenElements);
			Assert.StartsWith("NICE TRY! MAKE THREE BASKETS", Find<TutorialResultScreen>().label.text);
			// A tutorial round posts no score to playercourt/shot.
			Assert.Empty(game.Requests("playercourt/shot"));
			// After 7.5 s the challenges screen is showing and Close is still hidden. 4 s later
			// the tutorial result comes back with Shoot Again but no Set Powerup.
			game.Frames(7.5f);
			Assert.Contains("Challenges Screen", Game.OpenElements);
			Assert.Null(GameObject.Find("Close"));
			game.Frames(4f);
			Assert.Contains("Tutorial Result Screen", Game.OpenElements);
			Assert.NotNull(GameObject.Find("Shoot Again"));
			Assert.Null(GameObject.Find("Set Powerup"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void AFlowWithNoScreenValidAtFirstKeepsCheckingAndShowsOneOnceItIsValid()
	{
		using (Game game = new Game())
		{
			// The intro screen's elements are registered first. With no selected map court the
			// screen is not valid, so the flow shows nothing.
			foreach (string name in TutorialIntroScreen.screen) Game.Element(name);
			Broker.SelectedMapCourt = null;
			game.Frames(1f);
			ViewManager.Push(new string[0], true);
			ViewManager.Tag("JumbotronScreen");
			new GameObject("Court Details Logic", typeof(ScreenFlow)).GetComponent<ScreenFlow>().sequence = new[] { typeof(TutorialIntroScreen) };
			ScreenFlow.Start();
			game.Frames(1f);
			Assert.DoesNotContain("Tutorial Intro Screen", Game.OpenElements);

			// Once a tutorial court is selected, the flow checks again and shows the intro screen
			// within 7 s.
			Broker.SelectedMapCourt = new GameObject("Tutorial Court").AddComponent<SPTutorialCourt>();
			game.Frames(7f);
			Assert.Contains("Tutorial Intro Screen", Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}
}
