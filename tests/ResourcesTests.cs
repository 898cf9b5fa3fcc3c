/*
 * Checks the data shipped in Resources through a separate persistent-data folder for each test.
 * Every test calls Host.Reset and then Game.NewConfig on that folder, so the config resource is
 * read fresh. The first test reads typed options and confirms that a user config file is not
 * applied. The second test cuts the network so the agents fill from the bundled dictionaries. The
 * third test loads the config twice to show which stored options survive and which fall back to
 * the file default.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Config = ELMERIA.Config;

/// The data shipped in Resources, read the way the game reads it: the config resource through ELMERIA.Config,
/// the bundled server dictionaries through RemoteResourcesAgent, and stored options across a restart.
public class ResourcesTests : IDisposable
{
	/// Each test's own Application.persistentDataPath, removed after it.
	string folder = Path.Combine(Path.GetTempPath(), "resources-tests-" + System.Guid.NewGuid().ToString("N"));

	/// <summary>
	/// xUnit builds a new instance for each test, so each test creates its own folder here and
	/// Dispose deletes it recursively afterwards.
	/// </summary>
	public ResourcesTests() { Directory.CreateDirectory(folder); }

	public void Dispose() { Directory.Delete(folder, true); }

	[Fact]
	public void ConfigResourceDefinesTypedOptionsAndKeepsTheUserConfigLocked()
	{
		Host.Reset();
		// A key file and a user config are written before the config loads. The checks on appURL
		// ("localhost", not example.org) and debug (false) show that the user file's values are
		// not applied.
		File.WriteAllText(Path.Combine(folder, "userconfigkey.txt"), "");
		File.WriteAllText(Path.Combine(folder, "userconfig.txt"), "debug = true\nappURL = example.org\n");
		Game.NewConfig(folder);

		// The values below come from the config resource itself: typed getters are cast or used as
		// bools, and an unset username reads as the {*ERROR*} marker.
		Assert.Equal("localhost", (string)Config.GetString("appURL"));
		Assert.EndsWith("/", (string)Config.GetString("mapPath"));
		Assert.True(Config.GetBool("debugNetConnectionOn"));
		Assert.False(Config.GetBool("debug"));
		Assert.Equal(5, (int)Config.GetInt("touchSensitivityDigit"));
		Assert.True(Config.GetFloat("initialTime") > 0f);
		Assert.Equal("Empty", (string)Config.GetString("remoteResourcesDefault"));
		Assert.Equal("{*ERROR*}", (string)Config.GetString("username"));
		Assert.Contains("SetCoin", Config.GetOption("setCoin").Get());
		// Every name in the CalloutId enum must have a matching calloutDismissed option, so adding
		// an enum member without a config entry fails here.
		foreach (string id in Enum.GetNames(typeof(CalloutPersistDismiss.CalloutId)))
			Assert.NotNull(Config.GetInt("calloutDismissed" + id));
		// For each tier prefix the zooms must be ordered MinZoom <= Zoom <= MaxZoom, for example
		// defaultMinZoom <= defaultZoom <= defaultMaxZoom.
		foreach (string prefix in new[] { "default", "Pro", "AllStar", "MVP", "Royal" })
			Assert.True(Config.GetInt(prefix + "MinZoom") <= Config.GetInt(prefix + "Zoom") && Config.GetInt(prefix + "Zoom") <= Config.GetInt(prefix + "MaxZoom"));
		Assert.Contains(Config.GetPersistentOptions(), o => o.key == "tutorialCompleted");
		// Host.Log holds log entries keyed by LogType. Loading must log no error and no exception.
		Assert.DoesNotContain(Host.Log, e => e.Key == LogType.Error || e.Key == LogType.Exception);
	}

	[Fact]
	public void BundledDictionariesFillTheAgentsWhileNothingIsCached()
	{
		Host.Reset();
		Game.NewConfig(folder);
		// With the network unreachable, the web and agent components can only take their data from
		// the bundled dictionaries.
		Host.Reachability = NetworkReachability.NotReachable;
		new GameObject("Web").AddComponent<WebAgent>();
		new GameObject("Agents").AddComponent<AgentAgent>();
		// One 1/30 s frame is enough for the components just added to run and for the agents to be
		// filled.
		Host.Step(1f / 30f);

		Assert.Equal(1, RemoteResourcesAgent.defaultDataVersion);
		Assert.Equal(1, RemoteResourcesAgent.spDataVersion);
		Assert.Contains(TeamAgent.teams.Values, t => t.type == Team.Type.SPCity);
		Assert.Contains(TeamAgent.teams.Values, t => t.type == Team.Type.Promotion && PromotionAgent.promotions[1].team == t.id);
		// Level starts at 1, so RoyalTeams[0] is not looked up. Every other royal short name must
		// resolve to a team.
		for (int level = 1; level < Team.RoyalTeams.Length; level++)
			Assert.NotNull(TeamAgent.FindTeamByShortName(Team.RoyalTeams[level]));
		foreach (string code in new[] { "common", "coin", "blank", "slamdunk", "lead", "moneyball", "freethrow", "fastbreak" })
			Assert.NotNull(ItemAgent.FindItemByCodeName(code));
		// Ball types are built from the item data loaded above, so this call must come after the
		// agents are filled.
		BallTypes.PopulateBallTypes();
		Assert.NotNull(BallTypes.common);
		Assert.NotEmpty(ItemAgent.FindItemsByType(Item.Type.PowerDownBall));
		Assert.NotEmpty(BallSelectorLootAgent.FindBallSelectorLootByType(Item.Type.PowerUpBall));

		Assert.Equal(3, SPDivisionAgent.FindSPDivisionByName("Pacific").sp_cities.Length);
		for (int i = 1; i <= 5; i++)
			Assert.NotNull(SPCourtAgent.FindCourtBySPCity(SPCityAgent.FindSPCityByCodeName("sp_tutorial_" + i)));
		foreach (SPCity city in SPCityAgent.SPCities.Values)
		{
			string text, icon;
			// Challenge 0 of every city must have its text fully formatted, with no "{" left, and
			// every city must resolve its Team.
			city.ChallengeDetails(0, out text, out icon);
			Assert.DoesNotContain("{", text);
			Assert.NotNull(city.Team);
		}
		Assert.NotEmpty(SPCityLinkAgent.SPCityLinks);
		Assert.True(SPDivisionChallengeLootAgent.SPDivisionChallengeLoots.Count >= 3);
		Assert.NotEmpty(AchievementAgent.Achievements);
		Assert.NotEmpty(SpinToWinPrizeAgent.SpinToWinPrizes);
		Assert.Contains(HelpViewItemAgent.HelpViewItems.Values, h => h.subItems.Count > 0);
		Assert.DoesNotContain(Host.Log, e => e.Key == LogType.Error || e.Key == LogType.Exception);
	}

	[Fact]
	public void StoredOptionsComeBackAfterARestartAndOthersKeepTheFileDefault()
	{
		Host.Reset();
		Game.NewConfig(folder);
		Assert.False(Config.GetBool("spWelcomeShown"));
		// Each option is changed through its Value. Right after these changes, prefs.store does
		// not yet contain spWelcomeShown.
		Config.GetBool("spWelcomeShown").Value = true;
		Config.GetInt("touchSensitivityDigit").Value = 8;
		Config.GetBool("debug").Value = true;
		Assert.DoesNotContain("spWelcomeShown", File.ReadAllText(Path.Combine(folder, "prefs.store")));

		// The second load acts as a restart. spWelcomeShown and the sensitivity of 8 come back,
		// debug returns to the file's false, and the untouched playMusic keeps its default true.
		Game.NewConfig(folder);
		Assert.True(Config.GetBool("spWelcomeShown"));
		Assert.Equal(8, (int)Config.GetInt("touchSensitivityDigit"));
		Assert.False(Config.GetBool("debug"));
		Assert.True(Config.GetBool("playMusic"));
	}
}
