/*
 * Exercises the multiplayer map end to end. Start resets the map and location statics to their
 * fresh-process values, boots with a session answer, builds every prefab the map loads through
 * Prefabs, and fixes the device location. Tests write tile images into the answers folder with
 * Tiles and queue court and search answers built by Court, Courts and List. They then click
 * through the menu, interstitial, filters and search and check requests, open elements, labels and
 * transforms. Element collects prefabs in a static list that Prefabs registers and empties at its
 * end, and Dispose resets the local player id after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// J13 and J14: the multiplayer map near the player (location, tiles, courts, pin, filters, court details) and
/// searching courts by place.
public class MapTests : IDisposable
{
	/// A profile answer makes its player the local one for the whole process; later tests start without.
	public void Dispose() { Game.SetStatic(typeof(PlayerAgent), "localPlayerId", 0); }

	/// <summary>
	/// The device location every test starts at; courts are placed by small offsets from it.
	/// </summary>
	const float Lat = 34.0608f, Lng = -118.4471f;
	/// <summary>
	/// The image bytes written for each tile unless a test passes its own.
	/// </summary>
	static readonly byte[] Tile = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAAAAAA6mKC9AAAAD0lEQVR42mNoQAMMI1sAAAUMgAHjM1mKAAAAAElFTkSuQmCC");

	static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		// Prefab roots are kept inactive, so their components do not wake until a copy is made.
		go.active = false;
		return go;
	}

	/// A view element prefab under construction: registered once its children are in place, so that none wakes.
	static readonly List<GameObject> built = new List<GameObject>();
	static GameObject Element(string name, params Type[] components)
	{
		GameObject go = PlayerStart.Blank(name);
		foreach (Type t in components) go.AddComponent(t);
		// The object is only collected here; Prefabs registers it after all its children are
		// added.
		built.Add(go);
		return go;
	}

	static T Element<T>(string name) where T : Component { return Element(name, typeof(T)).GetComponent<T>(); }
	static T Part<T>(GameObject parent, string name) where T : Component { return Child(parent, name, typeof(T)).GetComponent<T>(); }
	static T Part<T>(Component parent, string name) where T : Component { return Part<T>(parent.gameObject, name); }

	/// A clip that lowers the object at the path from the given height in a second and sends the message at its end.
	static AnimationClip Clip(string message, string path = "", float height = 0f)
	{
		AnimationClip clip = new AnimationClip();
		// The curve drives localPosition.y of the object at the path, for example from 20 down to
		// 0 over one second, with the message sent at the one-second mark.
		clip.SetCurve(path, typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, height), new Keyframe(1f, 0f)));
		clip.AddEvent(new AnimationEvent { functionName = message, time = 1f });
		return clip;
	}

	/// The prefabs the map jobs load, built as the game holds them.
	static void Prefabs()
	{
		foreach (string e in new[] { "Top Border Element", "Bottom Border Element", "Login Title Element", "Interstitial Title Element",
			"Jumbotron Element", "Team Background Screen", "Back Button Element" })
			Game.Element(e);
		// The login screen's "Later" button and the interstitial's "Go" button are what the tests
		// click by name.
		Child(Element("Login Elements"), "Later", typeof(LoginLaterButton));
		Child(Element("Interstitial Element"), "Go", typeof(InterstitialButton));

		GameObject space = Inactive("MP Map Space");
		MapLogic logic = space.AddComponent<MapLogic>();
		PinControl pin = space.AddComponent<PinControl>();
		// The space's pinDrop clip lowers its "Pin" child from 20 to 0 and ends in OnPinDropped.
		space.AddComponent<Animation>().AddClip(Clip("OnPinDropped", "Pin", 20f), "pinDrop");
		GameObject control = Child(space, "Map Control", typeof(BoxCollider), typeof(MapControl));
		logic.map = Child(control, "Map");
		// The map is scaled 30 times on x and z; the drag test's positions are measured against
		// this scale.
		logic.map.transform.localScale = new Vector3(30f, 1f, 30f);
		logic.Planes = Child(logic.map, "Planes");
		// Sixteen tile planes, which is why entering the map requests sixteen tiles.
		logic.planes = Enumerable.Range(0, 16).Select(i => Child(logic.Planes, "Plane " + i, typeof(MeshRenderer))).ToArray();
		logic.RoyalPlanes = Child(logic.map, "Royal Planes");
		logic.royalPlanes = Enumerable.Range(0, 4).Select(i => Child(logic.RoyalPlanes, "Royal Plane " + i, typeof(MeshRenderer))).ToArray();
		logic.courtRoot = Child(control, "Courts");
		pin.pin = Child(space, "Pin", typeof(PinBillboard));
		// The shadow follows the pin's transform.
		Child(space, "Shadow", typeof(MeshRenderer), typeof(PinShadow)).GetComponent<PinShadow>().pin = pin.pin.transform;
		pin.logo = Part<UISprite>(pin.pin, "Logo");

		GameObject court = Inactive("MP Map Court");
		court.AddComponent<Animation>();
		MPMapCourt mapCourt = court.AddComponent<MPMapCourt>();
		mapCourt.score = Part<UILabel>(court, "Score");
		mapCourt.shape = Part<UISprite>(court, "Shape");
		mapCourt.floor = Part<UISprite>(court, "Floor");
		mapCourt.leftKey = Part<UISprite>(court, "Left Key");
		mapCourt.rightKey = Part<UISprite>(court, "Right Key");
		mapCourt.threePointLine = Part<UISprite>(court, "Three Point Line");
		mapCourt.halfCourtLine = Part<UISprite>(court, "Half Court Line");
		mapCourt.logo = Part<UISprite>(court, "Logo");
		mapCourt.outline = Part<UISprite>(court, "Outline");
		// The outline's ping-pong colour tween starts disabled; the local king's court turns it
		// on.
		mapCourt.outline.gameObject.AddComponent<TweenColor>().enabled = false;
		mapCourt.outline.GetComponent<TweenColor>().style = UITweener.Style.PingPong;
		mapCourt.crown = Child(court, "Crown");
		mapCourt.colliderObject = Child(court, "Collider", typeof(BoxCollider), typeof(MPMapCourtButton));
		mapCourt.colliderObject.GetComponent<MPMapCourtButton>().mapCourt = mapCourt;
		// The court prefab is registered under "Test/" for the logic to instance, and the space
		// under "Spaces/".
		logic.courtPrefab = Host.Prefab("Test/MP Map Court", court);
		Host.Prefab("Spaces/MP Map Space", space);

		WaitIndicatorPrefab();

		GenericPopup popup = Element<GenericPopup>("Generic Popup Element");
		popup.title = Part<UILabel>(popup, "Title");
		popup.body = Part<UILabel>(popup, "Body");
		popup.blocker = Child(popup.gameObject, "Blocker");
		Child(popup.gameObject, "Dismiss", typeof(GenericPopupDismissButton));

		Title title = Element<Title>("MP Map Title Element");
		title.gameObject.AddComponent<MPFilterTitle>();
		title.label = Part<UILabel>(title, "Label");
		title.shadow = Part<UILabel>(title, "Shadow");

		GameObject zoom = Element("Zoom Buttons Element");
		foreach (int increment in new[] { 1, -1 })
		{
			ZoomButton button = Child(zoom, "Zoom " + increment, typeof(UIButton), typeof(ZoomButton)).GetComponent<ZoomButton>();
			button.increment = increment;
			// The +1 button is bound to the MaxZoom config key and the −1 button to MinZoom.
			button.configKey = increment > 0 ? "MaxZoom" : "MinZoom";
		}
		Child(zoom, "Recenter", typeof(MPRecenterMapButton));

		GameObject filters = Element("Courts Filter Buttons Element");
		MPFilterButton filter = Child(filters, "Filter", typeof(MPFilterButton)).GetComponent<MPFilterButton>();
		filter.buttonGroup = Child(filter.gameObject, "Group");
		// No sub filters, only the Local and Pro buttons and Search inside the filter's group.
		filter.subFilters = new MPSubFilterButton[0];
		foreach (MapLogic.FilterType type in new[] { MapLogic.FilterType.Local, MapLogic.FilterType.Pro })
			Child(filter.buttonGroup, type.ToString(), typeof(MPFilterSubButton)).GetComponent<MPFilterSubButton>().filter = type;
		Child(filter.buttonGroup, "Search", typeof(UIButton), typeof(SearchCourtsButton));

		// The details start their screens when the intro ends; the view does not wait for it.
		CourtDetailsLogic details = Element<CourtDetailsLogic>("Court Details Element");
		details.gameObject.AddComponent<Animation>().AddClip(Clip("OnIntroFinished"), "intro");
		// DontWait opens the details' screens without waiting for the intro clip.
		details.GetComponent<ViewElement>().introMode = ViewElement.WaitMode.DontWait;
		details.startGameButton = Child(details.gameObject, "Shoot", typeof(CourtDetailsShootButton));
		details.setPowerupButton = Child(details.gameObject, "Set Powerup");
		MPCourtDetailsScreen kingScreen = Element<MPCourtDetailsScreen>("MP Court Details Screen");
		kingScreen.courtName = Part<UILabel>(kingScreen, "Court Name");
		kingScreen.highScore = Part<UILabel>(kingScreen, "High Score");
		kingScreen.king = Part<UILabel>(kingScreen, "King");
		MPCourtCantShootScreen cantScreen = Element<MPCourtCantShootScreen>("MP Court Cant Shoot Screen");
		cantScreen.courtName = Part<UILabel>(cantScreen, "Court Name");
		cantScreen.cantShoot = Part<UILabel>(cantScreen, "Cant Shoot");

		CourtSearchLogic search = Element<CourtSearchLogic>("Court Search Element");
		// The level buttons are built in Country, State, City order, so indices 0, 1 and 2 match
		// the fields below.
		CourtSearchLevelButton[] levels = new[] { CourtSearchLevel.Country, CourtSearchLevel.State, CourtSearchLevel.City }.Select(level =>
		{
			CourtSearchLevelButton button = Part<CourtSearchLevelButton>(search, level + " Level");
			button.level = level;
			button.selectedCircle = Part<UISprite>(button, "Circle");
			return button;
		}).ToArray();
		search.countryButton = levels[0];
		search.stateButton = levels[1];
		search.cityButton = levels[2];
		CourtSearchItem item = Inactive("Court Search Item").AddComponent<CourtSearchItem>();
		item.title = Part<UILabel>(item, "Title");
		item.button = Child(item.gameObject, "Button", typeof(UISlicedSprite), typeof(CourtSearchItemButton)).GetComponent<CourtSearchItemButton>();
		Host.Prefab("Test/Court Search Item", item.gameObject);
		// One table element per level, all sharing the same row prefab.
		foreach (CourtSearchLevelButton level in levels)
		{
			CourtSearchTable table = Element<CourtSearchTable>("Court Search " + level.level + " Element");
			table.level = level.level;
			table.table = Part<UITable>(table, "Table");
			table.courtSearchItemPrefab = item.gameObject;
		}
		// Everything Element collected is registered under "Elements/" plus its name. The static
		// list is then emptied so the next test's Prefabs does not register it again.
		foreach (GameObject e in built) Host.Prefab("Elements/" + e.name, e);
		built.Clear();
	}

	/// Map tiles around the place at this zoom, as the tile server holds them.
	static void Tiles(Game game, int zoom, float lat, float lng, byte[] png = null)
	{
		// Standard web-map tile numbering: x = (lng + 180) / 360 · 2^zoom and y from the Mercator
		// latitude, both truncated. At zoom 14, (−118.4471 + 180) / 360 · 16384 ≈ 2801.3, so cx =
		// 2801.
		double n = Math.Pow(2, zoom), r = lat * Math.PI / 180;
		int cx = (int)((lng + 180) / 360 * n), cy = (int)((1 - Math.Log(Math.Tan(r) + 1 / Math.Cos(r)) / Math.PI) / 2 * n);
		// Writes a 7 by 7 block, 49 files centred on the place's tile.
		for (int x = cx - 3; x <= cx + 3; x++)
			for (int y = cy - 3; y <= cy + 3; y++)
			{
				// Files go to tiles/zoom/x/y.png under the answers folder, matching the
				// "tiles/14/" request paths counted later.
				string file = Path.Combine(game.answers, "tiles", zoom.ToString(), x.ToString(), y + ".png");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, png ?? Tile);
			}
	}

	static string Court(int id, string name, int king, float lat, float lng, string more = "")
	{
		// The centre's x is the longitude and y the latitude; every court gets the same small
		// extents, and the optional text is spliced before the closing brace.
		return "{\"id\":" + id + ",\"name\":\"" + name + "\",\"king\":" + king + ",\"center\":{\"x\":" + lng + ",\"y\":" + lat + "},\"extents\":{\"x\":0.0004,\"y\":0.0003}" + more + "}";
	}

	/// A started game with the map's statics as a fresh process has them and the player at the place. Any
	/// subscriptions left by earlier games are dropped before this one boots.
	static Game Start()
	{
		Game game = new Game(boot: false);
		// Statics from earlier games are put back to what a fresh process has, before booting.
		Game.SetStatic(typeof(Messenger), "onLocationServiceDisabled", null);
		Game.SetStatic(typeof(GPLocationService), "onStatusChanged", null);
		Game.SetStatic(typeof(GPLocationService), "_status", GPLocationService.Status.None);
		Game.SetStatic(typeof(GPLocationService), "focusIsExplicit", false);
		Game.SetStatic(typeof(GPLocationService), "lastLocation", Vector2.zero);
		// The map starts at zoom 14, the level the local tiles are written for.
		Game.SetStatic(typeof(MapLogic), "zoom", 14);
		Game.SetStatic(typeof(MapTileCache), "tiles", new Dictionary<string, Texture>());
		Game.SetStatic(typeof(MapTileCache), "queue", new List<string>());
		Game.SetStatic(typeof(LoginLogic), "shown", false);
		Game.SetStatic(typeof(WaitIndicator), "started", false);
		Game.SetStatic(typeof(WaitIndicator), "stopping", false);
		// The session answer must be in place before Boot.
		game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"s\"}");
		PlayerStart.Boot();
		Prefabs();
		// Location services are allowed and running at the fixed place.
		Host.SetLocation(true, LocationServiceStatus.Running, Lat, Lng);
		game.Frames(1f);
		return game;
	}

	static void Click(Game game, string name, float seconds = 1f)
	{
		// GameObject.Find sees only active objects, so clicking an inactive or missing name fails
		// with a null reference.
		GameObject.Find(name).SendMessage("OnClick");
		game.Frames(seconds);
	}

	/// Picks a row of the court search list.
	static void Pick(Game game, string row)
	{
		// The click goes to the row's button, not to the row itself.
		GameObject.Find(row).GetComponent<CourtSearchItem>().button.SendMessage("OnClick");
		game.Frames(1f);
	}

	/// <summary>
	/// For example, List("Country", "USA", "Canada") answers a country-level list with those two
	/// rows.
	/// </summary>
	static string List(string level, params string[] rows) { return "{\"courtSearchList\":{\"level\":\"" + level + "\",\"data\":[\"" + string.Join("\",\"", rows) + "\"]}}"; }
	static string Text(string label) { return GameObject.Find(label).GetComponent<UILabel>().text; }
	static MPMapCourt[] MapCourts() { return GameObject.Find("Courts").GetComponentsInChildren<MPMapCourt>(); }

	/// These view elements, and no others, are open.
	static void Open(IEnumerable<string> elements) { Assert.Equal(elements.OrderBy(e => e), Game.OpenElements.OrderBy(e => e)); }

	static string Courts(params string[] courts)
	{
		// Player 7 holds player-court 70, scoring 42 on court 1; a court whose king is 70 shows
		// that score and player.
		return "{\"priority\":[\"players\",\"playerCourts\",\"courts\"],\"players\":[{\"id\":7,\"player_name\":\"Ace\",\"favorite_team\":2}],"
			+ "\"playerCourts\":[{\"id\":70,\"score\":42,\"player\":7,\"court\":1}],\"courts\":[" + string.Join(",", courts) + "]}";
	}

	[Fact]
	public void EnteringMultiplayerShowsTheCourtsNearThePlayerAndACourtsKing()
	{
		using (Game game = Start())
		{
			Tiles(game, 14, Lat, Lng);
			game.Answer("playercourt/getcourts", Courts(Court(1, "Venice Beach", 70, Lat + 0.002f, Lng + 0.003f), Court(2, "Rancho Park", 0, Lat - 0.003f, Lng - 0.002f)));
			game.Answer("playercourt/getleaders", "{\"leaderIds\":[70]}");
			// The multiplayer button leads to the login screen, then "Later" to the welcome
			// interstitial, then "Go" to the map.
			new GameObject("MP Button", typeof(MPButton));
			Click(game, "MP Button");
			Open(LoginView.view);
			Click(game, "Later");
			Assert.Equal("MPWelcome", InterstitialView.content);
			Click(game, "Go", 3f);

			Open(MPMapView.view);
			string request = game.Requests("playercourt/getcourts").Last().body;
			Assert.Contains("\"filter\":\"Local\"", request);
			Assert.Contains("\"playerIsHere\":true", request);
			// The request carries the player's place, flagged as being there, under the Local
			// filter.
			Assert.Contains("\"playerLat\":34.0607", request);
			// Sixteen tile requests at zoom 14, one per plane.
			Assert.Equal(16, game.server.Received.Count(r => r.path.StartsWith("tiles/14/")));
			Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)).Cast<MeshRenderer>().Where(m => m.name.StartsWith("Plane")), m => Assert.Equal(16, m.material.mainTexture.width));
			Assert.True(GameObject.Find("Pin").activeInHierarchy);
			Assert.Equal(1f, GameObject.Find("Shadow").renderer.material.color.a);
			MPMapCourt[] courts = MapCourts();
			Assert.Equal(new[] { "Venice Beach", "Rancho Park" }, courts.Select(c => c.court.name));
			// The king's score of 42 is shown padded to four digits.
			Assert.Equal("0042", courts[0].score.text);
			Assert.Equal("LOCAL COURTS", Text("Label"));
			// The court takes the edge colour of the king's favourite team, team 2.
			Assert.Equal(TeamAgent.GetTeamById(2).edge_color, courts[0].shape.color);

			courts[0].colliderObject.SendMessage("OnClick");
			game.Frames(2f);
			// Opening a court asks for its leaders and shows the king's name upper-cased with the
			// high score.
			Assert.Contains("\"courtId\":1", game.Requests("playercourt/getleaders").Single().body);
			Open(MPMapView.view.Concat(CourtDetailsView.view).Concat(MPCourtDetailsScreen.screen));
			Assert.Equal("ACE", Text("King"));
			Assert.Equal("42", Text("High Score"));

			// A shooting space prefab is registered, so Shoot has a space to instance.
			Host.Prefab("Spaces/Shooting Space", Inactive("Shooting Space"));
			Click(game, "Shoot");
			Assert.NotNull(GameObject.Find("Shooting Space(Clone)"));
			Assert.Empty(Game.Errors);
		}
	}

	/// Enters the multiplayer map, where the server answers these courts, as a player who has seen the login and
	/// the welcome.
	static void EnterMap(Game game, string courts)
	{
		// A null leaves no courts answer queued, for tests that never reach the map.
		if (courts != null) game.Answer("playercourt/getcourts", courts);
		Game.SetStatic(typeof(LoginLogic), "shown", true);
		// Login and welcome are marked as seen, so the button goes straight to the map.
		ELMERIA.Config.GetBool("mpWelcomeShown").Value = true;
		new GameObject("MP Button", typeof(MPButton));
		Click(game, "MP Button", 3f);
	}

	[Fact]
	public void OfflineTheMultiplayerButtonOnlyShowsAPopup()
	{
		using (Game game = Start())
		{
			// Without a network, the button shows the data-connection popup and never loads the
			// map space.
			Host.Reachability = NetworkReachability.NotReachable;
			new GameObject("MP Button", typeof(MPButton));
			Click(game, "MP Button");
			Assert.Equal("THIS FEATURE REQUIRES A DATA CONNECTION.", Text("Body"));
			Assert.Null(GameObject.Find("MP Map Space(Clone)"));
		}
	}

	[Fact]
	public void WithoutALocationThePopupLeadsBackToTheMainMenu()
	{
		// Runs once with location refused and once allowed but never fixed.
		foreach (bool allowed in new[] { false, true })
			using (Game game = Start())
			{
				// Refused by the user, or allowed but never getting a fix before the timeout.
				Host.SetLocation(allowed, LocationServiceStatus.Initializing, Lat, Lng);
				// A two-second timeout for the allowed run to give up on a fix.
				ELMERIA.Config.GetFloat("locationServiceTimeout").Value = 2f;
				// A scene change replaces the handler; only the new one answers.
				UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType(typeof(LocationServiceErrorHandler)));
				new GameObject("Handler", typeof(LocationServiceErrorHandler));
				game.Frames(0.1f);
				EnterMap(game, null);
				Assert.StartsWith(allowed ? "YOUR LOCATION COULD NOT BE DETERMINED." : "YOU NEED LOCATION SERVICES TO PLAY MULTIPLAYER.",
					Text("Body"));
				Click(game, "Dismiss");
				// Dismissing must not trigger a second popup show while one is showing.
				Assert.DoesNotContain(Host.Log, e => e.Value.Contains("GenericPopup.Show() while currently shown"));
				Open(MainView.view);
				Assert.Empty(game.Requests("playercourt/getcourts"));
				Assert.Empty(Game.Errors);
			}
	}

	[Fact]
	public void TheProFilterAsksForItsCourtsAndAFarCourtCannotBeShot()
	{
		using (Game game = Start())
		{
			// The Pro filter looks at zoom 11, so its tiles are written there.
			Tiles(game, 11, Lat, Lng);
			// The court sits 0.2 degrees of longitude from the player, far enough to be out of
			// range.
			EnterMap(game, Courts(Court(3, "Santa Monica", 0, Lat + 0.05f, Lng - 0.2f)));
			Click(game, "Filter", 0f);
			Click(game, "Pro");
			// Choosing Pro goes through the Season interstitial before the map reloads.
			Assert.Equal("Season", InterstitialView.content);
			Click(game, "Go", 3f);

			Assert.Contains("\"filter\":\"Pro\"", game.Requests("playercourt/getcourts").Last().body);
			Assert.Equal(16, game.server.Received.Count(r => r.path.StartsWith("tiles/11/")));
			Assert.Equal("PRO COURTS", Text("Label"));
			MapCourts()[0].colliderObject.SendMessage("OnClick");
			game.Frames(2f);
			Assert.Equal("Court out of range. Move closer to shoot on this court", Text("Cant Shoot"));
			// An out-of-range court shows the cannot-shoot screen and has no Shoot button.
			Assert.Null(GameObject.Find("Shoot"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ASearchByCountryStateAndCityShowsThatPlaceOnTheMap()
	{
		using (Game game = Start())
		{
			EnterMap(game, Courts(Court(4, "Pier Court", 0, 34.0100f, -118.4960f)));
			Click(game, "Filter", 0f);
			game.Answer("playercourt/searchcourts", List("Country", "USA", "Canada"));
			Click(game, "Search");
			// Each answer is queued before the pick that asks for it, since the next list is
			// requested at the click.
			game.Answer("playercourt/searchcourts", List("State", "Texas", "California"));
			Pick(game, "USA");
			game.Answer("playercourt/searchcourts", List("City", "Santa Monica", "Los Angeles"));
			Pick(game, "California");
			Open(CourtSearchView.cityView);
			// Rows are shown upper-cased and in alphabetical order, whatever order the answer
			// gave.
			Assert.Equal(new[] { "LOS ANGELES", "SANTA MONICA" }, GameObject.Find("Table").GetComponentsInChildren<CourtSearchItem>().Select(i => i.title.text));
			// The final search answers a location whose x is the longitude and y the latitude.
			game.Answer("playercourt/searchcourts", "{\"courtSearchDone\":{\"location\":{\"x\":-118.4965,\"y\":34.0122}}}");
			Pick(game, "Santa Monica");

			string[] searches = game.Requests("playercourt/searchcourts").Select(r => r.body).ToArray();
			// 10 is the length of "search":" with its quotes, so the substring starts at the
			// search kind's first letter.
			Assert.Equal(new[] { "Country", "State", "City", "Courts" }, searches.Select(b => b.Substring(b.IndexOf("\"search\":\"") + 10).Split('"')[0]));
			Assert.Contains("\"city\":\"Santa Monica\"", searches[3]);
			Assert.Contains("\"state\":\"California\"", searches[3]);
			// The courts request is centred on the searched longitude, not the player's.
			Assert.Contains("\"lng\":-118.49", game.Requests("playercourt/getcourts").Last().body);
			Open(MPMapView.view);
			Assert.Equal("SANTA MONICA", Text("Label"));
			Assert.Equal(new[] { "Pier Court" }, MapCourts().Select(c => c.court.name));

			// The Local filter brings the map back to the player.
			Click(game, "Filter", 0f);
			Click(game, "Local", 2f);
			Assert.Equal("LOCAL COURTS", Text("Label"));
			// Back under Local, the request uses the player's own longitude again.
			Assert.Contains("\"lng\":-118.45", game.Requests("playercourt/getcourts").Last().body);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void MissingOrEmptyTilesStillLetThePinDropAndTheCourtsAppear()
	{
		// Runs once with no tiles written and once with a replacement image for every tile.
		foreach (bool empty in new[] { false, true })
			using (Game game = Start())
			{
				// Every tile missing, or every tile too small to show.
				if (empty) Tiles(game, 14, Lat, Lng, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR42mNoAAAAggCB2kUIOwAAAABJRU5ErkJggg=="));
				EnterMap(game, Courts(Court(2, "Rancho Park", 0, Lat - 0.003f, Lng - 0.002f)));
				Assert.True(GameObject.Find("Pin").activeInHierarchy);
				Assert.Single(MapCourts());
				// No spinner is left waiting on tiles.
				Assert.Null(GameObject.Find("Spinner"));
				Assert.Empty(Game.Errors);
			}
	}

	[Fact]
	public void ZoomStepsWithinTheFilterAndPastItsEndIntoTheNextTier()
	{
		using (Game game = Start())
		{
			EnterMap(game, Courts());
			UIButton zoomIn = GameObject.Find("Zoom 1").GetComponent<UIButton>();
			// Two zoom-ins from 14 reach 16, where the zoom-in button turns disabled.
			Click(game, "Zoom 1");
			Click(game, "Zoom 1");
			Assert.Contains(game.server.Received, r => r.path.StartsWith("tiles/16/"));
			Assert.False(zoomIn.isEnabled);
			// Four zoom-outs from 16 reach 12, past the Local range, which brings up the Season
			// interstitial and the Pro filter.
			for (int i = 0; i < 4; i++) Click(game, "Zoom -1");
			Assert.Equal("Season", InterstitialView.content);
			Click(game, "Go");
			Assert.Contains(game.server.Received, r => r.path.StartsWith("tiles/12/"));
			Assert.Contains("\"filter\":\"Pro\"", game.Requests("playercourt/getcourts").Last().body);
			// Seven courts requests in all across the zooms and the filter change.
			Assert.Equal(7, game.Requests("playercourt/getcourts").Count);
		}
	}

	[Fact]
	public void DraggingACourtPansTheMapWithinItsBoundsAndRecenterBringsItBack()
	{
		using (Game game = Start())
		{
			EnterMap(game, Courts(Court(2, "Rancho Park", 0, Lat - 0.003f, Lng - 0.002f)));
			// The rotate speed sets how far a sideways drag turns the map.
			ELMERIA.Config.GetFloat("mapRotateSpeed").Value = 0.05f;
			Transform control = GameObject.Find("Map Control").transform;
			GameObject court = MapCourts()[0].colliderObject;
			court.SendMessage("OnDrag", new Vector2(300f, -150f));
			// A drag of (300, −150) puts the control at (10, 0, −5), a thirtieth of the drag, with
			// screen y mapped to z.
			Assert.True(Vector3.Distance(new Vector3(10f, 0f, -5f), control.position) < 0.01f);
			float turn = control.eulerAngles.y;
			court.SendMessage("OnDrag", new Vector2(3000f, 3000f));
			// A much larger drag leaves the position where it was, at the pan's bound.
			Assert.True(Vector3.Distance(new Vector3(10f, 0f, -5f), control.position) < 0.01f);
			// The same sideways drag again turns the map as far again.
			court.SendMessage("OnDrag", new Vector2(300f, 0f));
			// Compared to two decimal places.
			Assert.Equal(2f * turn, control.eulerAngles.y, 2);
			Click(game, "Recenter", 1.5f);
			// Recenter brings the control back to the origin within a second and a half.
			Assert.True(control.localPosition.magnitude < 0.01f);
		}
	}

	[Fact]
	public void TheProjectionKeepsLongitudeAtAnyScale()
	{
		// A quarter turn east is a quarter of the globe's 8 tiles at zoom 3, whatever the tile scale.
		Assert.Equal(2f, new MapProjection(1, 3).CoordinatesToPixel(new Vector2(90f, 0f)).x);
		Assert.Equal(2f, new MapProjection(2, 3).CoordinatesToPixel(new Vector2(90f, 0f)).x);
	}

	[Fact]
	public void TheDeviceMovingUnderAnExplicitPlaceIsHeardInTheBackground()
	{
		using (Game game = Start())
		{
			GPLocationService.StartService();
			game.Frames(1f);
			// An explicit place is set at the searched coordinates, then the device reports a fix
			// further north.
			GPLocationService.SetExplicitLocation(new Vector2(-118.4965f, 34.0122f));
			Host.SetLocation(true, LocationServiceStatus.Running, Lat + 0.01f, Lng);
			Vector2 heard = Vector2.zero;
			GPLocationService.OnBackgroundLocationChanged listener = location => heard = location;
			GPLocationService.onBackgroundLocationChanged += listener;
			GPLocationService.UpdateLocation();
			GPLocationService.onBackgroundLocationChanged -= listener;
			// The background listener hears the device's fix as (longitude, latitude), while
			// Location stays at the explicit place.
			Assert.Equal(new Vector2(Lng, Lat + 0.01f), heard);
			Assert.Equal(new Vector2(-118.4965f, 34.0122f), GPLocationService.Location);
		}
	}

	[Fact]
	public void CourtsTakeTheirPromotionOrRoyalColoursAndTheLocalKingsCourtWearsTheCrown()
	{
		using (Game game = Start())
		{
			// An atlas prefab registered under the promotion's path, for the promoted court's
			// logo.
			GameObject atlas = Inactive("Summer Atlas");
			atlas.AddComponent<UIAtlas>();
			Host.Prefab("Promotions/summerslam", atlas);
			// Profile 9 is the local player; their player-court 90 makes them king of court 1.
			// Court 2 has a promotion and court 3 a royal level.
			EnterMap(game, "{\"priority\":[\"profile\",\"playerCourts\",\"courts\"],\"profile\":{\"id\":9,\"favorite_team\":1},"
				+ "\"playerCourts\":[{\"id\":90,\"score\":5,\"player\":9,\"court\":1}],\"courts\":[" + Court(1, "Home", 90, Lat, Lng + 0.002f) + ","
				+ Court(2, "Summer", 0, Lat + 0.002f, Lng, ",\"promotion\":1") + "," + Court(3, "Crown", 0, Lat - 0.002f, Lng, ",\"royal_level\":2") + "]}");
			MPMapCourt[] courts = MapCourts();
			// Colours come from teams 1, 21 and 32: the local player's team, and the teams tied to
			// the promotion and the royal level.
			Assert.Equal(new[] { 1, 21, 32 }.Select(t => TeamAgent.GetTeamById(t).edge_color), courts.Select(c => c.shape.color));
			Assert.Equal(new[] { true, false, false }, courts.Select(c => c.crown.activeSelf));
			// Only the local king's court wears the crown and pulses its outline.
			Assert.True(courts[0].outline.GetComponent<TweenColor>().enabled);
			Assert.Equal(atlas.GetComponent<UIAtlas>(), courts[1].logo.atlas);
			Assert.Equal("court_floor_summerslam_logo", courts[1].logo.spriteName);
			// The pin's logo shows the local player's favourite team.
			Assert.Equal("goldenstate", GameObject.Find("Pin").GetComponentInChildren<UISprite>().spriteName);
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void SearchLevelButtonsGoBackAndAnUnchangedPickReusesItsListWhileAPendingSearchBlocksPicks()
	{
		using (Game game = Start())
		{
			EnterMap(game, Courts());
			Click(game, "Filter", 0f);
			game.Answer("playercourt/searchcourts", List("Country", "USA", "Canada"));
			Click(game, "Search");
			game.Answer("playercourt/searchcourts", List("State", "Texas"));
			GameObject usa = GameObject.Find("USA").GetComponent<CourtSearchItem>().button.gameObject;
			usa.SendMessage("OnClick");
			// Two clicks in one frame send a single state search, since the first is still
			// pending.
			usa.SendMessage("OnClick");
			game.Frames(1f);
			Open(CourtSearchView.stateView);
			// The Country level button goes back to the country list.
			Click(game, "Country Level");
			Open(CourtSearchView.countryView);
			Pick(game, "USA");
			Open(CourtSearchView.stateView);
			// Picking USA again reuses its state list, so only the country and state searches were
			// sent.
			Assert.Equal(2, game.Requests("playercourt/searchcourts").Count);
			Assert.Empty(Game.Errors);
		}
	}
}
