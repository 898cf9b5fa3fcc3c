/*
 * Integration tests for the achievement and challenge systems, run on a headless Game harness.
 * Each test boots with Start, builds a round with Round, and fires Messenger events as play would.
 * It ends the round with EndRound, then checks unlocks, coins, analytics calls and the requests
 * sent after OnTransitionToMapStart. Screens are built from blank elements registered with
 * Host.Prefab and opened by a button, ViewManager or the ScreenFlow. The agents, the Broker fields
 * and FlurryBinding.calls are static and shared, so each test must call Start before anything
 * else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// J10 and J11: achievements and challenges progress from the round's events, complete, are saved and synced,
/// and show on their screens. The round is what the shooting scene holds when its countdown ends (ShootingGame
/// awake with its tracker parents, the shot clock) and raises its events through Messenger.
public class ProgressTests
{
	/// Boots with the tracker agents emptied (their data is static) and the session answer given.
	static Game Start(string session = "{\"JSESSIONID\":\"abc\"}")
	{
		Game game = new Game(boot: false);
		// The session answer is registered before PlayerStart.Boot, so it is already in place when
		// boot asks for the session.
		game.Answer("user/useraccount/startsession", session);
		PlayerStart.Boot();
		AchievementProgressTrackerAgent.Clear();
		AchievementUnlockedEventAgent.Clear();
		ChallengeProgressTrackerAgent.Clear();
		SPDivisionPlayerChallengeLevelAgent.Clear();
		// One frame lets boot settle before the test begins.
		game.Frames(1f);
		// Cleared after the boot frame, so Analytic only sees calls made by the test itself.
		FlurryBinding.calls.Clear();
		return game;
	}

	/// The round when its countdown ends: ShootingGame awake (its intro belongs to the round's scene and stays
	/// off), tracker parents, completion sets and clock as its Reset makes them, then the start event. Its shot
	/// events carry no ball: the trackers read it only for challenges and achievements with a ball code.
	static ShootingGame Round(Court court)
	{
		Broker.SelectedCourt = court;
		ShootingGame round = new GameObject("Shooting Game", typeof(ShotClock)).AddComponent<ShootingGame>();
		// The chained assignment disables the ShotClock first and then the ShootingGame, so Unity
		// calls neither component's Update during Frames. The clock is driven by hand in EndRound
		// instead.
		round.enabled = round.GetComponent<ShotClock>().enabled = false;
		round.achievementTrackers = Child(round.gameObject, "Achievement Trackers");
		round.challengeTrackers = Child(round.gameObject, "Challenge Trackers");
		round.completedAchievements = new HashSet<AchievementProgressTracker>();
		round.completedChallenges = new HashSet<ChallengeProgressTracker>();
		// The clock is reset before the start event, so the round begins on a full clock.
		ShotClock.Reset();
		// Events raised from here on are flushed in EndRound, which is why the tests read Analytic
		// only after EndRound.
		Analytics.QueueEvents();
		Messenger.OnShootingGameStart();
		return round;
	}

	/// The clock runs out, the round ends and the results flow starts.
	static void EndRound()
	{
		// Adding minus the remaining time takes the clock to zero. For example, 45 seconds left
		// adds -45.
		ShotClock.AddRawTime(-ShotClock.Seconds);
		Messenger.OnShootingGameEnd();
		Analytics.FlushEvents();
		Messenger.OnResultsFlowStart();
	}

	/// Animation clips of half a second, an event at the end of each given as "clip:Message".
	static Animation Clips(GameObject go, params string[] clips)
	{
		// An existing Animation is reused, so Clips can be called more than once on the same
		// object.
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			// "intro" splits into one part, giving a clip with no event.
			// "introNewChallenge:OnOutroCompleted" splits into a clip name and a message.
			string[] parts = clip.Split(':');
			AnimationClip c = new AnimationClip();
			// The curve stays at 0 from 0 to 0.5 s. That makes the clip last half a second without
			// moving the transform.
			c.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0f)));
			// The event at 0.5 s fires as the clip ends and calls the named method on the object's
			// components.
			if (parts.Length > 1) c.AddEvent(new AnimationEvent { time = 0.5f, functionName = parts[1] });
			animation.AddClip(c, parts[0]);
		}
		return animation;
	}

	static UIAtlas[] Atlas(GameObject parent, params string[] sprites)
	{
		// The displays take an array of atlases, so a single atlas holding the named sprites is
		// returned as a one-element array.
		UIAtlas atlas = Child<UIAtlas>(parent, "Atlas");
		foreach (string s in sprites) atlas.spriteList.Add(new UIAtlas.Sprite { name = s });
		return new[] { atlas };
	}

	static Dictionary<string, string> Analytic(string name)
	{
		// Each logged call is an array holding the event name at [1] and its parameters at [2].
		// Calls without parameters are skipped. The last match wins, and null is returned when
		// none was logged.
		return FlurryBinding.calls.Where(c => c.Length > 2 && (string)c[1] == name).Select(c => (Dictionary<string, string>)c[2]).LastOrDefault();
	}

	[Fact]
	public void APointsAchievementUnlocksInARoundAndShowsUnlockedInTheGrid()
	{
		using (Game game = Start())
		{
			// The in-round popup, in the shooting HUD.
			GameObject hud = new GameObject("Achievement Display");
			hud.active = false;
			AchievementDisplay display = hud.AddComponent<AchievementDisplay>();
			display.badge = Child<UISprite>(hud, "Badge");
			display.trophy = Child<UISprite>(hud, "Trophy");
			display.atlases = Atlas(hud, "achievement_points");
			Clips(hud, "intro", "outro");
			hud.active = true;
			// Coins are read before the round, to check Big Scorer's reward of 50 later.
			int coins = PlayerAgent.LocalPlayer.coins;

			ShootingGame round = Round(new Court { id = 900 });
			// Seven baskets give achievement 1 a progress of 7. That value is checked in the
			// synced trackers and in the detail text at the end of the test.
			for (int i = 0; i < 7; i++) Messenger.OnShotMade(null, TargetTag.Basket);
			// 100 × 3 = 300 points in one round, which unlocks Big Scorer (id 3).
			for (int i = 0; i < 100; i++) Messenger.OnPointsAwarded(3);
			// Half a second matches the intro clip's length, so the popup has finished its intro
			// and is showing its trophy.
			game.Frames(0.5f);
			Assert.True(display.trophy.enabled);
			Assert.Equal("trophy_silver", display.trophy.spriteName);
			Assert.Equal("achievement_points", display.badge.spriteName);
			EndRound();
			game.Frames(0.5f);

			Achievement bigScorer = AchievementAgent.GetAchievementById(3);
			Assert.True(bigScorer.IsUnlocked);
			// Only Big Scorer is completed this round. Achievement 1 stays at 7 of its goal.
			Assert.Equal(new[] { 3 }, round.completedAchievements.Select(t => t.achievement_id));
			Assert.Equal(coins + 50, PlayerAgent.LocalPlayer.coins);
			Assert.Equal("Big Scorer", Analytic("Unlocked Achievement")["name"]);

			// The map transition starts the sync. One frame later each endpoint has exactly one
			// request.
			Messenger.OnTransitionToMapStart();
			game.Frames(1f);
			Assert.Contains("\"achievement_id\":3", game.Requests("playercourt/achievementunlockedevents").Single().body);
			string trackers = game.Requests("playercourt/achievementtrackers").Single().body;
			Assert.Contains("\"achievement_id\":1", trackers);
			Assert.Contains("\"progress\":7", trackers);

			// Profile → Achievements → a filter: its grid of trophies, then a locked one's details.
			foreach (string name in new[] { "Top Border Element", "Bottom Border Element", "Back Button Element" }) Game.Element(name);
			GameObject title = PlayerStart.Blank("Achievements Title Element");
			title.AddComponent<AchievementsTitle>().achievementsUnlockedLabel = Child<UILabel>(title, "Count");
			GameObject filters = PlayerStart.Blank("Achievements Element");
			GameObject trophy = new GameObject("Trophy");
			trophy.active = false;
			AchievementsTrophyItem item = trophy.AddComponent<AchievementsTrophyItem>();
			item.badge = Child<UISprite>(trophy, "Badge");
			item.trophy = Child<UISprite>(trophy, "Trophy");
			item.lockedIcon = Child<UISprite>(trophy, "Locked");
			item.label = Child<UILabel>(trophy, "Label");
			item.atlases = Atlas(trophy, "achievement_points");
			Host.Prefab("Trophy", trophy);
			foreach (AchievementsView.FilterType filter in new[] { AchievementsView.FilterType.MELTANIA, AchievementsView.FilterType.Other })
			{
				Child(filters, filter.ToString(), typeof(UICheckbox), typeof(AchievementsFilterButton)).GetComponent<AchievementsFilterButton>().filter = filter;
				GameObject grid = PlayerStart.Blank("Achievements " + filter + " Grid Element");
				AchievementsGrid trophies = Child<AchievementsGrid>(grid, "Grid");
				trophies.grid = trophies.gameObject.AddComponent<UICenteredGrid>();
				trophies.grid.maxPerLine = 4;
				trophies.filter = filter;
				trophies.achievementsTrophyPrefab = trophy;
				Host.Prefab("Elements/" + grid.name, grid);
			}
			GameObject details = PlayerStart.Blank("Achievements Detail Popup Element");
			AchievementsDetailPopup popup = details.AddComponent<AchievementsDetailPopup>();
			popup.title = Child<UILabel>(details, "Title");
			popup.body = Child<UILabel>(details, "Body");
			popup.badge = Child<UISprite>(details, "Badge");
			popup.lockedIcon = Child<UISprite>(details, "Locked");
			foreach (GameObject e in new[] { title, filters, details }) Host.Prefab("Elements/" + e.name, e);

			new GameObject("Achievements Button", typeof(ProfileViewButton)).GetComponent<ProfileViewButton>().filter = ProfileView.Buttons.Achievements;
			GameObject.Find("Achievements Button").SendMessage("OnClick");
			game.Frames(1f);
			// One achievement is unlocked, and the count label shows it as three digits.
			Assert.Equal("001", GameObject.Find("Count").GetComponent<UILabel>().text);
			GameObject.Find("MELTANIA").SendMessage("OnClick");
			game.Frames(1f);
			AchievementsTrophyItem[] shown = GameObject.Find("Grid").GetComponentsInChildren<AchievementsTrophyItem>();
			Assert.Equal(new[] { "GOLDEN STATE", "PACIFIC CHAMPION" }, shown.OrderBy(t => t.name).Select(t => t.label.text));
			// Both MELTANIA achievements are still locked: the lock icon is shown and the trophy
			// is hidden.
			Assert.All(shown, t => Assert.True(t.lockedIcon.enabled && !t.trophy.enabled));
			GameObject.Find("Other").SendMessage("OnClick");
			game.Frames(1f);
			// Selecting Other closes the MELTANIA grid element and opens the Other one.
			Assert.Contains("Achievements Other Grid Element", Game.OpenElements);
			Assert.DoesNotContain("Achievements MELTANIA Grid Element", Game.OpenElements);
			shown = GameObject.Find("Grid").GetComponentsInChildren<AchievementsTrophyItem>();
			// Items are ordered by object name, so this is the grid's order, not the alphabet.
			Assert.Equal(new[] { "SHARPSHOOTER", "PLAYMAKER", "BIG SCORER", "ALL-STAR", "TOKEN COLLECTOR", "LUCKY", "KING OF THE COURT" },
				shown.OrderBy(t => t.name).Select(t => t.label.text));
			Assert.Equal(new[] { "BIG SCORER" }, shown.Where(t => t.trophy.enabled && !t.lockedIcon.enabled).Select(t => t.label.text));
			Assert.Equal("achievement_points", shown.Single(t => t.trophy.enabled).badge.spriteName);

			shown.Single(t => t.label.text == "SHARPSHOOTER").SendMessage("OnClick");
			game.Frames(1f);
			UILabel body = GameObject.Find("Body").GetComponent<UILabel>();
			// A locked achievement's detail text includes its progress in parentheses, here the 7
			// baskets from the round.
			Assert.Equal("MAKE 100 BASKETS ( 7 ) ", body.text);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ACumulativeAchievementCarriesOverRoundsAndAPerRoundOneStartsAgain()
	{
		using (Game game = Start())
		{
			Court court = new Court { id = 900 };
			// The server's stored tracker gives Token Collector (id 5) a progress of 15.
			game.Answer("playercourt/achievementtrackers", "{\"achievementProgressTrackers\":[{\"id\":41,\"achievement_id\":5,\"progress\":15}]}");
			// Event 90, for achievement 5, is already marked received. Event 91, for achievement
			// 10, is not.
			game.Answer("playercourt/achievementunlockedevents", "{\"achievementUnlockedEvents\":[{\"id\":90,\"achievement_id\":5,\"received\":1},{\"id\":91,\"achievement_id\":10}]}");
			for (int i = 0; i < 3; i++)
			{
				Round(court);
				// 200 points per round stays under Big Scorer's 300. Because that achievement
				// counts one round at a time, 600 over three rounds still never unlocks it.
				Messenger.OnPointsAwarded(200);
				// The rounds award 15, 10 and 10 tokens, so the running total reaches 25 in the
				// second round.
				Messenger.OnSpinTokensAwarded(i == 0 ? 15 : 10);
				EndRound();
				Messenger.OnTransitionToMapStart();
				game.Frames(1f);
			}

			// Token Collector (25 tokens in all) unlocked in the second round; Big Scorer (300 points in one round) never.
			Assert.True(AchievementAgent.GetAchievementById(5).IsUnlocked);
			Assert.False(AchievementAgent.GetAchievementById(3).IsUnlocked);
			// Only cumulative progress is synced.
			string trackers = game.Requests("playercourt/achievementtrackers").Single().body;
			Assert.Contains("\"progress\":15", trackers);
			Assert.DoesNotContain("\"achievement_id\":3", trackers);

			// The server's events: the client's own one acknowledged, a server-made one unlocked and sent back as received.
			List<GameServer.Request> events = game.Requests("playercourt/achievementunlockedevents");
			// There are two event requests. The second carries achievement 10 and not 5.
			Assert.Equal(2, events.Count);
			Assert.Contains("\"achievement_id\":10", events[1].body);
			Assert.DoesNotContain("\"achievement_id\":5", events[1].body);
			Assert.True(AchievementAgent.GetAchievementById(10).IsUnlocked);
			Assert.Empty(Game.Errors);
		}
	}

	/// A session whose stored trackers have completed the given cities (one challenge each).
	static string Completed(params int[] cities)
	{
		// Builds a session answer with one completed tracker per city, using the city number for
		// id, sp_city and guid. For example, Completed(7) yields
		// {"id":7,"challenge":1,"sp_city":7,"guid":"city7","isCompleted":true}.
		return "{\"JSESSIONID\":\"abc\",\"challengeProgressTrackers\":[" + string.Join(",", cities.Select(c =>
			"{\"id\":" + c + ",\"challenge\":1,\"sp_city\":" + c + ",\"guid\":\"city" + c + "\",\"isCompleted\":true}")) + "]}";
	}

	/// The results flow's screen sequence, as ResultsLogic starts it.
	static void Flow(params Type[] sequence)
	{
		ViewManager.Push(new string[0], true);
		ViewManager.Tag("JumbotronScreen");
		// The sequence is set on the new ScreenFlow before the static Start call.
		new GameObject("Results Logic", typeof(ScreenFlow)).GetComponent<ScreenFlow>().sequence = sequence;
		ScreenFlow.Start();
	}

	[Fact]
	public void ACityChallengeCompletesTheCityAndThreeDivisionChallengesFollow()
	{
		// Cities 7 and 8 are already completed, and Golden State's completion in this round is
		// expected to unlock Pacific.
		using (Game game = Start(Completed(7, 8)))
		{
			GameObject hud = new GameObject("Challenge Display");
			hud.active = false;
			ChallengeDisplay display = hud.AddComponent<ChallengeDisplay>();
			display.checkmark = Child<UISprite>(hud, "Check");
			display.icon = Child<UISprite>(hud, "Icon");
			display.debug = Child<UILabel>(hud, "Debug");
			Clips(hud, "intro", "outro");
			hud.active = true;
			// Set before the round, so the round runs in single-player mode.
			Broker.gameMode = Broker.GameMode.SP;
			SPCity city = SPCityAgent.FindSPCityByCodeName("sp_goldenstate");
			SPDivision pacific = SPDivisionAgent.FindSPDivisionBySPCity(city.id);
			Assert.False(pacific.IsUnlocked);

			ShootingGame round = Round(SPCourtAgent.FindCourtBySPCity(city));
			// Ten baskets complete the city's first challenge. The city is not completed until the
			// three assists below.
			for (int i = 0; i < 10; i++) Messenger.OnShotMade(null, TargetTag.Basket);
			game.Frames(0.5f);
			Assert.True(display.checkmark.enabled);
			Assert.Equal("challenges_icon_basket", display.icon.spriteName);
			Assert.False(city.IsCompleted);
			for (int i = 0; i < 3; i++) Messenger.OnAssist(null, TargetTag.Ally);
			Assert.True(city.IsCompleted);
			Assert.True(pacific.IsUnlocked);
			Assert.Equal(city.id, round.completedCity);
			// Both city challenges are in the round's completion set, and the city is recorded as
			// completed.
			Assert.Equal(2, round.completedChallenges.Count);
			Assert.True(AchievementAgent.GetAchievementById(8).IsUnlocked);
			// The seed is fixed before EndRound, so any random choice made while the round ends
			// repeats from run to run.
			UnityEngine.Random.seed = 11;
			EndRound();
			Assert.Equal("sp_goldenstate", Analytic("City Completed")["city"]);

			List<ChallengeProgressTracker> issued = ChallengeProgressTrackerAgent.FindTrackersBySPDivision(pacific);
			// Three different challenges are issued, each at level 0 with its base target and base
			// coins.
			Assert.Equal(3, issued.Select(t => t.challenge).Distinct().Count());
			foreach (ChallengeProgressTracker t in issued)
			{
				Assert.Equal(0, t.level);
				Assert.Equal(t.Challenge.param0_base, t.param0);
				Assert.Equal(t.Challenge.coins_base, t.coins);
			}

			// The challenges screen: the city's two challenges checked, then swapped for division challenges.
			Game.Element("Team Background Screen");
			GameObject screen = PlayerStart.Blank("Challenges Screen");
			ChallengesScreen challenges = screen.AddComponent<ChallengesScreen>();
			challenges.itemParents = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				challenges.itemParents[i] = Child(screen, "Slot " + i).transform;
				ChallengeItem item = Child<ChallengeItem>(challenges.itemParents[i].gameObject, "Item");
				item.label = Child<UILabel>(item.gameObject, "Label");
				item.icon = Child<UISprite>(item.gameObject, "Icon");
				item.check = Child(item.gameObject, "Check", typeof(Animation));
				item.coins = Child<UILabel>(item.gameObject, "Coins");
				item.swapText = Child<UILabel>(item.gameObject, "Swap");
				// When introNewChallenge ends, its event calls OnOutroCompleted on the item.
				Clips(item.gameObject, "introNewChallenge:OnOutroCompleted");
			}
			Host.Prefab("Elements/Challenges Screen", screen);
			Flow(typeof(ChallengesScreen));
			// At 0.2 s the half-second clips have not ended. The items still show the city's
			// challenges, checked, with coins hidden.
			game.Frames(0.2f);
			ChallengeItem[] items = GameObject.Find("Challenges Screen(Clone)").GetComponentsInChildren<ChallengeItem>();
			Assert.Equal(new[] { "MAKE 10 BASKETS", "MAKE 3 ASSISTS" }, items.Select(i => i.label.text));
			Assert.All(items, i => Assert.True(i.check.active));
			Assert.All(items, i => Assert.False(i.coins.gameObject.active));
			game.Frames(1f);
			// The two slots take the first two new challenges, in whichever order their animations end.
			Assert.Equal(new[] { "EARN 2 SPIN TOKENS 10", "MAKE 3 ASSISTS 10" }, items.Select(i => i.label.text + " " + i.coins.text).OrderBy(x => x));
			Assert.All(items, i => Assert.True(i.coins.gameObject.active && !i.check.active));

			Messenger.OnTransitionToMapStart();
			game.Frames(1f);
			// Splitting on "\"guid\"" gives one more piece than there are occurrences, so Length -
			// 1 counts the trackers sent: 3 + 2.
			Assert.Equal(3 + 2, game.Requests("playercourt/challengetrackers").Single().body.Split("\"guid\"").Length - 1);
			// Counted the same way: three division levels are sent, each at level 0.
			Assert.Equal(3, game.Requests("playercourt/divisionchallengelevel").Single().body.Split("\"level\":0").Length - 1);

			// The division's view from the map lists its three challenges.
			Game.Element("Jumbotron Element");
			Game.Element("SP Division Challenge Element", typeof(SPDivisionViewLogic));
			GameObject list = PlayerStart.Blank("SP Division Challenge Screen");
			SPDivisionChallengeScreen division = list.AddComponent<SPDivisionChallengeScreen>();
			division.challengeLabels = Enumerable.Range(0, 3).Select(i => Child<UILabel>(list, "Label " + i)).ToArray();
			division.challengeIcons = Enumerable.Range(0, 3).Select(i => Child<UISprite>(list, "Icon " + i)).ToArray();
			Host.Prefab("Elements/SP Division Challenge Screen", list);
			// The division is set on the static field before the view is pushed.
			SPDivisionViewLogic.spDivision = pacific;
			ViewManager.Push(typeof(SPDivisionChallengeView));
			game.Frames(0.5f);
			// OnIntroFinished is sent by hand, and the screen is checked half a second after it.
			GameObject.Find("SP Division Challenge Element(Clone)").SendMessage("OnIntroFinished");
			game.Frames(0.5f);
			// The icons must follow the order in which the trackers were issued.
			Assert.Equal(issued.Select(t => "challenges_icon_" + t.Challenge.icon),
				GameObject.Find("SP Division Challenge Screen(Clone)").GetComponentsInChildren<UISprite>().Select(i => i.spriteName));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void DivisionChallengesOnceCompletedAreIssuedAgainAtTheNextLevel()
	{
		// Cities 6, 7 and 8 start completed, so every round is played on city 6's court.
		using (Game game = Start(Completed(6, 7, 8)))
		{
			Broker.gameMode = Broker.GameMode.SP;
			SPDivision pacific = SPDivisionAgent.FindSPDivisionByName("Pacific");
			int coins = PlayerAgent.LocalPlayer.coins, won = 0;
			for (int i = 0; i < 4; i++)
			{
				ShootingGame round = Round(SPCourtAgent.FindCourtBySPCity(6));
				// Forty of each shot type, plus the points and tokens below, are enough to
				// complete the open division challenges every round.
				for (int n = 0; n < 40; n++)
				{
					Messenger.OnShotMade(null, TargetTag.Basket);
					Messenger.OnAssist(null, TargetTag.Ally);
					Messenger.OnHitActive(null, TargetTag.Background1);
				}
				Messenger.OnPointsAwarded(1000);
				Messenger.OnSpinTokensAwarded(20);
				// Rewards are summed before EndRound, while the completion sets still hold this
				// round's trackers.
				won += round.completedChallenges.Sum(t => t.coins) + round.completedAchievements.Sum(t => t.Achievement.coins);
				EndRound();
				List<ChallengeProgressTracker> open = ChallengeProgressTrackerAgent.FindTrackersBySPDivision(pacific);
				Assert.Equal(3, open.Select(t => t.challenge).Distinct().Count());
				// A reissued challenge's target is base plus level times increment, truncated to
				// an int. For example, base 10, increment 5 and level 2 give 20.
				Assert.All(open, t => Assert.Equal((int)(t.Challenge.param0_base + t.level * t.Challenge.param0_level_increment), t.param0));
				Assert.All(open, t => Assert.Equal((int)(t.Challenge.coins_base + t.level * t.Challenge.coins_level_increment), t.coins));
				// By the fourth round at least one challenge has been reissued above level 0.
				if (i == 3) Assert.Contains(open, t => t.level > 0);
				Messenger.OnTransitionToMapStart();
				game.Frames(0.5f);
			}
			Assert.True(won > 0);
			// The player's coins grow by exactly the sum of the rewards for every challenge and
			// achievement completed.
			Assert.Equal(coins + won, PlayerAgent.LocalPlayer.coins);
			Assert.Empty(Game.Errors);

			// Another player's login forgets the stored progress, so the next session asks the server for all of it.
			Assert.False(ChallengeProgressTrackerAgent.SendProgressTrackersFromServer());
			PlayerAgent.ClearAchievementsAndChallenges();
			Assert.True(ChallengeProgressTrackerAgent.SendProgressTrackersFromServer());
			Assert.True(AchievementProgressTrackerAgent.SendProgressTrackersFromServer());
			Assert.True(AchievementUnlockedEventAgent.SendUnlockedEventsFromServer());
			Assert.True(SPDivisionPlayerChallengeLevelAgent.SendSPDivisionPlayerChallengeLevelFromServer());
		}
	}
}
