/*
 * Builds minimal menu, help, popup and option elements in code, registers each as a prefab, then
 * drives a Game frame by frame and checks what the UI shows. Open, Shown and Rows find objects
 * under the UI Root by name. Click sends OnClick and then runs frames. Deliver answers a news
 * request on demand. Each test registers its prefabs before its first frames. A Game is disposed
 * per test, and the class's Dispose clears the static alert and dismiss listeners that would
 * otherwise leak into the next test. The using static directive lets Game's static members, such
 * as Errors and OpenElements, be named unqualified.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// J22: the slide-out menu and its buttons, help, options, generic popups, server alerts and errors, the wait
/// indicator.
public class MenuTests : IDisposable
{
	/// A blocking alert and the popup's dismiss listeners are static: none is left to the next test.
	public void Dispose()
	{
		// xUnit creates a new instance for each test and calls Dispose after it, so these statics
		// are reset whether or not the test passed.
		Game.SetStatic(typeof(AlertAgent), "alert", null);
		Game.SetStatic(typeof(GenericPopup), "onDismiss", null);
	}

	/// The menu element as the scene holds it: blocker, background, the button root with the menu buttons,
	/// the toggle button and the close button's tint.
	static Menu MenuElement()
	{
		GameObject root = PlayerStart.Blank("Menu");
		Menu menu = root.AddComponent<Menu>();
		menu.inputBlocker = Child(root, "Input Blocker");
		menu.buttonBackground = Child(root, "Background");
		menu.buttonRoot = Child(root, "Buttons");
		// The tests click Help and Leaderboards by name. Leaderboards alone carries
		// MenuButtonRequiresNetwork, and the offline test expects it to be disabled while Help
		// stays enabled.
		Child(menu.buttonRoot, "Help", typeof(UIButton), typeof(MenuHelpButton));
		Child(menu.buttonRoot, "Leaderboards", typeof(UIButton), typeof(MenuButtonRequiresNetwork), typeof(MenuLeaderboardsButton));
		menu.menuButton = Child(root, "Menu Button", typeof(MenuToggleButton));
		menu.closeButton = Child(root, "Close", typeof(UISprite));
		// The first test expects Buttons to be inactive until the toggle is clicked and active
		// during the opening.
		menu.disabledObjects = new[] { menu.buttonBackground, menu.buttonRoot };
		// Registered under Elements/Menu; "Menu" is one of the three names AssertMainMenu expects
		// to be open.
		Host.Prefab("Elements/Menu", root);
		return menu;
	}

	/// The help table elements with their item prefabs (a category with its button, a plain item), and blanks
	/// for the rest of the help views.
	static void HelpElements()
	{
		// The object is inactive, so its components do not wake on the prefab itself; only
		// instantiated copies run.
		GameObject category = new GameObject("Category") { active = false };
		HelpCategoryItem c = category.AddComponent<HelpCategoryItem>();
		c.title = Child<UILabel>(category, "Title");
		c.icon = Child<UISprite>(category, "Icon");
		Child(category, "Button", typeof(HelpCategoryItemButton));
		GameObject item = new GameObject("Item") { active = false };
		HelpItem i = item.AddComponent<HelpItem>();
		i.title = Child<UILabel>(item, "Title");
		i.content = Child<UILabel>(item, "Content");
		i.icon = Child<UISprite>(item, "Icon");
		Host.Prefab("Test/Help Category", category);
		Host.Prefab("Test/Help Item", item);
		// Both table elements share the same two item prefabs. The first test checks that one
		// lists the categories and the other lists the sub-list.
		foreach (string name in new[] { "Help Table Element", "Help Sub Table Element" })
		{
			GameObject root = PlayerStart.Blank(name);
			HelpTable table = root.AddComponent<HelpTable>();
			table.table = Child<UITable>(root, "Table");
			table.helpCategoryItemPrefab = category;
			table.helpItemPrefab = item;
			Host.Prefab("Elements/" + name, root);
		}
		// Concat followed by Distinct creates each element named by either help view once. Tables
		// are built above, Menu comes from MenuElement when a test wants it, and the asphalt
		// background is left out.
		foreach (string name in HelpView.view.Concat(HelpSubView.view).Distinct().Where(n => !n.Contains("Table") && n != "Menu" && n != "Asphalt Background Element"))
			Game.Element(name);
		// Provides the "Back" object that the first test clicks to return from the sub-table to
		// the category table.
		GameObject back = PlayerStart.Blank("Back Button Element");
		Child(back, "Back", typeof(BackButton));
		Host.Prefab("Elements/Back Button Element", back);
	}

	/// The generic popup element: title, body, blocker and the dismiss button.
	static void PopupElement()
	{
		GameObject root = PlayerStart.Blank("Generic Popup Element");
		GenericPopup popup = root.AddComponent<GenericPopup>();
		popup.title = Child<UILabel>(root, "Title");
		popup.body = Child<UILabel>(root, "Body");
		popup.blocker = Child(root, "Blocker", typeof(UISprite));
		Child(root, "Dismiss", typeof(GenericPopupDismissButton));
		Host.Prefab("Elements/Generic Popup Element", root);
	}

	/// The server answers this JSON to a request the game makes now (once the sticky session start is answered).
	static void Deliver(Game game, string json)
	{
		game.Answer("user/useraccount/startsession", "{}");
		game.Answer("news", json);
		// Submitting the request here fetches the JSON now. One second of frames lets the answer
		// be handled before the caller reads the popup.
		new WebRequest("news").Submit();
		game.Frames(1f);
	}

	/// <summary>
	/// Returns the open popup's title and body. If no popup exists, Open's First call throws and
	/// the test fails.
	/// </summary>
	static string[] Popup()
	{
		GenericPopup popup = Open("Generic Popup Element").GetComponent<GenericPopup>();
		return new[] { popup.title.text, popup.body.text };
	}

	/// <summary>
	/// Unlike Open, this searches only active objects and needs the exact name. Callers therefore
	/// add "(Clone)" for instantiated elements, and an inactive object counts as not shown.
	/// </summary>
	static bool Shown(string name)
	{
		return GameObject.Find("UI Root").GetComponentsInChildren<Transform>().Any(t => t.name == name);
	}

	/// The names of the rows now shown in the open table element.
	static string[] Rows(string element)
	{
		// The names come back in the table's child order, which is the order the rows are listed
		// in.
		return Open(element).GetComponentInChildren<UITable>().children.Select(t => t.name).ToArray();
	}

	/// Clicks the open object of that name and runs the frames after it.
	static void Click(Game game, string name, float seconds = 1f)
	{
		// SendMessage calls OnClick on every component of the object that has one. By default one
		// second of frames then runs.
		Open(name).SendMessage("OnClick");
		game.Frames(seconds);
	}

	static void AssertMainMenu()
	{
		// Sorting makes the check independent of the order the elements opened in. The main menu
		// must be exactly these three and nothing more.
		Assert.Equal(new[] { "Asphalt Background Element", "Main Element", "Menu" }, Game.OpenElements.OrderBy(n => n));
	}

	static GameObject Open(string name)
	{
		// The search includes inactive objects so tests can assert active == false, and it accepts
		// either the scene name or an instantiated copy's "(Clone)" name.
		return GameObject.Find("UI Root").GetComponentsInChildren<Transform>(true).First(t => t.name == name || t.name == name + "(Clone)").gameObject;
	}

	[Fact]
	public void MenuOpensAndHelpListsCategoriesThenASubList()
	{
		using (Game game = new Game())
		{
			MenuElement();
			HelpElements();
			game.Frames(1f);
			Assert.False(Open("Buttons").active);
			// Only 0.1 s runs, so the opening is caught while the input blocker is up. After one
			// more second the blocker drops and the close tint rests at alpha 0.75.
			Click(game, "Menu Button", 0.1f);
			Assert.True(Open("Input Blocker").active);
			Assert.True(Open("Buttons").active);
			game.Frames(1f);
			Assert.False(Open("Input Blocker").active);
			Assert.Equal(0.75f, Open("Close").GetComponent<UISprite>().alpha, 3);

			// Opening Help hides the menu buttons and fades the close tint to alpha 0.
			Click(game, "Help");
			Assert.False(Open("Buttons").active);
			Assert.Equal(0f, Open("Close").GetComponent<UISprite>().alpha, 3);
			Assert.Equal(new[] { "1. Shooting", "2. Power-ups", "3. Courts" }, Rows("Help Table Element"));
			// Three rows but only two category items: the first row, "1. Shooting", is a plain
			// help item.
			Assert.Equal(new[] { "POWER-UPS", "COURTS" }, Open("Help Table Element").GetComponentsInChildren<HelpCategoryItem>().Select(c => c.title.text));
			// The category button's click swaps the category table for the sub-table; the category
			// table is no longer shown.
			Open("2. Power-ups").GetComponentInChildren<HelpCategoryItemButton>().SendMessage("OnClick");
			game.Frames(1f);
			Assert.False(Shown("Help Table Element(Clone)"));
			Assert.Equal(new[] { "1. Power-downs" }, Rows("Help Sub Table Element"));
			Assert.Equal("Steals put power-downs in your rack; pass them away.", Open("1. Power-downs").GetComponent<HelpItem>().content.text);
			// Back restores the three-row category table and removes the sub-table.
			Click(game, "Back");
			Assert.Equal(3, Rows("Help Table Element").Length);
			Assert.False(Shown("Help Sub Table Element(Clone)"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void AlertShowsItsPopupAndABlockingOneLeadsBackToTheMainMenu()
	{
		using (Game game = new Game())
		{
			PopupElement();
			HelpElements();
			game.Frames(2f);
			// The plain alert is shown over the help view, which is still shown once the popup is
			// dismissed.
			ViewManager.Push(typeof(HelpView));
			// Both the title and the text are shown uppercased: "News" becomes "NEWS".
			Deliver(game, "{\"alert\":[{\"id\":1701,\"title\":\"News\",\"text\":\"New courts\"}]}");
			Assert.Equal(new[] { "NEWS", "NEW COURTS" }, Popup());
			Click(game, "Dismiss");
			Assert.False(Shown("Generic Popup Element(Clone)"));
			Assert.True(Shown("Help Table Element(Clone)"));

			// Priority puts the alert before the version. The blocking alert means no "Server
			// Version 7.7" log line, the network is switched off, and dismissing it leads back to
			// the main menu.
			Deliver(game, "{\"priority\":[\"alert\",\"version\"],\"alert\":[{\"id\":1702,\"title\":\"Closed\",\"text\":\"Down for upkeep\",\"blocking\":true}],\"version\":\"7.7\"}");
			Assert.Equal(new[] { "CLOSED", "DOWN FOR UPKEEP" }, Popup());
			Assert.DoesNotContain(Host.Log, e => e.Value.StartsWith("Server Version 7.7"));
			Assert.False(Broker.NetConnectionOn);
			Click(game, "Dismiss", 2f);
			AssertMainMenu();
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void OfflineDisablesNetworkButtonsAndAnErrorInMultiplayerLeadsToTheMainMenu()
	{
		using (Game game = new Game())
		{
			MenuElement();
			PopupElement();
			HelpElements();
			WaitIndicatorPrefab();
			game.Answer("user/useraccount/startsession", "{}");
			game.Frames(1f);
			// Reachability is changed after the session start is answered, so the menu opened next
			// sees the device as offline.
			Host.Reachability = NetworkReachability.NotReachable;
			Click(game, "Menu Button");
			Assert.False(Open("Leaderboards").GetComponent<UIButton>().isEnabled);
			Assert.True(Open("Help").GetComponent<UIButton>().isEnabled);
			// Sending OnClick straight to the disabled button still reaches it, and it answers
			// with the offline popup.
			Click(game, "Leaderboards");
			Assert.Equal(new[] { "OFFLINE", "THIS FEATURE REQUIRES A DATA CONNECTION." }, Popup());
			Click(game, "Dismiss");
			Assert.False(Shown("Generic Popup Element(Clone)"));

			ViewManager.Push(typeof(HelpView));
			// Tagging the view "MP" makes the later request failure end with the multiplayer error
			// and a return to the main menu.
			ViewManager.Tag("MP");
			WaitIndicator.On();
			game.Frames(2f);
			// The spinner stays hidden through the first two seconds and shows after the third.
			Assert.False(Open("Spinner").active);
			game.Frames(1f);
			Assert.True(Open("Spinner").active);
			// No answer is registered for "news" in this test. The failing request hides the
			// spinner within half a second and opens the multiplayer popup.
			new WebRequest("news").Submit();
			game.Frames(0.5f);
			Assert.False(Open("Spinner").active);
			Assert.StartsWith("YOU NEED A DATA CONNECTION TO PLAY MULTIPLAYER.", Popup()[1]);
			Click(game, "Dismiss", 2f);
			AssertMainMenu();
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void MusicSwitchStopsTheMusicAndRestartsIt()
	{
		using (Game game = new Game())
		{
			// Music playing "theme" starts when the Main element becomes visible, through the
			// sound subsystem's response.
			SoundTests.Subsystem(SoundTests.Response(EffectEvent.Type.Visible, "Main", "theme", music: true));
			GameObject root = PlayerStart.Blank("Options Element");
			GameObject music = Child(root, "Music", typeof(UISprite), typeof(ConfigToggleButton), typeof(StopSounds), typeof(MusicButton));
			music.GetComponent<ConfigToggleButton>().configKey = "playMusic";
			music.GetComponent<ConfigToggleButton>().tweenTarget = music;
			Host.Prefab("Elements/Options Element", root);
			// Blank elements are made for those the options view needs beyond the main view,
			// except Options Element, which is built just above.
			foreach (string name in OptionsView.view.Except(MainView.view).Where(n => n != "Options Element")) Game.Element(name);
			game.Frames(1f);
			ViewManager.Push(typeof(OptionsView));
			game.Frames(1f);
			AudioSource audio = Broker.GameCamera.GetComponent<AudioSource>();
			Assert.True(audio.isPlaying);

			// The click turns playMusic off and stops the audio at once; both are checked before
			// any frame runs.
			Open("Music").SendMessage("OnClick");
			Assert.False(ELMERIA.Config.GetBool("playMusic"));
			Assert.False(audio.isPlaying);
			game.Frames(0.5f);
			Assert.Equal(Color.black, Open("Music").GetComponent<UISprite>().color);
			// Making Main visible again does not restart the music while playMusic is off.
			EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Visible, "Main");
			Assert.False(audio.isPlaying);
			Open("Music").SendMessage("OnClick");
			Assert.True(audio.isPlaying && audio.loop);
			// "theme" is played twice overall: once at the start and once after the second click
			// turns music back on.
			Assert.Equal(new[] { "theme", "theme" }, Host.Played(audio).Select(c => c.name));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void EdgeLabelsAndLongTitlesFitTheScreen()
	{
		using (Game game = new Game())
		{
			HelpElements();
			GameObject version = PlayerStart.Blank("Version Element");
			Child<UILabel>(version, "Build").pivot = UIWidget.Pivot.Left;
			Child<UILabel>(version, "Revision").pivot = UIWidget.Pivot.BottomRight;
			foreach (UILabel l in version.GetComponentsInChildren<UILabel>(true)) l.gameObject.AddComponent<LabelSizeLimiter>();
			Host.Prefab("Elements/Version Element", version);
			GameObject title = PlayerStart.Blank("Help Title Element");
			Title t = title.AddComponent<Title>();
			t.label = Child<UILabel>(title, "Label");
			t.shadow = Child<UILabel>(title, "Shadow");
			t.shadow.transform.localPosition = new Vector3(0f, -3f, 0f);
			Host.Prefab("Elements/Help Title Element", title);
			game.Frames(1f);
			ViewManager.Push(typeof(HelpView));
			game.Frames(1f);

			// 1024 / 480 × 800 ≈ 1706.67, so half ≈ 853.33. Build sits at ≈ -828.33, Revision at ≈
			// 828.33, and Build's lineWidth is round(1706.67 − 50) = 1657.
			float half = 1024f / 480f * 800f / 2f;
			Assert.Equal(-half + 25f, Open("Build").transform.localPosition.x, 2);
			Assert.Equal(half - 25f, Open("Revision").transform.localPosition.x, 2);
			Assert.Equal(Mathf.RoundToInt(2f * half - 50f), Open("Build").GetComponent<UILabel>().lineWidth);
			UILabel label = Open("Label").GetComponent<UILabel>();
			// A title longer than 50 characters caps the label at lineWidth 500; "HELP" resets it
			// to 0 in between.
			foreach (string text in new[] { new string('A', 60), new string('B', 60), "HELP", new string('C', 60) })
			{
				Title.Text = text;
				Assert.Equal(text.Length > 50 ? 500 : 0, label.lineWidth);
			}
			// The last title was 60 characters long, and the shadow label carries the same 500
			// cap.
			Assert.Equal(500, Open("Shadow").GetComponent<UILabel>().lineWidth);
		}
	}

	[Fact]
	public void AnAnimationIgnoringTheTimeScaleKeepsItsPaceThroughAPause()
	{
		using (Game game = new Game())
		{
			GameObject go = new GameObject("Spinner", typeof(Animation));
			AnimationClip clip = new AnimationClip();
			// A flat curve over 10 s never ends within the three seconds of frames and leaves the
			// scale unchanged.
			clip.SetCurve("", typeof(Transform), "localScale.z", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(10f, 1f)));
			go.animation.AddClip(clip, "spin");
			go.AddComponent<AnimationIgnoreTimeScale>();
			go.animation.Play("spin");
			game.Frames(1f);
			// A near-zero time scale for one second would barely advance a scaled clip. Reaching 3
			// s after three seconds of frames shows the pause did not slow it.
			Time.timeScale = 0.0001f;
			game.Frames(1f);
			Time.timeScale = 1f;
			game.Frames(1f);
			Assert.Equal(3f, go.animation["spin"].time, 1);
		}
	}

	[Fact]
	public void AnchorsInATableRowSitAtTheirEdgeOfTheRow()
	{
		using (Game game = new Game())
		{
			GameObject row = Child(new GameObject("Table", typeof(UITable)), "Row");
			GameObject background = Child(row, "Background");
			foreach (TableItemAnchor.Edge edge in new[] { TableItemAnchor.Edge.Left, TableItemAnchor.Edge.Center, TableItemAnchor.Edge.Right })
				Child<TableItemAnchor>(row, edge.ToString()).edge = edge;
			row.AddComponent<TableItem>().background = background;
			game.Frames(0.1f);

			float width = row.GetComponent<TableItem>().width;
			Assert.Equal(1024f / 480f * 800f, width, 2);
			// Width ≈ 1706.67, so Left, Center and Right sit at 0, ≈ 853.33 and ≈ 1706.67, in the
			// order the anchors were created.
			Assert.Equal(new[] { 0f, width / 2f, width }, row.GetComponentsInChildren<TableItemAnchor>().Select(a => a.transform.localPosition.x));
		}
	}
}
