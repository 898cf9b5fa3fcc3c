using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// J13 and J14: the multiplayer map near the player (location, tiles, courts, pin, filters, court details) and
/// searching courts by place.
public class MapTests
{
	const float Lat = 34.0608f, Lng = -118.4471f;
	static readonly byte[] Tile = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAAAAAA6mKC9AAAAD0lEQVR42mNoQAMMI1sAAAUMgAHjM1mKAAAAAElFTkSuQmCC");

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		return go;
	}

	/// A view element prefab under construction: registered once its children are in place, so that none wakes.
	static readonly System.Collections.Generic.List<GameObject> built = new System.Collections.Generic.List<GameObject>();
	static GameObject Element(string name, params Type[] components)
	{
		GameObject go = PlayerStart.Blank(name);
		foreach (Type t in components) go.AddComponent(t);
		built.Add(go);
		return go;
	}

	static T Part<T>(GameObject parent, string name) where T : Component { return Child(parent, name, typeof(T)).GetComponent<T>(); }

	/// A clip that runs a second and sends the given message at its end.
	static AnimationClip Clip(string message)
	{
		AnimationClip clip = new AnimationClip();
		clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f)));
		if (message != null) clip.AddEvent(new AnimationEvent { functionName = message, time = 1f });
		return clip;
	}

	/// The prefabs the map jobs load, built as the game holds them.
	static void Prefabs()
	{
		foreach (string e in new[] { "Top Border Element", "Bottom Border Element", "Login Title Element", "Interstitial Title Element",
			"Jumbotron Element", "Team Background Screen", "Back Button Element" })
			Game.Element(e);
		Child(Element("Login Elements"), "Later", typeof(LoginLaterButton));
		Child(Element("Interstitial Element"), "Go", typeof(InterstitialButton));

		GameObject space = Inactive("MP Map Space");
		MapLogic logic = space.AddComponent<MapLogic>();
		PinControl pin = space.AddComponent<PinControl>();
		space.AddComponent<Animation>().AddClip(Clip("OnPinDropped"), "pinDrop");
		GameObject control = Child(space, "Map Control", typeof(BoxCollider), typeof(MapControl));
		logic.map = Child(control, "Map");
		logic.map.transform.localScale = new Vector3(30f, 1f, 30f);
		logic.Planes = Child(logic.map, "Planes");
		logic.planes = Enumerable.Range(0, 16).Select(i => Child(logic.Planes, "Plane " + i, typeof(MeshRenderer))).ToArray();
		logic.RoyalPlanes = Child(logic.map, "Royal Planes");
		logic.royalPlanes = Enumerable.Range(0, 4).Select(i => Child(logic.RoyalPlanes, "Royal Plane " + i, typeof(MeshRenderer))).ToArray();
		logic.courtRoot = Child(control, "Courts");
		pin.pin = Child(space, "Pin");
		pin.logo = Part<UISprite>(pin.pin, "Logo");

		GameObject court = Inactive("MP Map Court");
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
		mapCourt.outline.gameObject.AddComponent<TweenColor>().enabled = false;
		mapCourt.crown = Child(court, "Crown");
		mapCourt.colliderObject = Child(court, "Collider", typeof(BoxCollider), typeof(MPMapCourtButton));
		mapCourt.colliderObject.GetComponent<MPMapCourtButton>().mapCourt = mapCourt;
		logic.courtPrefab = Host.Prefab("Test/MP Map Court", court);
		Host.Prefab("Spaces/MP Map Space", space);

		GameObject wait = Inactive("Wait Indicator");
		wait.AddComponent<Animation>();
		wait.AddComponent<WaitIndicator>().indicator = Child(wait, "Spinner");
		Host.Prefab("Wait Indicator", wait);

		GameObject popup = Element("Generic Popup Element", typeof(GenericPopup));
		popup.GetComponent<GenericPopup>().title = Part<UILabel>(popup, "Title");
		popup.GetComponent<GenericPopup>().body = Part<UILabel>(popup, "Body");
		popup.GetComponent<GenericPopup>().blocker = Child(popup, "Blocker");
		Child(popup, "Dismiss", typeof(GenericPopupDismissButton));

		GameObject title = Element("MP Map Title Element", typeof(Title), typeof(MPFilterTitle));
		title.GetComponent<Title>().label = Part<UILabel>(title, "Label");
		title.GetComponent<Title>().shadow = Part<UILabel>(title, "Shadow");

		GameObject zoom = Element("Zoom Buttons Element");
		foreach (int increment in new[] { 1, -1 })
		{
			ZoomButton button = Child(zoom, "Zoom " + increment, typeof(UIButton), typeof(ZoomButton)).GetComponent<ZoomButton>();
			button.increment = increment;
			button.configKey = increment > 0 ? "MaxZoom" : "MinZoom";
		}
		Child(zoom, "Recenter", typeof(MPRecenterMapButton));

		GameObject filters = Element("Courts Filter Buttons Element");
		MPFilterButton filter = Child(filters, "Filter", typeof(MPFilterButton)).GetComponent<MPFilterButton>();
		filter.buttonGroup = Child(filter.gameObject, "Group");
		filter.subFilters = new MPSubFilterButton[0];
		foreach (MapLogic.FilterType type in new[] { MapLogic.FilterType.Local, MapLogic.FilterType.Pro })
			Child(filter.buttonGroup, type.ToString(), typeof(MPFilterSubButton)).GetComponent<MPFilterSubButton>().filter = type;
		Child(filter.buttonGroup, "Search", typeof(UIButton), typeof(SearchCourtsButton));

		GameObject details = Element("Court Details Element", typeof(CourtDetailsLogic));
		details.AddComponent<Animation>().AddClip(Clip("OnIntroFinished"), "intro");
		details.GetComponent<ViewElement>().introMode = ViewElement.WaitMode.DontWait;
		details.GetComponent<CourtDetailsLogic>().startGameButton = Child(details, "Shoot", typeof(CourtDetailsShootButton));
		details.GetComponent<CourtDetailsLogic>().setPowerupButton = Child(details, "Set Powerup");
		GameObject kingScreen = Element("MP Court Details Screen", typeof(MPCourtDetailsScreen));
		kingScreen.GetComponent<MPCourtDetailsScreen>().courtName = Part<UILabel>(kingScreen, "Court Name");
		kingScreen.GetComponent<MPCourtDetailsScreen>().highScore = Part<UILabel>(kingScreen, "High Score");
		kingScreen.GetComponent<MPCourtDetailsScreen>().king = Part<UILabel>(kingScreen, "King");
		GameObject cantScreen = Element("MP Court Cant Shoot Screen", typeof(MPCourtCantShootScreen));
		cantScreen.GetComponent<MPCourtCantShootScreen>().courtName = Part<UILabel>(cantScreen, "Court Name");
		cantScreen.GetComponent<MPCourtCantShootScreen>().cantShoot = Part<UILabel>(cantScreen, "Cant Shoot");

		GameObject search = Element("Court Search Element", typeof(CourtSearchLogic));
		CourtSearchLevelButton[] levels = new[] { CourtSearchLevel.Country, CourtSearchLevel.State, CourtSearchLevel.City }.Select(level =>
		{
			CourtSearchLevelButton button = Child(search, level + " Level", typeof(CourtSearchLevelButton)).GetComponent<CourtSearchLevelButton>();
			button.level = level;
			button.selectedCircle = Part<UISprite>(button.gameObject, "Circle");
			return button;
		}).ToArray();
		search.GetComponent<CourtSearchLogic>().countryButton = levels[0];
		search.GetComponent<CourtSearchLogic>().stateButton = levels[1];
		search.GetComponent<CourtSearchLogic>().cityButton = levels[2];
		GameObject item = Inactive("Court Search Item");
		item.AddComponent<CourtSearchItem>().title = Part<UILabel>(item, "Title");
		item.GetComponent<CourtSearchItem>().button = Child(item, "Button", typeof(UISlicedSprite), typeof(CourtSearchItemButton)).GetComponent<CourtSearchItemButton>();
		Host.Prefab("Test/Court Search Item", item);
		foreach (CourtSearchLevelButton level in levels)
		{
			CourtSearchTable table = Element("Court Search " + level.level + " Element", typeof(CourtSearchTable)).GetComponent<CourtSearchTable>();
			table.level = level.level;
			table.table = Part<UITable>(table.gameObject, "Table");
			table.courtSearchItemPrefab = item;
		}
		foreach (GameObject e in built) Host.Prefab("Elements/" + e.name, e);
		built.Clear();
	}

	/// Map tiles around the place at this zoom, as the tile server holds them.
	static void Tiles(Game game, int zoom, float lat, float lng, byte[] png = null)
	{
		double n = Math.Pow(2, zoom), r = lat * Math.PI / 180;
		int cx = (int)((lng + 180) / 360 * n), cy = (int)((1 - Math.Log(Math.Tan(r) + 1 / Math.Cos(r)) / Math.PI) / 2 * n);
		for (int x = cx - 3; x <= cx + 3; x++)
			for (int y = cy - 3; y <= cy + 3; y++)
			{
				string file = Path.Combine(game.answers, "tiles", zoom.ToString(), x.ToString(), y + ".png");
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, png ?? Tile);
			}
	}

	static string Court(int id, string name, int king, float lat, float lng)
	{
		return "{\"id\":" + id + ",\"name\":\"" + name + "\",\"king\":" + king + ",\"center\":{\"x\":" + lng + ",\"y\":" + lat + "},\"extents\":{\"x\":0.0004,\"y\":0.0003}}";
	}

	/// A started game with the map's statics as a fresh process has them and the player at the place. The boot
	/// handlers of earlier games never unsubscribe, so their subscriptions are dropped before this one boots.
	static Game Start()
	{
		Game game = new Game(boot: false);
		Game.SetStatic(typeof(Messenger), "onLocationServiceDisabled", null);
		Game.SetStatic(typeof(GPLocationService), "onStatusChanged", null);
		Game.SetStatic(typeof(GPLocationService), "_status", GPLocationService.Status.None);
		Game.SetStatic(typeof(GPLocationService), "focusIsExplicit", false);
		Game.SetStatic(typeof(GPLocationService), "lastLocation", Vector2.zero);
		Game.SetStatic(typeof(MapLogic), "zoom", 14);
		Game.SetStatic(typeof(MapTileCache), "tiles", new System.Collections.Generic.Dictionary<string, Texture>());
		Game.SetStatic(typeof(MapTileCache), "queue", new System.Collections.Generic.List<string>());
		Game.SetStatic(typeof(LoginLogic), "shown", false);
		Game.SetStatic(typeof(WaitIndicator), "started", false);
		Game.SetStatic(typeof(WaitIndicator), "stopping", false);
		game.Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"s\"}");
		PlayerStart.Boot();
		Prefabs();
		Host.SetLocation(true, LocationServiceStatus.Running, Lat, Lng);
		game.Frames(1f);
		return game;
	}

	/// These view elements, and no others, are open.
	static void Open(System.Collections.Generic.IEnumerable<string> elements) { Assert.Equal(elements.OrderBy(e => e), Game.OpenElements.OrderBy(e => e)); }

	static string Courts(params string[] courts)
	{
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
			new GameObject("MP Button", typeof(MPButton)).SendMessage("OnClick");
			game.Frames(1f);
			GameObject.Find("Later").SendMessage("OnClick");
			game.Frames(1f);
			GameObject.Find("Go").SendMessage("OnClick");
			game.Frames(3f);

			Open(MPMapView.view);
			string request = game.Requests("playercourt/getcourts").Last().body;
			Assert.Contains("\"filter\":\"Local\"", request);
			Assert.Contains("\"playerIsHere\":true", request);
			Assert.Contains("\"playerLat\":34.0607", request);
			Assert.Equal(16, game.server.Received.Count(r => r.path.StartsWith("tiles/14/")));
			Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)).Cast<MeshRenderer>().Where(m => m.name.StartsWith("Plane")), m => Assert.Equal(16, m.material.mainTexture.width));
			Assert.True(GameObject.Find("Pin").activeInHierarchy);
			MPMapCourt[] courts = GameObject.Find("Courts").GetComponentsInChildren<MPMapCourt>();
			Assert.Equal(new[] { "Venice Beach", "Rancho Park" }, courts.Select(c => c.court.name));
			Assert.Equal("0042", courts[0].score.text);
			Assert.Equal(TeamAgent.GetTeamById(2).edge_color, courts[0].shape.color);

			courts[0].colliderObject.SendMessage("OnClick");
			game.Frames(2f);
			Assert.Contains("\"courtId\":1", game.Requests("playercourt/getleaders").Single().body);
			Open(MPMapView.view.Concat(CourtDetailsView.view).Concat(MPCourtDetailsScreen.screen));
			Assert.Equal("ACE", GameObject.Find("King").GetComponent<UILabel>().text);
			Assert.Equal("42", GameObject.Find("High Score").GetComponent<UILabel>().text);
			Assert.Empty(Game.Errors);
		}
	}

	/// Enters the multiplayer map as a player who has seen the login and the welcome.
	static void EnterMap(Game game)
	{
		Game.SetStatic(typeof(LoginLogic), "shown", true);
		ELMERIA.Config.GetBool("mpWelcomeShown").Value = true;
		new GameObject("MP Button", typeof(MPButton)).SendMessage("OnClick");
		game.Frames(3f);
	}

	[Fact]
	public void WithoutALocationThePopupLeadsBackToTheMainMenu()
	{
		foreach (bool allowed in new[] { false, true })
			using (Game game = Start())
			{
				// Refused by the user, or allowed but never getting a fix before the timeout.
				Host.SetLocation(allowed, LocationServiceStatus.Initializing, Lat, Lng);
				ELMERIA.Config.GetFloat("locationServiceTimeout").Value = 2f;
				EnterMap(game);
				Assert.StartsWith(allowed ? "YOUR LOCATION COULD NOT BE DETERMINED." : "YOU NEED LOCATION SERVICES TO PLAY MULTIPLAYER.",
					GameObject.Find("Body").GetComponent<UILabel>().text);
				GameObject.Find("Dismiss").SendMessage("OnClick");
				game.Frames(1f);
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
			Tiles(game, 11, Lat, Lng);
			game.Answer("playercourt/getcourts", Courts(Court(3, "Santa Monica", 0, Lat + 0.05f, Lng - 0.2f)));
			EnterMap(game);
			GameObject.Find("Filter").SendMessage("OnClick");
			GameObject.Find("Pro").SendMessage("OnClick");
			game.Frames(1f);
			Assert.Equal("Season", InterstitialView.content);
			GameObject.Find("Go").SendMessage("OnClick");
			game.Frames(3f);

			Assert.Contains("\"filter\":\"Pro\"", game.Requests("playercourt/getcourts").Last().body);
			Assert.Equal(16, game.server.Received.Count(r => r.path.StartsWith("tiles/11/")));
			Assert.Equal("PRO COURTS", GameObject.Find("Label").GetComponent<UILabel>().text);
			GameObject.Find("Courts").GetComponentInChildren<MPMapCourt>().colliderObject.SendMessage("OnClick");
			game.Frames(2f);
			Assert.Equal("Court out of range. Move closer to shoot on this court", GameObject.Find("Cant Shoot").GetComponent<UILabel>().text);
			Assert.Null(GameObject.Find("Shoot"));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void ASearchByCountryStateAndCityShowsThatPlaceOnTheMap()
	{
		using (Game game = Start())
		{
			game.Answer("playercourt/getcourts", Courts(Court(4, "Pier Court", 0, 34.0100f, -118.4960f)));
			EnterMap(game);
			GameObject.Find("Filter").SendMessage("OnClick");
			game.Answer("playercourt/searchcourts", "{\"courtSearchList\":{\"level\":\"Country\",\"data\":[\"USA\",\"Canada\"]}}");
			GameObject.Find("Search").SendMessage("OnClick");
			game.Frames(1f);
			game.Answer("playercourt/searchcourts", "{\"courtSearchList\":{\"level\":\"State\",\"data\":[\"Texas\",\"California\"]}}");
			GameObject.Find("USA").GetComponent<CourtSearchItem>().button.SendMessage("OnClick");
			game.Frames(1f);
			game.Answer("playercourt/searchcourts", "{\"courtSearchList\":{\"level\":\"City\",\"data\":[\"Santa Monica\",\"Los Angeles\"]}}");
			GameObject.Find("California").GetComponent<CourtSearchItem>().button.SendMessage("OnClick");
			game.Frames(1f);
			Open(CourtSearchView.cityView);
			Assert.Equal(new[] { "LOS ANGELES", "SANTA MONICA" }, GameObject.Find("Table").GetComponentsInChildren<CourtSearchItem>().Select(i => i.title.text));
			game.Answer("playercourt/searchcourts", "{\"courtSearchDone\":{\"location\":{\"x\":-118.4965,\"y\":34.0122}}}");
			GameObject.Find("Santa Monica").GetComponent<CourtSearchItem>().button.SendMessage("OnClick");
			game.Frames(2f);

			string[] searches = game.Requests("playercourt/searchcourts").Select(r => r.body).ToArray();
			Assert.Equal(new[] { "Country", "State", "City", "Courts" }, searches.Select(b => b.Substring(b.IndexOf("\"search\":\"") + 10).Split('"')[0]));
			Assert.Contains("\"city\":\"Santa Monica\"", searches[3]);
			Assert.Contains("\"state\":\"California\"", searches[3]);
			Assert.Contains("\"lng\":-118.49", game.Requests("playercourt/getcourts").Last().body);
			Open(MPMapView.view);
			Assert.Equal("SANTA MONICA", GameObject.Find("Label").GetComponent<UILabel>().text);
			Assert.Equal(new[] { "Pier Court" }, GameObject.Find("Courts").GetComponentsInChildren<MPMapCourt>().Select(c => c.court.name));
			Assert.Empty(Game.Errors);
		}
	}

	[Fact]
	public void MissingOrEmptyTilesStillLetThePinDropAndTheCourtsAppear()
	{
		foreach (bool empty in new[] { false, true })
			using (Game game = Start())
			{
				// Every tile missing, or every tile too small to show.
				if (empty) Tiles(game, 14, Lat, Lng, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR42mNoAAAAggCB2kUIOwAAAABJRU5ErkJggg=="));
				game.Answer("playercourt/getcourts", Courts(Court(2, "Rancho Park", 0, Lat - 0.003f, Lng - 0.002f)));
				EnterMap(game);
				Assert.True(GameObject.Find("Pin").activeInHierarchy);
				Assert.Single(GameObject.Find("Courts").GetComponentsInChildren<MPMapCourt>());
				Assert.Null(GameObject.Find("Spinner"));
				Assert.Empty(Game.Errors);
			}
	}
}
