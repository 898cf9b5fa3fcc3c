// Stand-in for the engine's services: Time, Input (keys, mouse, location), LocationService, Screen,
// Application, SystemInfo, Debug (records the log), Resources (text files from the build's Resources folder,
// other assets registered by the host), TextAsset, AssetBundle (a zip of named text assets), WWW (a real
// HTTP request on a background task), and the coroutine yield types.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the engine's services as static values that the host writes through internal setters,
	/// so game code reads the time, input, screen and platform values the host chose. Loading calls
	/// and requests hand back TextAssets, bundles and WWW objects built from files, zip archives or
	/// HTTP responses.
	/// </summary>
	public enum KeyCode { None, UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return, Escape, P }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
	}

	public struct LocationInfo
	{
		public float latitude, longitude, altitude, horizontalAccuracy;
	}

	public class LocationService
	{
		internal bool enabledByUser = true;
		internal LocationInfo data;
		internal LocationServiceStatus state = LocationServiceStatus.Stopped;
		internal LocationServiceStatus startsAs = LocationServiceStatus.Running;

		public bool isEnabledByUser { get { return enabledByUser; } }
		public LocationServiceStatus status { get { return state; } }
		public LocationInfo lastData { get { return data; } }
		public void Start() { Start(10f); }
		/// <summary>
		/// Jumps straight to startsAs (Running unless the host changed it), whereas Unity first
		/// reports Initializing before the service runs.
		/// </summary>
		public void Start(float desiredAccuracyInMeters) { state = enabledByUser ? startsAs : LocationServiceStatus.Failed; }
		public void Stop() { state = LocationServiceStatus.Stopped; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3];
		internal static Vector3 mouse;
		internal static LocationService service = new LocationService();

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static LocationService location { get { return service; } }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static float dpi { get; internal set; }
	}

	public static class Application
	{
		internal static string dataPath = Path.Combine(Path.GetTempPath(), "unity-player");
		public static string persistentDataPath { get { Directory.CreateDirectory(dataPath); return dataPath; } }
		public static bool isPlaying { get; internal set; }
		public static string unityVersion { get { return "3.5.7f6"; } }
		public static NetworkReachability internetReachability { get; internal set; }
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; internal set; }
	}

	public static class Debug
	{
		/// Everything logged, in order (the host prints or inspects it).
		internal static readonly List<KeyValuePair<LogType, string>> entries = new List<KeyValuePair<LogType, string>>();
		internal static Action<LogType, string> echo;

		static void Add(LogType type, string text)
		{
			entries.Add(new KeyValuePair<LogType, string>(type, text));
			if (echo != null) echo(type, text);
		}
		public static void Log(object message) { Add(LogType.Log, message + ""); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Add(LogType.Warning, message + ""); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Add(LogType.Error, message + ""); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Add(LogType.Exception, e.ToString()); }
		/// Drawn in the editor's scene view only: nothing to do here.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public class TextAsset : Object
	{
		internal byte[] data;
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			Object o;
			if (registered.TryGetValue(path, out o)) return o;
			foreach (string ext in new[] { ".txt", ".json", ".bytes", ".xml", ".csv" })
			{
				string file = Path.Combine(folder, path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), data = File.ReadAllBytes(file) };
			}
			return null;
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
	}

	/// A plain asset bundle: a zip archive whose entries are text assets named by their path without extension.
	public class AssetBundle : Object
	{
		internal readonly Dictionary<string, byte[]> assets = new Dictionary<string, byte[]>();

		internal static AssetBundle FromBytes(byte[] bytes)
		{
			AssetBundle b = new AssetBundle();
			using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes)))
				foreach (ZipArchiveEntry e in zip.Entries)
				{
					MemoryStream m = new MemoryStream();
					using (Stream s = e.Open()) s.CopyTo(m);
					b.assets[Path.ChangeExtension(e.FullName, null)] = m.ToArray();
				}
			return b;
		}
		public Object Load(string name)
		{
			byte[] data;
			return assets.TryGetValue(name, out data) ? new TextAsset { name = name, data = data } : null;
		}
		public Object Load(string name, Type type)
		{
			Object o = Load(name);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		/// Requests still in flight.
		internal static readonly List<Task> inFlight = new List<Task>();
		readonly Task task;
		byte[] body;
		string failure;
		bool bundle;
		AssetBundle loadedBundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, System.Collections.Hashtable headers)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					HttpRequestMessage m = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
					if (postData != null) m.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (System.Collections.DictionaryEntry h in headers)
							if (!m.Headers.TryAddWithoutValidation(h.Key + "", h.Value + "") && m.Content != null)
								m.Content.Headers.TryAddWithoutValidation(h.Key + "", h.Value + "");
					HttpResponseMessage r = await client.SendAsync(m);
					body = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					failure = e.Message;
					body = new byte[0];
				}
			});
			lock (inFlight) inFlight.Add(task);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// The version is ignored and nothing is cached, so each call downloads again, whereas
			// Unity reuses a cached bundle stored under that version.
			WWW w = new WWW(url);
			w.bundle = true;
			return w;
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Only 0 or 1, never the fraction Unity reports while a download is under way.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (loadedBundle == null && bundle && isDone && failure == null) loadedBundle = AssetBundle.FromBytes(body);
				return loadedBundle;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { }
	}

	public sealed class Coroutine
	{
		internal Scene.Routine routine;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
