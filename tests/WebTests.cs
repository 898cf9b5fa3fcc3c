/*
 * Drives WebAgent and WebRequest against canned server replies: each test registers replies with
 * game.Answer, submits requests, runs frames so the agent sends them and dispatches their results,
 * then compares what Handlers recorded and what the server received. Handlers adds one result
 * handler per listed type plus an error handler, and removes them all on Dispose so that none
 * carry over into the next test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;
using Config = ELMERIA.Config;

/// J3: requests queued through WebAgent to the server stand-in, their results dispatched to the handlers.
public class WebTests
{
	/// Records each result of these types as "type:value"; the error handler goes first and stops the others
	/// (the scene's offline popup). Dispose removes them.
	sealed class Handlers : IDisposable
	{
		/// <summary>
		/// Filled in the order the agent dispatches results, which is the order the tests compare
		/// against.
		/// </summary>
		public readonly List<string> seen = new List<string>();
		/// <summary>
		/// Keeps each delegate so that Dispose can pass the same instance back to
		/// UnHandleWebResults.
		/// </summary>
		readonly Dictionary<string, WebResultsHandler> added = new Dictionary<string, WebResultsHandler>();

		public Handlers(params string[] types)
		{
			foreach (string type in types.Concat(new[] { "error" }))
			{
				string t = type;
				added[t] = (object results, ref bool interrupt) => { seen.Add(t + ":" + results); interrupt = t == "error"; };
				WebAgent.HandleWebResults(t, added[t], t == "error");
			}
		}

		public void Dispose() { foreach (var h in added) WebAgent.UnHandleWebResults(h.Key, h.Value); }
	}

	[Fact]
	public void QueuedRequestsCarryTheSessionAndTheirResultsComeInPriorityOrder()
	{
		using (Game game = new Game())
		using (Handlers handlers = new Handlers("first", "second", "third"))
		{
			game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"abc\"}");
			game.Frames(1f);
			// Reply one lists third then first under priority, so its results come as third:3,
			// first:1, then second:2, which the list leaves out; reply two follows with first:4,
			// as the requests are answered in the order they were submitted.
			game.Answer("one", "{\"priority\":[\"third\",\"first\"],\"first\":1,\"second\":2,\"third\":3}");
			game.Answer("two", "{\"first\":4}");
			new WebRequest("one", new Hashtable { { "score", 5 } }).Submit();
			new WebRequest("two").Submit();
			game.Frames(1f);

			Assert.Equal(new[] { "third:3", "first:1", "second:2", "first:4" }, handlers.seen);
			GameServer.Request one = game.Requests("one").Single();
			Assert.Contains("\"score\":5", one.body);
			Assert.Contains("\"defaultDataVersion\":1", one.body);
			Assert.Equal("JSESSIONID=abc", one.headers["Cookie"]);
			// Basic credentials use the device name as both the user and the password.
			Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("TEST-DEVICE:TEST-DEVICE")), one.headers["Authorization"]);
			// Filtered to these two paths because other requests, such as the session start, also
			// reach the server.
			Assert.Equal(new[] { "one", "two" }, game.server.Received.Select(r => r.path).Where(p => p == "one" || p == "two"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void FailuresGiveAnErrorUnlessSilentAndAStickyRequestWaitsForItsRetry()
	{
		using (Game game = new Game(boot: false))
		using (Handlers handlers = new Handlers("done"))
		{
			// This game is made with boot: false, so the agent is added here by hand before
			// anything is submitted.
			new UnityEngine.GameObject("Web Agent").AddComponent<WebAgent>();
			game.Answer("ok", "{\"done\":1}");
			game.Answer("page", "<html>Server Error</html>");
			// A path with no answer gives a 404, which reaches the error handler.
			new WebRequest("missing").Submit();
			game.Frames(1f);
			// An error page served as OK is no JSON object: it gives no results, and the queue goes on.
			new WebRequest("page").Submit();
			game.Frames(1f);
			// Submit(true) is silent: this 404 adds no error entry, so only done:1 follows it.
			new WebRequest("missing").Submit(true);
			new WebRequest("ok").Submit();
			game.Frames(1f);
			Assert.Equal(new[] { "error:404 Not Found", "done:1" }, handlers.seen);

			// A failing sticky request still reports its error but stays queued; once later has an
			// answer it is sent again, so done:2 comes before the next ok request's done:1 and the
			// server sees later twice.
			WebRequest sticky = new WebRequest("later");
			sticky.sticky = true;
			sticky.Submit();
			game.Frames(1f);
			game.Answer("later", "{\"done\":2}");
			new WebRequest("ok").Submit();
			game.Frames(1f);
			Assert.Equal(new[] { "error:404 Not Found", "done:1", "error:404 Not Found", "done:2", "done:1" }, handlers.seen);
			Assert.Equal(2, game.Requests("later").Count);

			// With net lag on and a one-second timeout, three seconds of frames let the ok request
			// end in Timeout.
			Config.GetBool("netLagOn").Value = true;
			Config.GetFloat("netTimeout").Value = 1f;
			new WebRequest("ok").Submit();
			game.Frames(3f);
			Assert.Equal("error:Timeout", handlers.seen.Last());
		}
	}

	[Fact]
	public void OffAndroidTheEditorSessionAgentStartsTheSession()
	{
		using (Game game = new Game(boot: false))
		{
			UnityEngine.Host.Platform = UnityEngine.RuntimePlatform.WindowsEditor;
			PlayerStart.Boot();
			game.Frames(1f);
			string session = game.Requests("user/useraccount/startsession").Single().body;
			Assert.Contains("\"platformId\":\"editor\"", session);
			Assert.Contains("\"deviceInfo\":\"Editor^3.5.7f6\"", session);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void AHandlerMayStopTheRestOfItsResponseOrGoOfflineAndTheQueueGoesOn()
	{
		using (Game game = new Game(boot: false))
		using (Handlers handlers = new Handlers("stop", "more"))
		{
			// Calling AbortDispatch_Dangerous ends the dispatch of the current response: one lists
			// stop before more, so its more:1 never reaches the handlers.
			WebResultsHandler stop = (object results, ref bool interrupt) => WebAgent.AbortDispatch_Dangerous();
			// Switching the connection flag off while two is dispatched keeps three, submitted
			// silently after it, from being sent, while four, sent after the flag is back on,
			// still goes out.
			WebResultsHandler offline = (object results, ref bool interrupt) => Config.GetBool("debugNetConnectionOn").Value = false;
			WebAgent.HandleWebResults("stop", stop);
			WebAgent.HandleWebResults("offline", offline);
			new UnityEngine.GameObject("Web Agent").AddComponent<WebAgent>();
			game.Answer("one", "{\"priority\":[\"stop\",\"more\"],\"stop\":1,\"more\":1}");
			game.Answer("two", "{\"more\":2,\"offline\":1}");
			game.Answer("four", "{\"more\":4}");
			new WebRequest("one").Submit();
			new WebRequest("two").Submit();
			new WebRequest("three").Submit(true);
			game.Frames(1f);
			Config.GetBool("debugNetConnectionOn").Value = true;
			new WebRequest("four").Submit();
			game.Frames(1f);
			WebAgent.UnHandleWebResults("stop", stop);
			WebAgent.UnHandleWebResults("offline", offline);

			Assert.Equal(new[] { "stop:1", "more:2", "more:4" }, handlers.seen);
			Assert.Empty(game.Requests("three"));
		}
	}
}
