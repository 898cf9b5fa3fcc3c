using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Config = ELMERIA.Config;

/// The test scene: a fresh config over a temporary persistent folder, the server stand-in on a free loopback
/// port answering from its own folder, and (unless told otherwise) the game booted as the player boots it.
public sealed class Game : IDisposable
{
	public readonly GameServer server;
	public readonly string answers = Temp("answers"), store = Temp("store");

	public Game(bool boot = true)
	{
		Host.Reset();
		PlayerStart.Device();
		server = new GameServer(GameServer.FreePort(), answers);
		server.Start();
		NewConfig(store);
		Config.GetString("appURL").Set("127.0.0.1");
		Config.GetString("appPort").Set(server.port.ToString());
		Config.GetString("mapURL").Set("127.0.0.1");
		Config.GetString("mapPort").Set(server.port.ToString());
		SetStatic(typeof(WebAgent), "idle", true);
		SetStatic(typeof(WebAgent), "abortDispatch", false);
		SetStatic(typeof(WebAgent), "queue", new Queue<WebRequest>());
		SetStatic(typeof(Broker), "debugNetConnectionOn", null);
		// Left by a flow that an earlier test ended before its interstitial came up.
		InterstitialView.onPrimaryButton = InterstitialView.onSecondaryButton = null;
		// A round left running (the clock not out) leaves the analytics queueing its events.
		SetStatic(typeof(Analytics), "queueing", false);
		// The session request is sticky: until it is answered, it holds back every later request.
		Answer("user/useraccount/startsession", "{\"JSESSIONID\":\"test-session\"}");
		if (boot) PlayerStart.Boot();
	}

	static string Temp(string what)
	{
		string path = Path.Combine(Path.GetTempPath(), "game-tests-" + what + "-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	/// Starts like a new process over the given persistent folder: the config singleton, the loaded stores (and
	/// their write suspension) and the cached device id are static and have no reset of their own, so they are
	/// cleared before the config loads.
	public static void NewConfig(string persistentDataPath)
	{
		Host.PersistentDataPath = persistentDataPath;
		Host.DeviceId = "test-device";
		SetStatic(typeof(Device), "_uniqueId", null);
		SetStatic(typeof(Config), "config", null);
		((IDictionary)typeof(PersistentConfig).GetField("stores", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		SetStatic(typeof(PersistentConfig), "suspendCount", 0);
		Config.Initialize();
	}

	public static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
	}

	/// The server answers this JSON for /path.
	public void Answer(string path, string json)
	{
		string file = Path.Combine(answers, path + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, json);
	}

	/// The requests the server received for this path.
	public List<GameServer.Request> Requests(string path) { return server.Received.Where(r => r.path == path).ToList(); }

	/// Runs frames of 1/30 s for the given time, each after the answers to the requests made so far arrived.
	public void Frames(float seconds) { Host.Run(seconds); }

	/// Registers a view element prefab: an inactive object with a ViewElement and the given components.
	public static GameObject Element(string name, params Type[] components)
	{
		GameObject go = PlayerStart.Blank(name);
		foreach (Type t in components) go.AddComponent(t);
		Host.Prefab("Elements/" + name, go);
		return go;
	}

	/// Registers a blank element for each element of these views that has none yet.
	public static void Blanks(params Type[] views)
	{
		foreach (Type view in views)
			foreach (string name in (string[])view.GetField("view").GetValue(null))
				if (Resources.Load("Elements/" + name) == null) Element(name);
	}

	public static string[] OpenElements { get { return PlayerStart.OpenElements(); } }

	/// What was logged as an error or exception.
	public static string[] Errors
	{
		get { return Host.Log.Where(e => e.Key == LogType.Error || e.Key == LogType.Exception).Select(e => e.Value).ToArray(); }
	}

	public void Dispose()
	{
		server.Stop();
		Host.Reset();
		Directory.Delete(answers, true);
		Directory.Delete(store, true);
	}

	/// An object under a prefab being built, its components added once it is in place (so that none wakes).
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Child<T>(GameObject parent, string name, params Type[] components) where T : Component
	{
		return Child(parent, name, components.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
	}

	/// A view element prefab built inactive; Register hands it over once its children and fields are set.
	public static T Element<T>(string name, params Type[] components) where T : Component
	{
		GameObject go = PlayerStart.Blank(name);
		foreach (Type t in components.Concat(new[] { typeof(T) })) go.AddComponent(t);
		return go.GetComponent<T>();
	}

	public static void Register(params Component[] elements) { foreach (Component c in elements) Host.Prefab("Elements/" + c.name, c.gameObject); }

	/// The slide-out menu element as the scenes hold it, to register once its buttons are in: blocker,
	/// background, button root and close button.
	internal static Menu MenuElement()
	{
		Menu menu = Element<Menu>("Menu");
		menu.inputBlocker = Child(menu.gameObject, "Blocker");
		menu.buttonBackground = Child(menu.gameObject, "Background");
		menu.buttonRoot = Child(menu.gameObject, "Buttons");
		menu.closeButton = Child(menu.gameObject, "Close", typeof(UISprite));
		menu.disabledObjects = new GameObject[0];
		return menu;
	}

	/// A title element: its label and the label's shadow.
	internal static Title TitleElement(string name)
	{
		Title title = Element<Title>(name);
		title.label = Child<UILabel>(title.gameObject, "Title");
		title.shadow = Child<UILabel>(title.gameObject, "Shadow");
		return title;
	}

	/// Registers the wait indicator prefab: its spinner and the animation it plays.
	public static void WaitIndicatorPrefab()
	{
		GameObject wait = new GameObject("Wait Indicator") { active = false };
		wait.AddComponent<Animation>();
		wait.AddComponent<WaitIndicator>().indicator = Child(wait, "Spinner");
		Host.Prefab("Wait Indicator", wait);
	}
}
