// The start: stands in for the Unity player loading the game's first scene. Scenes are not in this
// repository, so this does the host's part in code: it creates the root objects and boot components the
// scripts look up, a blank placeholder prefab for each element the main menu opens (the main menu element
// with its MainLogic), and the object whose View pushes the main menu; then it runs frames, printing the
// log and the open view elements.
//   dotnet run --project player -- [seconds, default 5]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class PlayerStart
{
	/// The device: screen, persistent data folder, network, id and model.
	public static void Device()
	{
		Host.SetScreen(800, 480, 240f);
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "player-data");
		Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.DeviceId = "player-device";
		Host.SetAndroidStatic("android.os.Build.MODEL", "Nexus S");
	}

	/// Registers the placeholder elements and builds the boot scene.
	public static void Boot()
	{
		foreach (string element in MainView.view)
		{
			GameObject go = Blank(element);
			// The main menu element carries its own logic, as in the game's scene.
			if (element == "Main Element") go.AddComponent<MainLogic>();
			Host.Prefab("Elements/" + element, go);
		}

		GameObject gameCamera = new GameObject("Game Camera", typeof(Camera), typeof(UICamera), typeof(Animation), typeof(AudioListener));
		gameCamera.tag = "MainCamera";
		GameObject uiRoot = new GameObject("UI Root", typeof(UIRoot));
		GameObject uiCamera = new GameObject("Camera", typeof(Camera), typeof(UICamera));
		uiCamera.transform.parent = uiRoot.transform;
		uiRoot.AddComponent<ViewManager>();

		// WebAgent first: the agents' static constructors, run by AgentAgent, submit requests.
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<WebAgent>();
		boot.AddComponent<AgentAgent>();
		boot.AddComponent<SessionAgentSelector>();
		boot.AddComponent<SessionPostData>();
		boot.AddComponent<DefaultErrorHandler>();
		boot.AddComponent<LocationServiceErrorHandler>();
		boot.AddComponent<GPLocationService>();
		new GameObject("Main View", typeof(MainView));
	}

	/// A placeholder for a view element prefab: an empty object with a ViewElement, built inactive.
	public static GameObject Blank(string name)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		go.AddComponent<ViewElement>();
		return go;
	}

	/// The view elements now open under the UI root.
	public static string[] OpenElements()
	{
		GameObject root = GameObject.Find("UI Root");
		if (root == null) return new string[0];
		return root.GetComponentsInChildren<ViewElement>().Select(e => e.name.Replace("(Clone)", "")).ToArray();
	}

	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 5f;
		Host.Echo = (type, text) => Console.WriteLine("[{0}] {1}", type, text);
		Host.Reset();
		Device();
		Boot();
		string shown = "";
		for (float t = 0f; t < seconds; t += 1f / 30f)
		{
			Host.AwaitRequests();
			Host.Step(1f / 30f);
			string open = string.Join(", ", OpenElements());
			if (open != shown) Console.WriteLine("Open elements: " + (open.Length > 0 ? open : "(none)"));
			shown = open;
		}
		Host.Quit();
		return 0;
	}
}
