/*
 * Four test classes check game services through the Game harness, most of them without booting:
 * effect events played as sounds, analytics calls recorded by the binding, asset bundles served
 * from the harness's answers folder, and notification calls captured by Host.AndroidCalls. Static
 * state that outlives a Game, such as the conduit's subsystem list, the analytics session flag and
 * the recorded binding calls, is reset at the start of the test that depends on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;
using Config = ELMERIA.Config;

/// J23: effect events play the best matching sound response on an audio layer, honouring the music and sound
/// switches.
public class SoundTests
{
	internal static SoundEffectsSubsystem.SoundResponse Response(EffectEvent.Type type, string tag, string clip, bool music = false, int min = 0, int max = 0, int layer = 0)
	{
		// Music responses also loop, and min and max default to 0.
		return new SoundEffectsSubsystem.SoundResponse { type = type, tag = tag, clip = new AudioClip { name = clip }, isMusic = music, loop = music, minValue = min, maxValue = max, layer = layer };
	}

	/// The subsystem as the scene holds it, woken once its responses are set; the earlier tests' are forgotten.
	internal static GameObject Subsystem(params SoundEffectsSubsystem.SoundResponse[] responses)
	{
		// A fresh list drops subsystems registered by earlier tests.
		Game.SetStatic(typeof(EffectsConduit), "subsystems", new List<EffectsSubsystem>());
		// The object stays inactive so the private responses list is set by reflection before the
		// component wakes on activation.
		GameObject go = new GameObject("Sound Effects") { active = false };
		SoundEffectsSubsystem s = go.AddComponent<SoundEffectsSubsystem>();
		typeof(SoundEffectsSubsystem).GetField("soundResponses", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(s, responses.ToList());
		go.active = true;
		return go;
	}

	/// The clips each audio layer of the object played.
	static string[] Played(GameObject go)
	{
		// Each AudioSource gives one entry with its clips joined by "+", and an empty string when
		// it played nothing.
		return go.GetComponents<AudioSource>().Select(a => string.Join("+", Host.Played(a).Select(c => c.name))).ToArray();
	}

	[Fact]
	public void MadeShotPlaysItsResponseUnlessSoundIsOffOrTheSubsystemIsGone()
	{
		using (Game game = new Game(boot: false))
		{
			// Two Made responses: the "basketball" tag picks swish.
			GameObject sounds = Subsystem(Response(EffectEvent.Type.Made, "basketball", "swish"), Response(EffectEvent.Type.Made, "FireBall", "roar"));
			GameObject basket = new GameObject("Basket");
			EffectsConduit.TriggerEvent(basket, EffectEvent.Type.Made, "basketball");
			Assert.Equal(new[] { "swish" }, Played(basket));
			// With sound effects off, the same event adds no clip.
			Config.GetBool("playSfx").Value = false;
			EffectsConduit.TriggerEvent(basket, EffectEvent.Type.Made, "basketball");
			Assert.Equal(new[] { "swish" }, Played(basket));
			Config.GetBool("playSfx").Value = true;
			// The destroy takes effect only after a frame; after that the event plays nothing
			// more.
			UnityEngine.Object.Destroy(sounds);
			game.Frames(0.1f);
			EffectsConduit.TriggerEvent(basket, EffectEvent.Type.Made, "basketball");
			Assert.Equal(new[] { "swish" }, Played(basket));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ResponsesMatchByTagThenValueRangeOnTheirLayerUntilStopped()
	{
		using (Game game = new Game(boot: false))
		{
			// Empty-tag responses act as fallbacks; clang plays on layer 2 and the music response
			// on layer 0.
			Subsystem(Response(EffectEvent.Type.Hit, "", "thud"), Response(EffectEvent.Type.Hit, "Rim", "clang", layer: 2),
				Response(EffectEvent.Type.Streaked, "", "cheer"), Response(EffectEvent.Type.Streaked, "", "roar", min: 3, max: 5),
				Response(EffectEvent.Type.Visible, "Main", "theme", music: true));
			GameObject court = new GameObject("Court");
			EffectsConduit.TriggerEvent(court, EffectEvent.Type.Hit, "Rim");
			EffectsConduit.TriggerEvent(court, EffectEvent.Type.Hit, "Net");
			// Rim plays clang on layer 2 and Net falls back to thud on layer 0, while layer 1
			// stays empty.
			Assert.Equal(new[] { "thud", "", "clang" }, Played(court));

			GameObject crowd = new GameObject("Crowd");
			// Value 4 lies in 3 to 5 and picks roar; value 9 lies outside it and falls back to
			// cheer.
			EffectsConduit.TriggerEvent(crowd, EffectEvent.Type.Streaked, "", 4);
			EffectsConduit.TriggerEvent(crowd, EffectEvent.Type.Streaked, "", 9);
			EffectsConduit.TriggerEvent(crowd, EffectEvent.Type.Visible, "Main");
			Assert.Equal(new[] { "roar+cheer+theme" }, Played(crowd));
			AudioSource music = crowd.GetComponent<AudioSource>();
			Assert.True(music.isPlaying && music.loop);
			// Stopping layer 0 halts the looping theme.
			SoundEffectsSubsystem.StopEffects(crowd, 0);
			Assert.False(music.isPlaying);
			Assert.Empty(Game.Errors);
		}
	}
}

/// J24: analytics events reach the Flurry binding; queued events wait for the flush; pause ends the session.
public class AnalyticsTests
{
	[Fact]
	public void QueuedEventIsHeldUntilFlushedAndPauseEndsTheSession()
	{
		using (Game game = new Game(boot: false))
		{
			// Flushing first empties any queue an earlier test left, before the session flag and
			// recorded calls are reset.
			Analytics.FlushEvents();
			Game.SetStatic(typeof(Analytics), "sessionRunning", false);
			Config.GetString("flurryAndroidAPIKey").Set("KEY-1");
			FlurryBinding.calls.Clear();
			// While queueing, the triggered and untriggered events are held back, so only the
			// session start is recorded.
			Analytics.QueueEvents();
			Analytics.TriggerEvent("Shooting", new Dictionary<string, string> { { "court", "Local" } }, false);
			Analytics.UntriggerEvent("Shooting");
			Assert.Equal(new[] { "startSession KEY-1" }, Calls());
			// The flush sends the held event; the pause ends the session, and SetName then starts
			// a new one before the user ID is set.
			Analytics.FlushEvents();
			Analytics.TriggerEvent("Results", true);
			Host.Pause(true);
			Analytics.SetName("player-1");
			Host.Quit();
			Assert.Equal(new[] { "startSession KEY-1", "logEventWithParameters Shooting court=Local False", "logEvent Results True", "EndSession",
				"startSession KEY-1", "setUserID player-1", "EndSession" }, Calls());
		}
	}

	static string[] Calls()
	{
		// Arguments are joined with spaces, and a dictionary becomes comma-joined key=value pairs,
		// as in "logEventWithParameters Shooting court=Local False".
		return FlurryBinding.calls.Select(c => string.Join(" ", c.Select(a => a is Dictionary<string, string> d ? string.Join(",", d.Select(p => p.Key + "=" + p.Value)) : a + ""))).ToArray();
	}
}

/// J25: the server's bundles result downloads each bundle and its catalog's assets load from it.
public class BundleTests
{
	/// Writes a bundle (a zip of text assets plus its catalog) where the server answers its URL.
	static void Bundle(Game game, string name, string asset, string text)
	{
		// The tests expect this path to be served as "1.0/Android/DXT/<name>.assetbundle".
		string file = Path.Combine(game.answers, ClientVersion.GetMajorMinor(), "Android", ClientVersion.GetTextureFormat(), name + ".assetbundle");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// ZipFile.Open in Create mode fails when the file exists, so an earlier copy is removed
		// first.
		File.Delete(file);
		// Two entries: the asset's own text, and "catalog.txt" listing the asset's path.
		using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
			foreach (string[] a in new[] { new[] { asset, text }, new[] { "catalog", asset } })
				using (StreamWriter w = new StreamWriter(zip.CreateEntry(a[0] + ".txt").Open())) w.Write(a[1]);
	}

	static string Bundles(Game game, string name, int version)
	{
		return "{\"bundles\":[{\"name\":\"" + name + "\",\"version\":" + version + ",\"url\":\"http://127.0.0.1:" + game.server.port + "/\"}]}";
	}

	static string Text(string path)
	{
		// Returns null when nothing loads or the result is not a TextAsset.
		TextAsset asset = ResourcesAgent.Load(path) as TextAsset;
		return asset == null ? null : asset.text;
	}

	[Fact]
	public void ServedBundleAnswersItsListedAssets()
	{
		using (Game game = new Game(boot: false))
		{
			Bundle(game, "promo-j25", "Promotions/J25 Court", "from the bundle");
			// The bundle list is answered before Boot, so the first boot downloads the bundle
			// once.
			game.Answer("get_version", Bundles(game, "promo-j25", 1));
			PlayerStart.Boot();
			game.Frames(2f);
			Assert.Single(game.Requests("1.0/Android/DXT/promo-j25.assetbundle"));
			Assert.True(ResourcesAgent.BundleIsCurrent("promo-j25"));
			Assert.Equal("from the bundle", Text("Promotions/J25 Court"));
			// Assets not listed in the catalog still load as before.
			Assert.Equal("1.0", Text("Build/version"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void MissingBundleIsFetchedAgainWhenAskedForAndANewerVersionReplacesIt()
	{
		using (Game game = new Game())
		{
			game.Answer("user/useraccount/startsession", "{}");
			// The bundle is listed before its file exists, so the first download finds nothing and
			// the asset stays missing.
			game.Answer("news", Bundles(game, "promo-j25b", 1));
			new WebRequest("news").Submit();
			game.Frames(1f);
			Assert.Single(game.Requests("1.0/Android/DXT/promo-j25b.assetbundle"));
			Assert.Null(Text("Promotions/J25b"));
			Bundle(game, "promo-j25b", "Promotions/J25b", "first");
			Assert.False(ResourcesAgent.BundleIsCurrent("promo-j25b"));
			// One frame after the file appears, the bundle is fetched again and becomes current.
			game.Frames(1f);
			Assert.True(ResourcesAgent.BundleIsCurrent("promo-j25b"));
			Assert.Equal("first", Text("Promotions/J25b"));

			Bundle(game, "promo-j25b", "Promotions/J25b", "second");
			game.Answer("news", Bundles(game, "promo-j25b", 2));
			new WebRequest("news").Submit();
			game.Frames(1f);
			// Three downloads in all: the missing one, the refetch, and version 2 replacing
			// version 1.
			Assert.Equal(3, game.Requests("1.0/Android/DXT/promo-j25b.assetbundle").Count);
			Assert.Equal("second", Text("Promotions/J25b"));
			Assert.Empty(Game.Errors);
		}
	}
}

/// J26: scheduling and cancelling local notifications reaches the Android notification class.
public class NotificationTests
{
	[Fact]
	public void ScheduleThenCancelReachTheClassWithOneId()
	{
		using (Game game = new Game(boot: false))
		{
			GPLocalNotification.ScheduleNotification("Come back", 3600, "daily");
			GPLocalNotification.CancelNotification("Come back", "daily");
			object[] schedule = Host.AndroidCalls.Single(c => (string)c[0] == "com.example.basketball.ScheduledNotification.createScheduledNotification");
			object[] cancel = Host.AndroidCalls.Single(c => (string)c[0] == "com.example.basketball.ScheduledNotification.cancelScheduledNotification");
			Assert.IsType<AndroidJavaObject>(schedule[1]);
			// After the class object come the message, the 3600 delay and an ID that equals the
			// one the cancel call passes.
			Assert.Equal(new object[] { "Come back", 3600, cancel[3] }, schedule.Skip(2));
			// The cancel call passes the same class object and message.
			Assert.Equal(new object[] { schedule[1], "Come back" }, cancel.Take(3).Skip(1));
		}
	}
}
