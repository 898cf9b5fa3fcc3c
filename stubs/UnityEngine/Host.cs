// The host's side of the engine stand-in: what the Unity player (or a test) does around the scripts. Step a
// frame, reset the scene, register assets under a resource path, set the screen and device values, deliver
// input, press an immediate-mode GUI button, report a collision or trigger, and read the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		/// Runs one frame of dt seconds of real time (game time is scaled by Time.timeScale).
		public static void Step(float dt)
		{
			Application.isPlaying = true;
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Scene.Frame();
			Input.keysDown.Clear();
			for (int i = 0; i < 3; i++) Input.buttonsDown[i] = false;
		}

		/// Waits (real time, at most the given milliseconds) until every HTTP request made so far has its answer,
		/// so that a run does not depend on how fast the network is.
		public static void AwaitRequests(int milliseconds = 5000)
		{
			System.Threading.Tasks.Task[] pending;
			lock (WWW.inFlight)
			{
				WWW.inFlight.RemoveAll(t => t.IsCompleted);
				pending = WWW.inFlight.ToArray();
			}
			System.Threading.Tasks.Task.WaitAll(pending, milliseconds);
		}

		/// The player went to the background (or came back), or quits: sent to every object, as Unity does.
		public static void Pause(bool paused) { foreach (GameObject go in Scene.All()) Scene.Send(go, "OnApplicationPause", paused, true); }
		public static void Quit() { foreach (GameObject go in Scene.All()) Scene.Send(go, "OnApplicationQuit", null, false); }

		/// Steps frames of dt seconds until the given real time has passed.
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += dt)
			{
				AwaitRequests();
				Step(dt);
			}
		}

		/// Loads a new scene: destroys every object (those kept by DontDestroyOnLoad too when everything is
		/// set), and with everything also clears time, input, registered assets, the log and the device values.
		public static void Reset(bool everything = true)
		{
			Scene.Reset(everything);
			if (!everything) return;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Resources.registered.Clear();
			Debug.entries.Clear();
			Input.keysDown.Clear();
			Input.service = new LocationService();
			GUI.drawn.Clear();
			GUI.typed.Clear();
			AndroidJavaObject.calls.Clear();
			AndroidJavaObject.statics.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.platform = RuntimePlatform.Android;
		}

		/// Makes Resources.Load(path) answer this asset.
		public static void Register(string path, Object asset) { Resources.registered[path] = asset; }

		/// A prefab: an object that Resources.Load returns and Instantiate copies; it is not in play itself,
		/// and what is added to it afterwards stays asleep. Build it inactive (so that nothing wakes before it
		/// comes here); it becomes active, so that its copies are.
		public static GameObject Prefab(string path, GameObject root)
		{
			root.prefab = true;
			root.activeSelfFlag = true;
			Register(path, root);
			return root;
		}

		public static void SetScreen(int width, int height, float dpi = 160f)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		public static string PersistentDataPath { get { return Application.dataPath; } set { Application.dataPath = value; } }
		public static NetworkReachability Reachability { set { Application.internetReachability = value; } }
		public static string DeviceId { set { SystemInfo.deviceUniqueIdentifier = value; } }
		/// The platform the player runs on (Android unless set).
		public static RuntimePlatform Platform { set { Application.platform = value; } }

		/// The location service: whether the user allowed it, the status it reaches when started, and the fix.
		public static void SetLocation(bool enabledByUser, LocationServiceStatus startsAs, float latitude, float longitude)
		{
			Input.service.enabledByUser = enabledByUser;
			Input.service.startsAs = startsAs;
			Input.service.data = new LocationInfo { latitude = latitude, longitude = longitude };
			if (Input.service.status != LocationServiceStatus.Stopped) Input.service.state = startsAs;
		}

		/// A static field of an Android class (for example "android.os.Build.MODEL").
		public static void SetAndroidStatic(string classAndField, object value) { AndroidJavaObject.statics[classAndField] = value; }
		public static List<object[]> AndroidCalls { get { return AndroidJavaObject.calls; } }
		/// Every clip this audio source started (played or as a one-shot), in order.
		public static List<AudioClip> Played(AudioSource source) { return source.played; }

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
		public static void Mouse(Vector3 position, bool held, bool pressedThisFrame)
		{
			Input.mouse = position;
			Input.buttons[0] = held;
			Input.buttonsDown[0] = pressedThisFrame;
		}

		/// The controls drawn in the last GUI pass.
		public static List<GUI.Control> GUIControls { get { return GUI.drawn; } }
		/// The GUI button, toggle or field with this text answers as pressed on the next pass.
		public static void PressGUI(string text) { GUI.pressed.Add(text); }
		/// A touch at this screen point (pixels from the top left) presses the GUI button or toggle under it on the next pass.
		public static void TapGUI(float x, float y) { GUI.tap = new Vector2(x, y); }
		/// The GUI text field now showing this text returns the given value on the next passes.
		public static void TypeGUI(string currentText, string value) { GUI.typed[currentText] = value; }

		/// The physics engine's report that other hit target.
		public static void Collide(GameObject target, GameObject other, Vector3 relativeVelocity = default(Vector3))
		{
			Collider c = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
			target.SendMessage("OnCollisionEnter", new Collision { collider = c, relativeVelocity = relativeVelocity });
		}
		/// The physics engine's report that other entered (or left) target's trigger.
		public static void Trigger(GameObject target, GameObject other, bool enter = true)
		{
			Collider c = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
			target.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", c);
		}

		/// Advances an animation by dt without running a frame (to reach a state's end or event).
		public static void Animate(Animation animation, float dt) { animation.Advance(dt); }

		public static List<KeyValuePair<LogType, string>> Log { get { return Debug.entries; } }
		public static Action<LogType, string> Echo { set { Debug.echo = value; } }
	}
}
