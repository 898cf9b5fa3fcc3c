/*
 * Boots the game with canned replies for the version and session requests, runs two seconds of
 * frames, then checks which start requests went out and what they carried, the stored session id,
 * the log lines and the open menu elements.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// J1: the player loads the boot scene and the game reaches the main menu.
public class StartTests
{
	[Fact]
	public void BootReachesTheMainMenuAfterTheStartRequests()
	{
		using (Game game = new Game(boot: false))
		{
			// The replies are registered before Boot so that the first requests of the boot
			// already find them.
			game.Answer("get_version", "{\"version\":\"9.9\"}");
			game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"abc\"}");
			PlayerStart.Boot();
			game.Frames(2f);

			Assert.Single(game.Requests("get_version"));
			GameServer.Request session = game.Requests("user/useraccount/startsession").Single();
			Assert.Contains("\"platformId\":\"android\"", session.body);
			Assert.Contains("\"clientVersion\":\"1.0", session.body);
			Assert.Contains("\"username\":\"TEST-DEVICE\"", session.body);
			Assert.Contains("\"player\":{", session.body);
			Assert.Equal(2, game.Requests("loaddictionary").Count);
			// The stored session id is the JSESSIONID value from the canned session reply.
			Assert.Equal("abc", (string)ELMERIA.Config.GetString("sessionId"));
			Assert.Contains(Host.Log, e => e.Value.StartsWith("Server Version 9.9"));
			Assert.Contains(Host.Log, e => e.Value.EndsWith("running on Device.Type Nexus S"));
			Assert.Equal(new[] { "Asphalt Background Element", "Main Element", "Menu" }, Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}
}
