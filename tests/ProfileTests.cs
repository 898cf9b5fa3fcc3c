using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// J17, J18, J19: the profile with its kingdom and the super courts; logging in, registering and resetting the
/// password; choosing the favourite team.
public class ProfileTests
{
	/// An object under a prefab being built (inactive), so that nothing wakes.
	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Child<T>(GameObject parent, string name, params Type[] components) where T : Component
	{
		return Child(parent, name, components.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
	}

	/// A view element prefab built inactive; Register hands it over once its children and fields are set.
	static T Element<T>(string name, params Type[] components) where T : Component
	{
		GameObject go = PlayerStart.Blank(name);
		foreach (Type t in components.Concat(new[] { typeof(T) })) go.AddComponent(t);
		return go.GetComponent<T>();
	}

	/// A prefab of its own (not a view element), built inactive and handed over at once.
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		foreach (Type t in components) go.AddComponent(t);
		return Host.Prefab(name, go);
	}

	static void Register(params Component[] elements) { foreach (Component c in elements) Host.Prefab("Elements/" + c.name, c.gameObject); }

	static GameObject Find(string name) { return GameObject.Find(name); }

	/// The session answers the local player (id 7, unregistered unless told), 42 coins, 3 new messages, and the
	/// super court promotion's bundle (served only when asked).
	static Game Start(bool registered = false, bool bundle = false)
	{
		Game game = new Game();
		game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"s\",\"profile\":{\"id\":7,\"player_name\":\"Ace\",\"kingdom_size\":2,"
			+ "\"favorite_team\":2,\"registered\":" + (registered ? "true" : "false") + "},\"playerItems\":[{\"guid\":\"c7\",\"item\":2,\"quantity\":42}],"
			+ "\"newMessagesCount\":3,\"bundles\":[{\"name\":\"summerslam\",\"version\":1,\"url\":\"http://127.0.0.1:" + game.server.port + "/\"}]}");
		if (bundle)
		{
			string file = System.IO.Path.Combine(game.answers, ClientVersion.GetMajorMinor(), "Android", ClientVersion.GetTextureFormat(), "summerslam.assetbundle");
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
			using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.Open(file, System.IO.Compression.ZipArchiveMode.Create))
				using (System.IO.StreamWriter w = new System.IO.StreamWriter(zip.CreateEntry("catalog.txt").Open())) w.Write("Promotions/summerslam.txt");
		}
		Menu menu = Element<Menu>("Menu");
		menu.inputBlocker = Child(menu.gameObject, "Blocker");
		menu.buttonBackground = Child(menu.gameObject, "Background");
		menu.buttonRoot = Child(menu.gameObject, "Buttons");
		Child<MenuProfileButton>(menu.buttonRoot, "Profile", typeof(BoxCollider));
		Child<MenuSupercourtsButton>(menu.buttonRoot, "Supercourts", typeof(BoxCollider));
		menu.closeButton = Child(menu.gameObject, "Close", typeof(UISprite));
		menu.disabledObjects = new GameObject[0];
		Title title = Element<Title>("Top Border Element");
		title.label = Child<UILabel>(title.gameObject, "Title");
		title.shadow = Child<UILabel>(title.gameObject, "Shadow");
		Register(menu, title, Element<Transform>("Bottom Border Element"), Element<BackButton>("Back Button Element"));
		GameObject wait = new GameObject("Wait Indicator", typeof(Animation));
		wait.active = false;
		wait.AddComponent<WaitIndicator>().indicator = Child(wait, "Spinner");
		Host.Prefab("Wait Indicator", wait);
		game.Frames(1f);
		return game;
	}

	/// The profile's elements: title, coins, team logo, and the table of items (messages, change name, kingdom).
	static void Profile()
	{
		Register(Element<ProfileTitle>("Profile Title Element"));
			ProfileData data = Element<ProfileData>("Profile Data Element");
			data.coin = Child<UILabel>(data.gameObject, "Coins");
			FavoriteTeamLogo logo = Element<FavoriteTeamLogo>("Favorite Team Logo Element");
			logo.favoriteTeam = Child<UISprite>(logo.gameObject, "Logo");
			Child<FavoriteTeamButton>(logo.gameObject, "Favorite Team", typeof(BoxCollider));
			Transform profile = Element<Transform>("Profile Element");
			UITable table = Child<UITable>(profile.gameObject, "Table");
			ProfileMessagesItem messages = Child<ProfileMessagesItem>(Child(table.gameObject, "Messages Row"), "Messages", typeof(BoxCollider));
			messages.label = Child<UILabel>(messages.gameObject, "Label");
			Child<UISlicedSprite>(messages.gameObject, "Unread");
			messages.unReadColor = Color.red;
			ProfileChangeNameItem change = Child<ProfileChangeNameItem>(Child(table.gameObject, "Change Name Row"), "Change Name", typeof(BoxCollider));
			change.table = table;
			Child<ProfileViewButton>(table.gameObject, "Kingdom", typeof(BoxCollider)).filter = ProfileView.Buttons.Kingdom;
			Register(data, logo, profile);
	}

	[Fact]
	public void ProfileShowsNameCoinsMessagesAndLeadsToLoginAndKingdom()
	{
		using (Game game = Start())
		{
			Profile();
			Find("Profile").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Contains("Profile Element", Game.OpenElements);
			Assert.Equal("ACE", Find("Title").GetComponent<UILabel>().text);
			Assert.Equal("00042", Find("Coins").GetComponent<UILabel>().text);
			Assert.Equal("MESSAGES  ( 3 )", Find("Label").GetComponent<UILabel>().text);
			Assert.Equal(Color.red, Find("Unread").GetComponent<UISlicedSprite>().color);
			Assert.Equal("phoenix", Find("Logo").GetComponent<UISprite>().spriteName);
			Assert.True(Find("Change Name Row").active);
			Assert.Empty(Game.Errors);
		}
	}

	/// The kingdom's elements (with the world and super grids) and its court tile prefab.
	static void Kingdom()
	{
		KingdomTitle title = Element<KingdomTitle>("Kingdom Title Element");
		title.kingdomSizeLabel = Child<UILabel>(title.gameObject, "Size");
		Transform kingdom = Element<Transform>("Kingdom Element", typeof(KingdomLogic));
		Child<KingdomFilterButton>(kingdom.gameObject, "Super Filter").filter = KingdomView.FilterType.Super;
		GameObject tile = Prefab("Tile", typeof(BoxCollider));
		KingdomCourt court = tile.AddComponent<KingdomCourt>();
		court.courtNameLabel = Child<UILabel>(tile, "Name");
		court.scoreLabel = Child<UILabel>(tile, "Score");
		court.teamLogo = Child<UISprite>(tile, "Team");
		Register(title, kingdom);
		foreach (string filter in new[] { "World", "Super" })
		{
			KingdomGrid grid = Element<KingdomGrid>("Kingdom " + filter + " Grid Element");
			grid.filter = (KingdomView.FilterType)Enum.Parse(typeof(KingdomView.FilterType), filter);
			grid.grid = Child<UICenteredGrid>(grid.gameObject, filter + " Grid");
			grid.grid.maxPerLine = 3;
			grid.kingdomCourtPrefab = tile;
			grid.emptyContent = Child(grid.gameObject, filter + " Empty");
			Register(grid);
		}
	}

	[Fact]
	public void KingdomShowsTheCourtsTheLocalPlayerRules()
	{
		using (Game game = Start())
		{
			Profile();
			Kingdom();
			game.Answer("playercourt/getkingdom", "{\"courts\":[{\"id\":4,\"name\":\"Lot\",\"king\":0},{\"id\":1,\"name\":\"Elm Park\",\"king\":11},"
				+ "{\"id\":2,\"name\":\"Dock\",\"king\":12},{\"id\":3,\"name\":\"Pier\",\"king\":13}],"
				+ "\"playerCourts\":[{\"id\":11,\"score\":57,\"player\":7,\"court\":1},{\"id\":12,\"score\":8,\"player\":7,\"court\":2},"
				+ "{\"id\":13,\"score\":90,\"player\":8,\"court\":3}],\"players\":[{\"id\":8,\"player_name\":\"Bo\"}],\"priority\":[\"playerCourts\",\"players\"]}");
			Find("Profile").SendMessage("OnClick");
			game.Frames(1f);
			Find("Kingdom").SendMessage("OnClick");
			game.Frames(2f);

			Assert.Single(game.Requests("playercourt/getkingdom"));
			Assert.Contains("Kingdom World Grid Element", Game.OpenElements);
			Assert.Equal("002", Find("Size").GetComponent<UILabel>().text);
			UILabel[] names = Find("World Grid").GetComponentsInChildren<UILabel>().Where(l => l.name == "Name").ToArray();
			Assert.Equal(new[] { "Elm Park", "Dock" }, names.Select(l => l.text));
			Assert.Equal("057", Find("World Grid").GetComponentsInChildren<UILabel>().First(l => l.name == "Score").text);
			Assert.Equal("phoenix", Find("World Grid").GetComponentInChildren<UISprite>().spriteName);
			Assert.Null(Find("World Empty"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void SuperCourtsListActivePromotionsAndEnterMPWithTheChosenOne()
	{
		using (Game game = Start(registered: true, bundle: true))
		{
			SupercourtsLogic logic = Element<SupercourtsLogic>("Supercourts Element");
			logic.table = Child<UITable>(logic.gameObject, "Promotions");
			logic.comingSoonText = Child<UILabel>(logic.gameObject, "Coming Soon");
			SupercourtsItem item = Prefab("Row", typeof(SupercourtsItem)).GetComponent<SupercourtsItem>();
			item.icon = Child<UISprite>(item.gameObject, "Icon");
			item.title = Child<UILabel>(item.gameObject, "Name");
			item.content = Child<UILabel>(item.gameObject, "Rules");
			Child<SupercourtsItemSelectButton>(item.gameObject, "Select", typeof(BoxCollider)).item = item;
			logic.itemPrefab = item.gameObject;
			Register(logic, Element<Transform>("Supercourts Title Element"));
			GameObject atlas = Prefab("Promotions/summerslam", typeof(UIAtlas));
			foreach (string element in MPMapView.view) if (Resources.Load("Elements/" + element) == null) Register(Element<Transform>(element));
			Host.Prefab("Spaces/MP Map Space", new GameObject("MP Map Space"));
			ELMERIA.Config.GetBool("mpWelcomeShown").Value = true;

			Find("Supercourts").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Contains("Supercourts Element", Game.OpenElements);
			Assert.Equal("SUMMER SLAM", Find("Name").GetComponent<UILabel>().text);
			Assert.Equal("small", Find("Icon").GetComponent<UISprite>().spriteName);
			Assert.Same(atlas.GetComponent<UIAtlas>(), Find("Icon").GetComponent<UISprite>().atlas);
			Assert.False(Find("Coming Soon").GetComponent<UILabel>().enabled);

			Find("Select").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal("summerslam", Broker.CurrentPromotion.code_name);
			Assert.Equal(MapLogic.FilterType.Promotion, MapLogic.Filter);
			Assert.Contains("MP Map Title Element", Game.OpenElements);
			Assert.NotNull(Find("MP Map Space(Clone)"));
			Assert.Empty(Game.Errors);
		}
	}

	static UIInput Input(GameObject parent, string name)
	{
		UIInput input = Child<UIInput>(parent, name);
		input.label = Child<UILabel>(input.gameObject, name + " Text");
		return input;
	}

	static void Type(string input, string text) { Find(input).GetComponent<UIInput>().text = text; }

	/// The login flow's elements: the choices (login, register, forgot, later), the three forms, the titles and
	/// the popup.
	static void Login()
	{
		LoginLogic logic = Element<LoginLogic>("Login Elements");
		logic.about = Child<UILabel>(logic.gameObject, "About");
		logic.table = Child<UITable>(logic.gameObject, "Items");
		logic.registerItem = Child(logic.table.gameObject, "Register Item");
		Child<LoginViewButton>(logic.registerItem, "Register", typeof(BoxCollider)).button = LoginViewButton.Buttons.Register;
		Child<LoginViewButton>(logic.table.gameObject, "Log In", typeof(BoxCollider)).button = LoginViewButton.Buttons.Login;
		logic.laterItem = Child(logic.table.gameObject, "Later Item");
		Child<LoginLaterButton>(logic.laterItem, "Later", typeof(BoxCollider));

		Transform loginForm = Element<Transform>("Login Form Elements");
		LoginForm login = Child<LoginForm>(loginForm.gameObject, "Submit Login", typeof(UIButton), typeof(BoxCollider));
		login.emailInput = Input(loginForm.gameObject, "Login Email");
		login.passwordInput = Input(loginForm.gameObject, "Login Password");
		login.forgotButton = Child(loginForm.gameObject, "Forgot", typeof(UIButton), typeof(BoxCollider));
		login.forgotButton.AddComponent<LoginViewButton>().button = LoginViewButton.Buttons.Forgot;

		Transform registerForm = Element<Transform>("Register Form Elements");
		RegisterForm register = Child<RegisterForm>(registerForm.gameObject, "Submit Register", typeof(UIButton), typeof(BoxCollider));
		register.emailInput = Input(registerForm.gameObject, "Register Email");
		register.passwordInput = Input(registerForm.gameObject, "Register Password");
		register.nameInput = Input(registerForm.gameObject, "Nickname");

		Transform forgotForm = Element<Transform>("Forgot Form Elements");
		ForgotForm forgot = Child<ForgotForm>(forgotForm.gameObject, "Submit Forgot", typeof(UIButton), typeof(BoxCollider));
		forgot.emailInput = Input(forgotForm.gameObject, "Forgot Email");

		GenericPopup popup = Element<GenericPopup>("Generic Popup Element");
		popup.title = Child<UILabel>(popup.gameObject, "Popup Title");
		popup.body = Child<UILabel>(popup.gameObject, "Popup Body");
		popup.blocker = Child(popup.gameObject, "Blocker", typeof(UISprite));
		Register(logic, loginForm, registerForm, forgotForm, popup, Element<Transform>("Login Title Element"),
			Element<Transform>("Register Form Title Element"), Element<Transform>("Forgot Form Title Element"), Element<Transform>("Forgot Success Elements"));
		Game.SetStatic(typeof(LoginLogic), "shown", false);
	}

	static string Popup { get { GameObject body = Find("Popup Body"); return body == null ? null : Find("Popup Title").GetComponent<UILabel>().text + ": " + body.GetComponent<UILabel>().text; } }

	[Fact]
	public void LoginRefusesABadEmailThenPostsAndLeavesTheFlowOnce()
	{
		using (Game game = Start())
		{
			Login();
			game.Answer("user/useraccount/login", "{\"loggedIn\":true,\"profile\":{\"id\":9,\"player_name\":\"Ace\",\"registered\":true}}");
			int left = 0;
			Assert.True(LoginLogic.ShowLogin(LoginLogic.Context.MPButton));
			LoginLogic.onLeaveFlow = () => left++;
			game.Frames(1f);
			Assert.Equal("LOG-IN TO AN EXISTING ACCOUNT OR REGISTER NOW TO WIN COOL MELTANIA PRIZES!", Find("About").GetComponent<UILabel>().text);
			Assert.NotNull(Find("Later"));
			Assert.False(LoginLogic.ShowLogin(LoginLogic.Context.FavoriteTeam));

			Find("Log In").SendMessage("OnClick");
			game.Frames(1f);
			Type("Login Email", "ace@court");
			Type("Login Password", "secret");
			Find("Submit Login").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal("EMAIL: EMAIL IS NOT FORMATTED CORRECTLY.", Popup);
			Assert.Empty(game.Requests("user/useraccount/login"));

			GenericPopup.Dismiss();
			game.Frames(1f);
			Type("Login Email", "ace@court.example");
			Find("Submit Login").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Contains("\"email\":\"ace@court.example\"", game.Requests("user/useraccount/login").Single().body);
			Assert.Contains("\"password\":\"secret\"", game.Requests("user/useraccount/login").Single().body);
			Assert.Equal(1, left);
			Assert.True(PlayerAgent.LocalPlayer.registered);
			Assert.Empty(Game.Errors);
		}
	}

	/// The team picker: a table of rows in a clipped draggable panel, each row with its select button.
	static void FavoriteTeam()
	{
		FavoriteTeamLogic logic = Element<FavoriteTeamLogic>("Favorite Team Element");
		GameObject panel = Child(logic.gameObject, "Panel", typeof(UIPanel), typeof(UIDraggablePanel));
		panel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 600f, 400f);
		logic.table = Child<UITable>(panel, "Teams");
		FavoriteTeamItem item = Prefab("Team Row", typeof(FavoriteTeamItem)).GetComponent<FavoriteTeamItem>();
		item.icon = Child<UISprite>(item.gameObject, "Team Icon");
		item.title = Child<UILabel>(item.gameObject, "Team Name");
		item.background = Child(item.gameObject, "Team Background", typeof(UISlicedSprite));
		item.selectedColor = Color.green;
		Child<FavoriteTeamItemSelectButton>(item.gameObject, "Choose", typeof(BoxCollider)).item = item;
		logic.itemPrefab = item.gameObject;
		Register(logic, Element<Transform>("Favorite Team Title Element"));
	}

	[Fact]
	public void ChoosingAFavoriteTeamSavesAndSendsItAndShowsItsLogo()
	{
		using (Game game = Start())
		{
			Profile();
			FavoriteTeam();
			Login();
			Find("Profile").SendMessage("OnClick");
			game.Frames(1f);
			Find("Favorite Team").SendMessage("OnClick");
			game.Frames(1f);
			GameObject[] rows = Find("Teams").GetComponentsInChildren<FavoriteTeamItem>().Select(i => i.gameObject).ToArray();
			Assert.Equal(new[] { "Golden State", "Phoenix", "Sacramento", "Boston", "New York", "Toronto" }, rows.Select(r => r.name));
			Assert.Equal("BOSTON", rows[3].GetComponent<FavoriteTeamItem>().title.text);
			Assert.Equal(new[] { false, true, false, false, false, false }, rows.Select(r => r.GetComponentInChildren<UISlicedSprite>().color == Color.green));

			rows[3].GetComponentInChildren<FavoriteTeamItemSelectButton>().SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal(4, PlayerAgent.LocalPlayer.favorite_team);
			Assert.Contains("\"favorite_team\":4", game.Requests("profile/updateplayer").Single().body);
			Assert.Contains(FlurryBinding.calls, c => c[1] as string == "Favorite Team Selected" && ((System.Collections.Generic.Dictionary<string, string>)c[2])["team"] == "Boston");
			Assert.Contains("Login Elements", Game.OpenElements);
			Find("Later").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Contains("Profile Element", Game.OpenElements);
			Assert.Equal("boston", Find("Logo").GetComponent<UISprite>().spriteName);
			Assert.Empty(Game.Errors);
		}
	}
}
