/*
 * Builds the profile, kingdom, super-court, login and team-picker elements in code and checks them
 * against canned server JSON. Start boots a Game with the shared elements, answers the session
 * start and opens nothing. Each test then adds the screens it needs, clicks through by object name
 * and checks labels, open elements, requests sent and Game.Errors. Find uses GameObject.Find, so
 * it sees active objects only, and Popup reads the popup through it. JSON is written with single
 * quotes, which Answer turns into double quotes before handing it to the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// J17, J18, J19: the profile with its kingdom and the super courts; logging in, registering and resetting the
/// password; choosing the favourite team.
public class ProfileTests
{
	/// A prefab of its own (not a view element), handed over at once: what is added to it later stays asleep.
	static GameObject Prefab(string name, params Type[] components)
	{
		// Only the part after the last '/' names the object: "Promotions/summerslam" gives
		// "summerslam". "Tile" has no slash, so LastIndexOf returns -1 and the whole name is kept.
		GameObject go = new GameObject(name.Substring(name.LastIndexOf('/') + 1));
		// Components are added while the object is inactive, so they do not run on the prefab
		// itself.
		go.active = false;
		foreach (Type t in components) go.AddComponent(t);
		return Host.Prefab(name, go);
	}

	/// <summary>
	/// Returns null for objects that are inactive or absent, which the tests use to check that a
	/// row or popup is gone.
	/// </summary>
	static GameObject Find(string name) { return GameObject.Find(name); }
	static string Text(string label) { return Find(label).GetComponent<UILabel>().text; }
	static void Type(string input, string text) { Find(input).GetComponent<UIInput>().text = text; }
	/// <summary>
	/// Every single quote becomes a double quote, so {'id':7} is sent as {"id":7}. A value cannot
	/// contain an apostrophe.
	/// </summary>
	static void Answer(Game game, string path, string json) { game.Answer(path, json.Replace('\'', '"')); }

	static void Click(Game game, string name, float seconds = 1f)
	{
		Find(name).SendMessage("OnClick");
		game.Frames(seconds);
	}

	/// The popup's title and body as shown, or null when none is open.
	static string Popup { get { return Find("Popup Body") == null ? null : Text("Popup Title") + ": " + Text("Popup Body"); } }

	/// The game booted with the menu, borders, back button, wait indicator, popup and login elements; the session
	/// answers the local player (id 7, Phoenix fan), 42 coins, 3 new messages and the super court promotion's
	/// bundle, which the server serves only when told.
	static Game Start(bool registered = false, bool bundle = false, int team = 2)
	{
		Game game = new Game();
		// The team number and registered flag are spliced into the profile. The bundle URL points
		// at the test server's own port.
		Answer(game, "user/useraccount/startsession", "{'JSESSIONID':'s','profile':{'id':7,'player_name':'Ace','kingdom_size':2,'favorite_team':" + team + ",'registered':"
			+ (registered ? "true" : "false") + "},'playerItems':[{'guid':'c7','item':2,'quantity':42}],'newMessagesCount':3,"
			+ "'bundles':[{'name':'summerslam','version':1,'url':'http://127.0.0.1:" + game.server.port + "/'}]}");
		// Only when bundle is true is the bundle file written before the first frames. The
		// updating test writes it after boot instead.
		if (bundle) Bundle(game);
		Menu menu = MenuElement();
		// The Profile and Supercourts entries hang under the menu's button root, where the tests
		// click them by name.
		Child<MenuProfileButton>(menu.buttonRoot, "Profile", typeof(BoxCollider));
		Child<MenuSupercourtsButton>(menu.buttonRoot, "Supercourts", typeof(BoxCollider));
		Title title = TitleElement("Top Border Element");
		GenericPopup popup = Element<GenericPopup>("Generic Popup Element");
		popup.title = Child<UILabel>(popup.gameObject, "Popup Title");
		popup.body = Child<UILabel>(popup.gameObject, "Popup Body");
		popup.blocker = Child(popup.gameObject, "Popup Blocker", typeof(UISprite));
		Register(menu, title, popup, Element<Transform>("Bottom Border Element"), Element<BackButton>("Back Button Element"));
		WaitIndicatorPrefab();
		Login();
		game.Frames(1f);
		return game;
	}

	/// The server serves the promotion's bundle (its catalog names none of the assets the tests load).
	static void Bundle(Game game)
	{
		// The file lives in the answers folder under the client's major.minor version, "Android"
		// and the texture format.
		string file = Path.Combine(game.answers, ClientVersion.GetMajorMinor(), "Android", ClientVersion.GetTextureFormat(), "summerslam.assetbundle");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// The archive holds one entry, catalog.txt, with a single line.
		using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
			using (StreamWriter w = new StreamWriter(zip.CreateEntry("catalog.txt").Open())) w.Write("Promotions/readme");
	}

	/// The profile's elements: title, coins, team logo with its button, and the items (messages, change name, kingdom).
	static void Profile()
	{
		ProfileData data = Element<ProfileData>("Profile Data Element");
		data.coin = Child<UILabel>(data.gameObject, "Coins");
		FavoriteTeamLogo logo = Element<FavoriteTeamLogo>("Favorite Team Logo Element");
		logo.favoriteTeam = Child<UISprite>(logo.gameObject, "Logo");
		Child<FavoriteTeamButton>(logo.gameObject, "Favorite Team", typeof(BoxCollider));
		UITable table = Child<UITable>(Element<Transform>("Profile Element").gameObject, "Table");
		// The tests read the messages count from the label and expect the unread sprite tinted
		// with unReadColor.
		ProfileMessagesItem messages = Child<ProfileMessagesItem>(Child(table.gameObject, "Messages Row"), "Messages", typeof(BoxCollider));
		messages.label = Child<UILabel>(messages.gameObject, "Messages Label");
		Child<UISlicedSprite>(messages.gameObject, "Unread");
		messages.unReadColor = Color.red;
		// The change-name row gets the table. With the device offline, the profile is expected to
		// remove this row.
		Child<ProfileChangeNameItem>(Child(table.gameObject, "Change Name Row"), "Change Name", typeof(BoxCollider)).table = table;
		// The filter makes this button open the kingdom from the profile.
		Child<ProfileViewButton>(table.gameObject, "Kingdom", typeof(BoxCollider)).filter = ProfileView.Buttons.Kingdom;
		Register(data, logo, table.transform.parent, Element<ProfileTitle>("Profile Title Element"));
	}

	/// The kingdom's elements, with the world and super grids, and its court tile prefab.
	static void Kingdom()
	{
		KingdomTitle title = Element<KingdomTitle>("Kingdom Title Element");
		title.kingdomSizeLabel = Child<UILabel>(title.gameObject, "Size");
		Transform kingdom = Element<Transform>("Kingdom Element", typeof(KingdomLogic));
		Child<KingdomFilterButton>(kingdom.gameObject, "Super Filter").filter = KingdomView.FilterType.Super;
		KingdomCourt tile = Prefab("Tile", typeof(BoxCollider), typeof(KingdomCourt)).GetComponent<KingdomCourt>();
		tile.courtNameLabel = Child<UILabel>(tile.gameObject, "Name");
		tile.scoreLabel = Child<UILabel>(tile.gameObject, "Score");
		tile.teamLogo = Child<UISprite>(tile.gameObject, "Team");
		Register(title, kingdom);
		// Builds two grids, World and Super, each with three tiles per line, the shared tile
		// prefab and an empty-content object.
		foreach (KingdomView.FilterType filter in new[] { KingdomView.FilterType.World, KingdomView.FilterType.Super })
		{
			KingdomGrid grid = Element<KingdomGrid>("Kingdom " + filter + " Grid Element");
			grid.filter = filter;
			grid.grid = Child<UICenteredGrid>(grid.gameObject, filter + " Grid");
			grid.grid.maxPerLine = 3;
			grid.kingdomCourtPrefab = tile.gameObject;
			grid.emptyContent = Child(grid.gameObject, filter + " Empty");
			Register(grid);
		}
	}

	/// The super courts list with its row prefab, and the promotion's icon atlas.
	static UIAtlas Supercourts()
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
		// The atlas is registered as "Promotions/summerslam". Row icons and kingdom tiles are
		// expected to use it with sprite "small".
		return Prefab("Promotions/summerslam", typeof(UIAtlas)).GetComponent<UIAtlas>();
	}

	static UIInput Input(GameObject parent, string name)
	{
		UIInput input = Child<UIInput>(parent, name);
		// The input's text label is a child named after the input plus " Text".
		input.label = Child<UILabel>(input.gameObject, name + " Text");
		return input;
	}

	/// The login flow's elements: the choices (register, log in, later), the three forms and their titles; the
	/// flow counts as not yet shown this session.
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
		Transform loginForm = Element<Transform>("Login Form Elements"), registerForm = Element<Transform>("Register Form Elements");
		Transform forgotForm = Element<Transform>("Forgot Form Elements");
		LoginForm login = Child<LoginForm>(loginForm.gameObject, "Submit Login", typeof(UIButton), typeof(BoxCollider));
		login.emailInput = Input(loginForm.gameObject, "Login Email");
		login.passwordInput = Input(loginForm.gameObject, "Login Password");
		login.forgotButton = Child(loginForm.gameObject, "Forgot", typeof(UIButton), typeof(BoxCollider));
		login.forgotButton.AddComponent<LoginViewButton>().button = LoginViewButton.Buttons.Forgot;
		RegisterForm register = Child<RegisterForm>(registerForm.gameObject, "Submit Register", typeof(UIButton), typeof(BoxCollider));
		register.emailInput = Input(registerForm.gameObject, "Register Email");
		register.passwordInput = Input(registerForm.gameObject, "Register Password");
		register.nameInput = Input(registerForm.gameObject, "Nickname");
		Child<ForgotForm>(forgotForm.gameObject, "Submit Forgot", typeof(UIButton), typeof(BoxCollider)).emailInput = Input(forgotForm.gameObject, "Forgot Email");
		Register(logic, loginForm, registerForm, forgotForm, Element<Transform>("Login Title Element"), Element<Transform>("Register Form Title Element"),
			Element<Transform>("Forgot Form Title Element"), Element<Transform>("Forgot Success Elements"));
		// Static fields keep their value between Game instances in one process, so the flag is
		// reset for each Start.
		Game.SetStatic(typeof(LoginLogic), "shown", false);
	}

	/// The team picker: a table of rows in a clipped draggable panel, each row with its select button.
	static void FavoriteTeam()
	{
		FavoriteTeamLogic logic = Element<FavoriteTeamLogic>("Favorite Team Element");
		GameObject panel = Child(logic.gameObject, "Panel", typeof(UIPanel), typeof(UIDraggablePanel));
		// The clip range is 600 by 400, centred at the origin.
		panel.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 600f, 400f);
		logic.table = Child<UITable>(panel, "Teams");
		FavoriteTeamItem item = Prefab("Team Row", typeof(FavoriteTeamItem)).GetComponent<FavoriteTeamItem>();
		item.icon = Child<UISprite>(item.gameObject, "Team Icon");
		item.title = Child<UILabel>(item.gameObject, "Team Name");
		item.background = Child(item.gameObject, "Team Background", typeof(UISlicedSprite));
		// The test expects the row of the current favourite team to have its background tinted
		// green.
		item.selectedColor = Color.green;
		Child<FavoriteTeamItemSelectButton>(item.gameObject, "Choose", typeof(BoxCollider)).item = item;
		logic.itemPrefab = item.gameObject;
		Register(logic, Element<Transform>("Favorite Team Title Element"));
	}

	[Fact]
	public void ProfileShowsNameCoinsMessagesAndTeam()
	{
		using (Game game = Start())
		{
			Profile();
			Click(game, "Profile");
			Assert.Contains("Profile Element", Game.OpenElements);
			Assert.Equal("ACE", Text("Title"));
			// 42 coins show padded to five digits; the 3 new messages and team 2's "phoenix" logo
			// come from Start's session.
			Assert.Equal("00042", Text("Coins"));
			Assert.Equal("MESSAGES  ( 3 )", Text("Messages Label"));
			Assert.Equal(Color.red, Find("Unread").GetComponent<UISlicedSprite>().color);
			Assert.Equal("phoenix", Find("Logo").GetComponent<UISprite>().spriteName);
			Assert.NotNull(Find("Change Name Row"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void KingdomShowsTheCourtsTheLocalPlayerRules()
	{
		using (Game game = Start())
		{
			Profile();
			Kingdom();
			// Court 4 has no king. Courts 1 and 2 are ruled by player courts 11 and 12 of player
			// 7, the local player. Court 3 is ruled by player 8, so only Elm Park and Dock appear.
			Answer(game, "playercourt/getkingdom", "{'courts':[{'id':4,'name':'Lot','king':0},{'id':1,'name':'Elm Park','king':11},{'id':2,'name':'Dock','king':12},"
				+ "{'id':3,'name':'Pier','king':13}],'playerCourts':[{'id':11,'score':57,'player':7,'court':1},{'id':12,'score':8,'player':7,'court':2},"
				+ "{'id':13,'score':90,'player':8,'court':3}],'players':[{'id':8,'player_name':'Bo'}]}");
			Click(game, "Profile");
			Click(game, "Kingdom", 2f);
			Assert.Single(game.Requests("playercourt/getkingdom"));
			Assert.Contains("Kingdom World Grid Element", Game.OpenElements);
			Assert.Equal("002", Text("Size"));
			KingdomCourt[] tiles = Find("World Grid").GetComponentsInChildren<KingdomCourt>();
			Assert.Equal(new[] { "Elm Park", "Dock" }, tiles.Select(t => t.courtNameLabel.text));
			// Scores are padded to three digits, 57 → "057", and the size shows as "002" from
			// kingdom_size 2.
			Assert.Equal(new[] { "057", "008" }, tiles.Select(t => t.scoreLabel.text));
			Assert.Equal("phoenix", tiles[0].teamLogo.spriteName);
			Assert.Null(Find("World Empty"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void SuperCourtsListActivePromotionsAndEnterMPWithTheChosenOne()
	{
		using (Game game = Start(registered: true, bundle: true))
		{
			UIAtlas atlas = Supercourts();
			// Blank elements are registered only for MP map elements that Resources cannot already
			// load, so none is registered twice.
			foreach (string element in MPMapView.view) if (Resources.Load("Elements/" + element) == null) Register(Element<Transform>(element));
			Prefab("Spaces/MP Map Space");
			// With the welcome marked as shown, Select is expected to open the MP map directly.
			ELMERIA.Config.GetBool("mpWelcomeShown").Value = true;
			Click(game, "Supercourts");
			Assert.Contains("Supercourts Element", Game.OpenElements);
			Assert.Equal("SUMMER SLAM", Text("Name"));
			Assert.Equal("small", Find("Icon").GetComponent<UISprite>().spriteName);
			Assert.Same(atlas, Find("Icon").GetComponent<UISprite>().atlas);
			Assert.False(Find("Coming Soon").GetComponent<UILabel>().enabled);

			Click(game, "Select");
			// Select sets the current promotion and the map's promotion filter, then instantiates
			// the MP map space.
			Assert.Equal("summerslam", Broker.CurrentPromotion.code_name);
			Assert.Equal(MapLogic.FilterType.Promotion, MapLogic.Filter);
			Assert.NotNull(Find("MP Map Space(Clone)"));
			Assert.Contains("MP Map Title Element", Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void OfflineTheProfileHidesChangeNameAndBlocksTheKingdom()
	{
		using (Game game = Start())
		{
			Profile();
			// Reachability changes before the profile opens, so the profile already sees the
			// device as offline.
			Host.Reachability = NetworkReachability.NotReachable;
			Click(game, "Profile");
			Assert.Null(Find("Change Name Row"));
			Click(game, "Kingdom");
			Assert.Equal("OFFLINE: THIS FEATURE REQUIRES A DATA CONNECTION.", Popup);
			Assert.Contains("Profile Element", Game.OpenElements);
			// The offline kingdom shows the popup, keeps the profile open and sends no request.
			Assert.Empty(game.Requests("playercourt/getkingdom"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void KingdomSuperFilterShowsPromotionCourtsAndATileOpensCourtDetails()
	{
		using (Game game = Start())
		{
			Profile();
			Kingdom();
			UIAtlas atlas = Prefab("Promotions/summerslam", typeof(UIAtlas)).GetComponent<UIAtlas>();
			foreach (string element in CourtDetailsView.view) Register(Element<Transform>(element));
			Answer(game, "playercourt/getkingdom", "{'courts':[{'id':1,'name':'Elm Park','king':11},{'id':5,'name':'Beach','king':15,'promotion':1}],"
				+ "'playerCourts':[{'id':11,'score':57,'player':7,'court':1},{'id':15,'score':120,'player':7,'court':5}]}");
			Click(game, "Profile");
			Click(game, "Kingdom", 2f);
			// OnActivate(true) switches the kingdom to the super filter. The super grid replaces
			// the world grid and holds only court 5, the one with a promotion.
			Find("Super Filter").SendMessage("OnActivate", true);
			game.Frames(1f);
			Assert.Contains("Kingdom Super Grid Element", Game.OpenElements);
			Assert.DoesNotContain("Kingdom World Grid Element", Game.OpenElements);
			KingdomCourt tile = Find("Super Grid").GetComponentsInChildren<KingdomCourt>().Single();
			Assert.Equal("Beach", tile.courtNameLabel.text);
			Assert.Equal("120", tile.scoreLabel.text);
			// A promotion court's tile shows the promotion atlas's "small" sprite instead of a
			// team logo.
			Assert.Same(atlas, tile.teamLogo.atlas);
			Assert.Equal("small", tile.teamLogo.spriteName);

			tile.SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal(5, Broker.SelectedCourt.id);
			Assert.Contains("Court Details Element", Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void SuperCourtsWaitForTheirBundleAndAskUnregisteredPlayersToRegister()
	{
		using (Game game = Start())
		{
			Supercourts();
			// The bundle file is written only after boot. The first click gets the updating popup;
			// after a dismissal and a second of frames, the second click opens the list.
			Bundle(game);
			Click(game, "Supercourts");
			Assert.Equal("UPDATING: SUPER COURTS ARE UPDATING RIGHT NOW.  PLEASE COME BACK IN A MINUTE.", Popup);
			Assert.DoesNotContain("Supercourts Element", Game.OpenElements);
			GenericPopup.Dismiss();
			game.Frames(1f);
			Click(game, "Supercourts");
			Assert.Contains("Supercourts Element", Game.OpenElements);

			// The player is not registered, so choosing a court opens the login flow with the
			// super-court text and no MP map.
			Click(game, "Select");
			Assert.Contains("Login Elements", Game.OpenElements);
			Assert.Equal("PLEASE REGISTER TO PLAY ON SUPER COURTS AND WIN COOL MELTANIA PRIZES AND GEAR!", Text("About"));
			Assert.Null(Find("MP Map Space(Clone)"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void LoginRefusesABadEmailThenPostsAndLeavesTheFlowOnce()
	{
		using (Game game = Start())
		{
			Answer(game, "user/useraccount/login", "{'loggedIn':true,'profile':{'id':9,'player_name':'Ace','registered':true}}");
			int left = 0;
			// The first call shows the flow and returns true. A second call while it is shown
			// returns false.
			Assert.True(LoginLogic.ShowLogin(LoginLogic.Context.MPButton));
			// The leave-flow listener is set after ShowLogin and must fire exactly once by the
			// end.
			LoginLogic.onLeaveFlow = () => left++;
			game.Frames(1f);
			Assert.Equal("LOG-IN TO AN EXISTING ACCOUNT OR REGISTER NOW TO WIN COOL MELTANIA PRIZES!", Text("About"));
			Assert.NotNull(Find("Later"));
			Assert.False(LoginLogic.ShowLogin(LoginLogic.Context.FavoriteTeam));

			Click(game, "Log In");
			// "ace@court" is refused locally, before any request is sent.
			Type("Login Email", "ace@court");
			Type("Login Password", "secret");
			Click(game, "Submit Login");
			Assert.Equal("EMAIL: EMAIL IS NOT FORMATTED CORRECTLY.", Popup);
			Assert.Empty(game.Requests("user/useraccount/login"));
			GenericPopup.Dismiss();
			Type("Login Email", "ace@court.example");
			Click(game, "Submit Login");
			string body = game.Requests("user/useraccount/login").Single().body;
			Assert.Contains("\"email\":\"ace@court.example\"", body);
			Assert.Contains("\"password\":\"secret\"", body);
			Assert.Equal(1, left);
			Assert.True(PlayerAgent.LocalPlayer.registered);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void RegisterChecksEachFieldShowsServerErrorsAndLeavesTheFlowToTheProfile()
	{
		using (Game game = Start())
		{
			Profile();
			Click(game, "Profile");
			Click(game, "Change Name");
			Assert.Contains("Login Elements", Game.OpenElements);
			Assert.Null(Find("Later"));
			Click(game, "Register");
			Assert.Equal("REGISTER", Text("Title"));
			List<string> popups = new List<string>();
			Answer(game, "user/useraccount/register", "{'error':'[SERVER]Nickname taken'}");
			// Each round resets all three fields. "12345" has 5 characters and fails the password
			// check, "Al" has 2 and fails the nickname check, and only the third round reaches the
			// server.
			foreach (string[] entry in new[] { new[] { "12345", "Al" }, new[] { "123456", "Al" }, new[] { "123456", "Ace" } })
			{
				Type("Register Email", "ace@court.example");
				Type("Register Password", entry[0]);
				Type("Nickname", entry[1]);
				Click(game, "Submit Register");
				popups.Add(Popup);
				GenericPopup.Dismiss();
				game.Frames(0.1f);
			}
			// The server's "[SERVER]" prefix is dropped and its message is shown uppercased under
			// "TRY AGAIN".
			Assert.Equal(new[] { "PASSWORD: PASSWORD MUST BE AT LEAST 6 CHARACTERS.", "NICKNAME: NICKNAME MUST BE AT LEAST 3 CHARACTERS.", "TRY AGAIN: NICKNAME TAKEN" }, popups);
			Assert.True(Find("Submit Register").GetComponent<UIButton>().isEnabled);

			Answer(game, "user/useraccount/register", "{'registered':true}");
			Click(game, "Submit Register");
			// Two requests in total: the two failed rounds never reached the server.
			Assert.Equal(2, game.Requests("user/useraccount/register").Count);
			Assert.Contains("\"nickname\":\"Ace\"", game.Requests("user/useraccount/register")[1].body);
			// The sent body carries the nickname and preventDuplicate.
			Assert.Contains("\"preventDuplicate\":true", game.Requests("user/useraccount/register")[1].body);
			Assert.Contains("Profile Element", Game.OpenElements);
			Assert.DoesNotContain("Register Form Elements", Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ForgotPasswordShowsOfflineWhenTheServerFailsThenTheSuccessView()
	{
		using (Game game = Start())
		{
			LoginLogic.ShowLogin(LoginLogic.Context.Options);
			game.Frames(1f);
			Click(game, "Log In");
			Click(game, "Forgot");
			Type("Forgot Email", "ace@court.example");
			// No answer is registered for the reset yet, so the failing request shows the offline
			// popup.
			Click(game, "Submit Forgot");
			Assert.Equal("OFFLINE: THIS FEATURE REQUIRES A DATA CONNECTION.", Popup);
			GenericPopup.Dismiss();
			Answer(game, "profile/resetpassword", "{'forgotEmailSent':true}");
			Click(game, "Submit Forgot");
			Assert.Contains("\"email\":\"ace@court.example\"", game.Requests("profile/resetpassword").Last().body);
			Assert.Contains("Forgot Success Elements", Game.OpenElements);
			Assert.Null(Popup);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ChoosingAFavoriteTeamSavesAndSendsItAndShowsItsLogo()
	{
		using (Game game = Start())
		{
			Profile();
			FavoriteTeam();
			Click(game, "Profile");
			Click(game, "Favorite Team");
			FavoriteTeamItem[] rows = Find("Teams").GetComponentsInChildren<FavoriteTeamItem>();
			Assert.Equal(new[] { "GOLDEN STATE", "PHOENIX", "SACRAMENTO", "BOSTON", "NEW YORK", "TORONTO" }, rows.Select(r => r.title.text));
			// Team 2 from Start is the second row, PHOENIX, which alone is highlighted green.
			Assert.Equal(new[] { false, true, false, false, false, false }, rows.Select(r => r.background.GetComponent<UISlicedSprite>().color == Color.green));

			// Rows map to team ids from 1, so the fourth row, BOSTON, saves favorite_team 4.
			rows[3].GetComponentInChildren<FavoriteTeamItemSelectButton>().SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal(4, PlayerAgent.LocalPlayer.favorite_team);
			Assert.Contains("\"favorite_team\":4", game.Requests("profile/updateplayer").Single().body);
			// Choosing a team also logs a "Favorite Team Selected" analytics event with team
			// "Boston".
			Assert.Contains(FlurryBinding.calls, c => c[1] as string == "Favorite Team Selected" && ((Dictionary<string, string>)c[2])["team"] == "Boston");
			// The player is unregistered, so picking the team opens the login flow; Later returns
			// to the profile with the new logo.
			Assert.Contains("Login Elements", Game.OpenElements);
			Click(game, "Later");
			Assert.Contains("Profile Element", Game.OpenElements);
			Assert.Equal("boston", Find("Logo").GetComponent<UISprite>().spriteName);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void AfterAnMPRoundWithoutAFavoriteTeamTheTutorialPickerOpensAndReturnsToTheMap()
	{
		// Team 0 means no favourite, which makes closing the results open the picker.
		using (Game game = Start(team: 0))
		{
			FavoriteTeam();
			foreach (string element in new[] { "MP Map Element", "Jumbotron Element", "Court Details Element" }) Register(Element<Transform>(element));
			Transform results = Element<ScreenFlow>("Results Element").transform;
			// An empty sequence gives the results screen no steps of its own.
			results.GetComponent<ScreenFlow>().sequence = new Type[0];
			Child<ResultsCloseButton>(results.gameObject, "Close Results", typeof(BoxCollider));
			Register(results);
			AnimationClip clip = new AnimationClip();
			clip.SetCurve("", typeof(Transform), "localScale.z", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f)));
			// The camera gets a one-second "courtOutro" clip. The results are closed with two
			// seconds of frames, longer than the clip.
			Broker.GameCamera.animation.AddClip(clip, "courtOutro");
			// The stack a round on an MP court leaves: the map, its court details, the results.
			ViewManager.Push(new[] { "MP Map Element" });
			game.Frames(1f);
			Broker.SelectedCourt = new Court { id = 3 };
			ViewManager.Push(typeof(CourtDetailsView), true);
			game.Frames(1f);
			ViewManager.Push(typeof(ResultsView));
			game.Frames(1f);
			Click(game, "Close Results", 2f);
			// The order is checked as well: the picker's title sits between the top and bottom
			// borders, ahead of the list.
			Assert.Equal(new[] { "Asphalt Background Element", "Top Border Element", "Favorite Team Title Element", "Bottom Border Element", "Favorite Team Element" }, Game.OpenElements);
			// Picking the first row leads to the login flow with the tutorial's registration text.
			// Later then leaves only the MP map open.
			Find("Teams").GetComponentsInChildren<FavoriteTeamItemSelectButton>()[0].SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal("REGISTER NOW TO PICK YOUR NICKNAME AND BEGIN YOUR LEGACY!", Text("About"));
			Click(game, "Later");
			Assert.Equal(new[] { "MP Map Element" }, Game.OpenElements);
			Assert.Empty(Game.Errors);
		}
	}
}
