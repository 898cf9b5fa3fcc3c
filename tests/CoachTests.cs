/*
 * Tests the coach's plays and the ball rack within a started round. Each test calls plays through
 * Call, or waits for one through WaitForAlly, then shoots balls through RoundScene and makes them
 * collide with or trigger the targets. It checks the shot clock, the rack's queue of code names,
 * the BallRackDisplay sprites and the Scorekeeper counts. All of these are read through static
 * members, so a test sees only the round it started. The 0.6 s waits after rack changes give the
 * display time to settle before its sprites are read or the next ball is shot.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// J5: the coach's plays of teammates and defenders in a round, assists and steals with the ball rack and its
/// display, the pushed power-up ball, and the power-up effects on a make and powerdown effects on a miss.
public class CoachTests
{
	[Fact]
	public void AnAssistAndAStealChangeClockRackAndScoreAndAPushedPowerUpTakesTheFrontBall()
	{
		// Own runs in setup, so the rack display is built knowing the player holds two of the
		// selected power-up item.
		using (Game game = RoundScene.Start(setup: g => Own(14, 2)))
		{
			BallRackDisplay display = RoundScene.Find<BallRackDisplay>();
			Assert.Equal(new[] { "basketball_icon_fireball", "2" }, new[] { display.powerUpBall.spriteName, display.powerUpBallCount.text });
			AllyTarget ally = WaitForAlly(game);
			float clock = ShotClock.Seconds;
			Host.Collide(ally.gameObject, RoundScene.Shoot().gameObject);
			// Hitting the teammate with a shot adds one second to the clock. Assert.Equal compares
			// to two decimal places.
			Assert.Equal(clock + 1f, ShotClock.Seconds, 2);
			// The assist puts a fastbreak ball in the last of the five rack slots.
			Assert.Equal(new[] { "common", "common", "common", "common", "fastbreak" }, Rack());
			Assert.Equal("basketball_icon_fastbreak", display.ballPositions[4].spriteName);
			// An assist counts toward the streak but scores no points.
			Assert.Equal(new[] { 1, 1, 0 }, new[] { Scorekeeper.score.shotsAssisted, Scorekeeper.score.streakUnits, Scorekeeper.score.points });
			// The spare ball sprite shows while the rack changes and is hidden again within 0.6 s.
			Assert.True(display.ballExtra.enabled);
			game.Frames(0.6f);
			Assert.False(display.ballExtra.enabled);
			// The teammate is destroyed after the assist. Unity's == reports a destroyed object as
			// null.
			Assert.True(ally == null);

			OpponentTarget defender = Call(Coach.defendPassPlay)[0];
			clock = ShotClock.Seconds;
			Host.Collide(defender.gameObject, RoundScene.Shoot().gameObject);
			// A steal costs 3 s and puts a powerdown ball at the front of the rack, whose icon the
			// display's first slot takes.
			Assert.Equal(clock - 3f, ShotClock.Seconds, 2);
			Assert.Equal(Item.Type.PowerDownBall, BallRack.Instance.ballQueue[0].item.type);
			Assert.Equal(BallRack.Instance.ballQueue[0].icon, display.ballPositions[0].spriteName);
			Assert.Equal(1, Scorekeeper.score.shotsStolen);

			RoundScene.Find<PushPowerUpButton>().SendMessage("OnClick");
			// A power-up cannot be pushed while a powerdown is at the front.
			Assert.Equal(Item.Type.PowerDownBall, BallRack.Instance.ballQueue[0].item.type);
			game.Frames(0.6f);
			// Missing the powerdown clears the front, so the next push takes effect.
			RoundScene.Miss(RoundScene.Shoot());
			RoundScene.Find<PushPowerUpButton>().SendMessage("OnClick");
			Assert.Equal("fireball", Rack()[0]);
			// The fireball takes the front slot, the displaced common ball shows on the spare
			// sprite, and the owned count drops from 2 to 1.
			Assert.Equal(new[] { "basketball_icon_fireball", "basketball_icon_common", "1" }, new[] { display.ballPositions[0].spriteName, display.ball0Extra.spriteName, display.powerUpBallCount.text });
			// The push spends the item from the player's stock as well as from the display count.
			Assert.Equal(1, PlayerItemAgent.GetPlayerItemQuantity(14));
			game.Frames(0.6f);
			Assert.False(display.ball0Extra.enabled);
			Assert.Equal("fireball", RoundScene.Shoot().spec.item.code_name);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void PowerUpBallsBurnFreezeAndClearDefendersFillTheRackAndRunToTheKey()
	{
		using (Game game = RoundScene.Start())
		{
			OpponentTarget defender = Call(Coach.defendZonePlay)[0];
			Ball fire = RoundScene.ShootPowerUp(game, "fireball");
			Host.Trigger(defender.gameObject, fire.gameObject);
			game.Frames(0.1f);
			// The fire ball burns the defender away and stays in play.
			Assert.True(defender == null && fire.IsLive);

			defender = Call(Coach.defendPassPlay)[0];
			RoundScene.Make(RoundScene.ShootPowerUp(game, "iceball"));
			Vector3 frozen = defender.transform.position;
			// The iceball holds the defender in place for at least 2.5 s, and it moves again by
			// 3.5 s.
			game.Frames(2.5f);
			Assert.Equal(frozen, defender.transform.position);
			game.Frames(1f);
			Assert.NotEqual(frozen, defender.transform.position);

			RoundScene.Make(RoundScene.ShootPowerUp(game, "freethrow"));
			game.Frames(0.1f);
			Assert.True(defender == null);
			// Twenty new plays bring no defenders back after the freethrow.
			for (int i = 0; i < 20; i++) Coach.Instance.NewPlay();
			Assert.Empty(Coach.Instance.GetComponentsInChildren<OpponentTarget>());

			RoundScene.Make(RoundScene.ShootPowerUp(game, "allstar"));
			// The allstar ball fills every rack slot with power-up balls.
			Assert.All(BallRack.Instance.ballQueue, b => Assert.Equal(Item.Type.PowerUpBall, b.item.type));
			game.Frames(0.6f);
			Assert.Equal(BallRack.Instance.ballQueue.Select(b => b.icon), RoundScene.Find<BallRackDisplay>().ballPositions.Select(s => s.spriteName));

			int points = Scorekeeper.score.points;
			RoundScene.Make(RoundScene.ShootPowerUp(game, "slamdunk"));
			// Its bonus of 2 and a three doubled in the all-star streak; then the shooter runs to the free-throw spot.
			Assert.Equal(points + 2 + 3 * 2, Scorekeeper.score.points);
			game.Frames(2f);
			Assert.Equal(4.5f, Broker.GameCamera.transform.position.x, 2);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void PowerdownBallsMissedCostTimeCallAZoneFoulTheTeammatesHogTheRackAndComeBack()
	{
		// The rack's slots sit 40 apart, the spare sprite past them.
		using (Game game = RoundScene.Start(setup: g =>
		{
			// The prefab is changed in setup, before the round creates its rack display from it.
			BallRackDisplay rack = ((GameObject)Resources.Load("Elements/Shooting Element")).GetComponent<BallRackDisplay>();
			for (int i = 0; i < 5; i++) rack.ballPositions[i].transform.localPosition = new Vector3(40f * i, 0f, 0f);
			rack.ballExtra.transform.localPosition = new Vector3(240f, 0f, 0f);
		}))
		{
			float clock = ShotClock.Seconds;
			MissPowerdown(game, "charge");
			// The charge costs 3 s, plus the 0.6 s that MissPowerdown waits before shooting. The
			// comparison is to one decimal place.
			Assert.Equal(clock - 3f - 0.6f, ShotClock.Seconds, 1);

			Call(Coach.assistZonePlay);
			MissPowerdown(game, "foul");
			game.Frames(0.1f);
			// The foul removes the teammates, and twenty new plays bring none back.
			Assert.Empty(Coach.Instance.GetComponentsInChildren<AllyTarget>());
			for (int i = 0; i < 20; i++) Coach.Instance.NewPlay();
			Assert.Empty(Coach.Instance.GetComponentsInChildren<AllyTarget>());

			MissPowerdown(game, "zonedefense");
			// Zone defense puts three defenders on the court.
			Assert.Equal(3, Coach.Instance.GetComponentsInChildren<OpponentTarget>().Length);

			MissPowerdown(game, "ballhog");
			// The ball hog leaves three balls in the rack.
			Assert.Equal(3, BallRack.Instance.ballQueueLength);
			game.Frames(0.6f);
			// The two emptied slots move to 240, the spare sprite's place, while the three filled
			// slots stay at 0, 40 and 80.
			Assert.Equal(new[] { 0f, 40f, 80f, 240f, 240f }, RoundScene.Find<BallRackDisplay>().ballPositions.Select(s => s.transform.localPosition.x));

			MissPowerdown(game, "airball");
			Assert.Equal("airball", Rack()[0]);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ASecondRoundHasTheSameNumberOfTargetSlots()
	{
		// An empty sequence in setup leaves the Results flow with no screens to show.
		using (Game game = RoundScene.Start(setup: g => Game.Element("Results Element", typeof(ScreenFlow)).GetComponent<ScreenFlow>().sequence = new Type[0]))
		{
			// Forty seconds of frames run the first round out.
			game.Frames(40f);
			RoundScene.Clip(Broker.GameCamera, "courtOutro", 1f);
			Game.Blanks(typeof(TutorialFavoriteTeamView));
			new GameObject("Close", typeof(ResultsCloseButton)).SendMessage("OnClick");
			game.Frames(2f);
			new GameObject("Shoot", typeof(CourtDetailsShootButton)).SendMessage("OnClick");
			game.Frames(10f);
			// Six assist plays are called, but the court holds only three targets, each at its own
			// x.
			for (int i = 0; i < 6; i++) Coach.Instance.CallPlay(Coach.assistZonePlay);
			Assert.Equal(3, Coach.Instance.GetComponentsInChildren<TrackedTarget>().Select(t => t.transform.position.x).Distinct().Count());
			Assert.Equal(3, Coach.Instance.GetComponentsInChildren<TrackedTarget>().Length);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ARoundStartsWithoutBallSelectorLoot()
	{
		// This private static field holds the ball selector loot the boot received.
		var field = typeof(BallSelectorLootAgent).GetField("ballSelectorLootsByType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		object loot = null;
		try
		{
			// The loot the boot received is taken away before the round's rack starts.
			using (Game game = RoundScene.Start(setup: g => { loot = field.GetValue(null); field.SetValue(null, Activator.CreateInstance(loot.GetType())); }))
			{
				Assert.Equal(new[] { "common", "common", "common", "common", "common" }, Rack());
				Assert.Empty(Game.Errors);
			}
		}
		finally { if (loot != null) field.SetValue(null, loot); }
	}

	[Fact]
	public void APooledBallTakenAgainForACommonBallLosesThePowerUpTexture()
	{
		using (Game game = RoundScene.Start())
		{
			// Naming a 1x1 texture "fire" lets the ball's material be told apart from the common
			// basketball texture.
			BallTypes.ballSpecs.Values.First(b => b.item.code_name == "fireball").texture = new Texture2D(1, 1) { name = "fire" };
			Ball fire = RoundScene.ShootPowerUp(game, "fireball");
			Assert.Equal("fire", fire.model.material.mainTexture.name);
			// The fire ball expires last, so the next shot takes it from the pool.
			game.Frames(4f);
			Ball ball = RoundScene.Shoot();
			// The same pooled ball object comes back for a common ball, and its texture must be
			// reset to the basketball texture.
			Assert.Same(fire, ball);
			Assert.Equal("basketball", ball.model.material.mainTexture.name);
			Assert.Empty(Game.Errors);
		}
	}

	/// The player owns this many power-up balls of the item and has it selected for the round.
	static void Own(int item, int quantity)
	{
		// Clearing the items first leaves only this item owned.
		PlayerItemAgent.Clear();
		PlayerItemAgent.AddItem(item, quantity);
		ELMERIA.Config.GetInt("selectedPowerUpItemId").Value = item;
	}

	/// <summary>
	/// The rack's queue as item code names, front first.
	/// </summary>
	static string[] Rack() { return BallRack.Instance.ballQueue.Select(b => b.item.code_name).ToArray(); }

	/// Runs the round until its plays bring a teammate.
	static AllyTarget WaitForAlly(Game game)
	{
		while (Coach.Instance.GetComponentsInChildren<AllyTarget>().Length == 0 && !ShotClock.IsExpired) game.Frames(0.2f);
		// First throws if the clock ran out before a teammate appeared, which fails the test.
		return Coach.Instance.GetComponentsInChildren<AllyTarget>().First();
	}

	static OpponentTarget[] Call(Coach.Play play)
	{
		// Returns the defenders standing under the coach once the play is called, including any
		// left from earlier plays.
		Coach.Instance.CallPlay(play);
		return Coach.Instance.GetComponentsInChildren<OpponentTarget>();
	}

	/// The powerdown ball comes to the front of the rack, as a steal puts it, is shot and missed.
	static void MissPowerdown(Game game, string codeName)
	{
		// First throws if no ball spec has this code name.
		BallRack.Instance.AwardPowerdown(BallTypes.ballSpecs.Values.First(b => b.item.code_name == codeName));
		game.Frames(0.6f);
		RoundScene.Miss(RoundScene.Shoot());
	}
}
