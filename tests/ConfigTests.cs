/*
 * Tests config options and how they persist. Text puts UTF-8 bytes into TextAsset's private data
 * field, so Host.Register can serve made-up config files as resources. OpenMenu and Tap drive the
 * debug GUI by screen position, and Shown reads the controls the last GUI pass drew. Tests check
 * persistence by calling Game.NewConfig over the same store folder and reading the options again,
 * which reloads the config as a new process would.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using Config = ELMERIA.Config;

/// J2: options from the config resource and its chain, the store, the server's config result, the debug menu
/// and the option buttons.
public class ConfigTests
{
	/// A text resource, as Resources.Load gives it.
	static TextAsset Text(string text)
	{
		TextAsset asset = new TextAsset();
		// TextAsset has no constructor that takes text here, so the bytes are written into its
		// private data field.
		typeof(TextAsset).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(asset, Encoding.UTF8.GetBytes(text));
		return asset;
	}

	/// Opens the debug menu on a screen 1280 pixels wide (twice the menu's 640 units) and runs its first pass.
	static void OpenMenu()
	{
		Host.SetScreen(1280, 2560);
		Config.GetBool("configGUIEnabled").Value = true;
		new GameObject("DevGUI").AddComponent<ConfigGUI>();
		// The first pass lays out the menu's hot spot, and the tap on the breadcrumb bar at x 1150
		// then opens the menu.
		Host.Step(1f / 30f);
		Tap(1150, -1);
	}

	/// Taps the menu at x on a row of the page (row -1 is the breadcrumb bar) and runs the pass that answers it.
	static void Tap(float x, int row)
	{
		// Rows are 160 pixels apart, starting at y 80 for the breadcrumb bar. For example, row 6
		// is tapped at 160 × 6 + 240 = 1200.
		Host.TapGUI(x, 160 * row + 240);
		Host.Step(1f / 30f);
	}

	/// <summary>
	/// Texts of the controls of one kind that the last GUI pass drew, in drawing order.
	/// </summary>
	static string[] Shown(string kind) { return Host.GUIControls.Where(c => c.kind == kind).Select(c => c.text).ToArray(); }

	[Fact]
	public void OptionsComeFromTheConfigChainTheStoreAndTheServerConfig()
	{
		using (Game game = new Game(boot: false))
		{
			// The lines are appended to the real config: a float, an int given a non-number, and a
			// chained file named local.
			Host.Register("config", Text(((TextAsset)Resources.Load("config")).text + "netLag = 3.5\ncoinCount = many\nnextConfigFile = local\n"));
			// The chained file adds a string option and points the app at the test server.
			Host.Register("local", Text("local.greeting = {\"type\":\"string\",\"value\":\"hi\"}\nappURL = 127.0.0.1\nappPort = " + game.server.port + "\n"));
			Game.NewConfig(game.store);
			// The server's config carries one known int, one known float and one unknown option.
			game.Answer("get_version", "{\"version\":\"9.9\",\"config\":{\"touchSensitivityDigit\":8,\"netTimeout\":12.5,\"noSuchOption\":1}}");
			PlayerStart.Boot();
			game.Frames(1f);

			Assert.Equal(3.5f, (float)Config.GetFloat("netLag"));
			// The value "many" cannot be read as an int, so coinCount reads 1000.
			Assert.Equal(1000, (int)Config.GetInt("coinCount"));
			Assert.Equal("hi", (string)Config.GetString("greeting"));
			Assert.Single(game.Requests("get_version"));
			Assert.Equal(8, (int)Config.GetInt("touchSensitivityDigit"));
			Assert.Equal(12.5f, (float)Config.GetFloat("netTimeout"));
			// The unknown server option is logged without counting as an error.
			Assert.Contains(Host.Log, e => e.Value.Contains("Option not found for noSuchOption"));
			Assert.Empty(Game.Errors);

			Game.NewConfig(game.store);
			Assert.Equal(8, (int)Config.GetInt("touchSensitivityDigit"));
			// After a reload, the store has kept the digit, while netTimeout is back at 30.
			Assert.Equal(30f, (float)Config.GetFloat("netTimeout"));
		}
	}

	[Fact]
	public void DebugMenuOpensFromItsHotSpotTogglesAnOptionAndRunsATrigger()
	{
		using (Game game = new Game())
		{
			game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"abc\"}");
			game.Answer("profile/updateplayeritems", "{}");
			game.Frames(1f);
			// The Set Coin trigger below sends this value.
			Config.GetInt("coinCount").Value = 1234;
			OpenMenu();
			Assert.Contains("Options -", Shown("Label"));
			Tap(960, 6); // the Options page
			Tap(960, 0); // Play Music
			Host.Step(1f / 30f);
			// Toggling Play Music shows Off on its button, after the Root and Options crumbs.
			Assert.Equal(new[] { "Root", "Options", "Off" }, Shown("Button").Take(3));

			Tap(896, -1); // the Root crumb
			Tap(960, 1); // the Dev page
			Tap(960, 10); // the Set Coin trigger
			game.Frames(0.5f);
			Assert.Equal(1234, PlayerAgent.LocalPlayer.coins);
			// The trigger also sends the new coin quantity to the server.
			Assert.Contains("\"quantity\":1234", game.Requests("profile/updateplayeritems").Single().body);

			Tap(896, -1);
			Tap(1150, -1); // the Root crumb on the root page closes the menu
			Host.Step(1f / 30f);
			// Once the menu is closed, only one empty-text button is drawn.
			Assert.Equal(new[] { "" }, Shown("Button"));
			Game.NewConfig(game.store);
			// The playMusic toggle made in the menu was stored.
			Assert.False(Config.GetBool("playMusic"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void MenuEditsOfTextAndNumbersAreStoredAndABadNumberIsRefused()
	{
		using (Game game = new Game(boot: false))
		{
			OpenMenu();
			Tap(960, 6);
			// Replaces the text "Empty" with "Local" in the leaderboard field.
			Host.TypeGUI("Empty", "Local"); // the leaderboard fields
			Tap(1200, 4); // Edit of Touch Sensitivity Digit
			// The text "x7" is not a number, so closing the edit keeps 5.
			Host.TypeGUI("5", "x7");
			Host.Step(1f / 30f);
			Tap(1200, 4);
			Assert.Equal(5, (int)Config.GetInt("touchSensitivityDigit"));
			Tap(1200, 4);
			// A valid number typed in a second edit is accepted.
			Host.TypeGUI("5", "7");
			Host.Step(1f / 30f);
			Tap(1200, 4);

			Game.NewConfig(game.store);
			Assert.Equal("Local", (string)Config.GetString("leaderboardGroup"));
			Assert.Equal(7, (int)Config.GetInt("touchSensitivityDigit"));
		}
	}

	[Fact]
	public void UnderACommaLocaleServerAndMenuFloatsKeepTheirValue()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// German formatting writes decimals with a comma. The finally block puts the old culture
		// back for other tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (Game game = new Game())
			{
				game.Answer("get_version", "{\"version\":\"9.9\",\"config\":{\"netLag\":1.5}}");
				game.Frames(1f);
				// The server's 1.5 is read as 1.5, not as 15 or a failed parse.
				Assert.Equal(1.5f, (float)Config.GetFloat("netLag"));

				OpenMenu();
				Tap(960, 1);
				Tap(1200, 3); // Edit of Net Lag, on and off
				Tap(1200, 3);
				// The text field shows the value with a point, and closing the edit leaves the
				// value at 1.5.
				Assert.Contains("1.5", Shown("TextField"));
				Assert.Equal(1.5f, (float)Config.GetFloat("netLag"));
			}
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void StoreWritesWaitWhileSuspendedAndHappenAtTheLastResume()
	{
		using (Game game = new Game(boot: false))
		{
			// Suspensions are counted: two suspends need two resumes.
			PersistentConfig.SuspendWrite();
			PersistentConfig.SuspendWrite();
			Config.GetBool("spWelcomeShown").Value = true;
			PersistentConfig.ResumeWrite();
			// One resume out of two does not write the store file.
			Assert.False(File.Exists(Path.Combine(game.store, "prefs.store")));
			PersistentConfig.ResumeWrite();

			Game.NewConfig(game.store);
			// The final resume wrote the option that was set while writes were suspended.
			Assert.True(Config.GetBool("spWelcomeShown"));
		}
	}

	[Fact]
	public void OptionButtonsFlipTheirOptionsAndTheWebButtonTakesTheGameOffline()
	{
		using (Game game = new Game(boot: false))
		{
			GameObject buttons = new GameObject("Buttons");
			// The parent stays inactive while fields are wired, so no button wakes up before its
			// caption or target is set.
			buttons.active = false;
			LagButton lag = Game.Child<LagButton>(buttons, "Lag Button");
			WebButton web = Game.Child<WebButton>(buttons, "Web Button");
			ConfigToggleButton sfx = Game.Child<ConfigToggleButton>(buttons, "Sfx Button");
			lag.caption = new GameObject("Lag", typeof(UILabel)).GetComponent<UILabel>();
			web.caption = new GameObject("Web", typeof(UILabel)).GetComponent<UILabel>();
			sfx.configKey = "playSfx";
			sfx.tweenTarget = new GameObject("Sfx", typeof(UISprite));
			sfx.falseColor = Color.red;
			buttons.active = true;
			new GameObject("Web Agent").AddComponent<WebAgent>();
			game.Frames(0.5f);
			// Lag is off by default.
			Assert.Equal("Lag: Off", lag.caption.text);

			lag.SendMessage("OnClick");
			sfx.SendMessage("OnClick");
			web.SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal("Lag: On", lag.caption.text);
			Assert.True(Config.GetBool("netLagOn"));
			Assert.Equal(Color.red, sfx.tweenTarget.GetComponent<UISprite>().color);
			Assert.Equal("Web: Off", web.caption.text);
			Assert.False(Config.GetBool("debugNetConnectionOn"));
			// Turning Web off sets the stored debug flag and takes the broker offline.
			Assert.False(Broker.NetConnectionOn);

			new WebRequest("anything").Submit(true);
			game.Frames(0.5f);
			// With the connection off, a submitted request never reaches the server.
			Assert.Empty(game.Requests("anything"));
			Game.NewConfig(game.store);
			// The sound-effects toggle was stored.
			Assert.False(Config.GetBool("playSfx"));
		}
	}
}
