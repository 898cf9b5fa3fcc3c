/*
 * Builds a singleton catalog of typed settings from line-based text sources and draws an in-game
 * menu for browsing and editing them. Initialize reads the Resources asset named config, follows
 * any chain named by nextConfigFile, then may apply user files from the persistent data folder.
 * Each line either defines an option from a JSON object or overrides an existing option's value
 * from text. Defined options go into a flat catalog keyed by the last path segment and into a tree
 * of PageOption nodes built from the dotted path. Static accessors initialize lazily, and
 * OnGUIProxy drives the menu each IMGUI pass, with a breadcrumb trail tracking the open page.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ELMERIA
{
	public class Config : GPBase
	{
		/// <summary>
		/// Base for every setting. key and caption identify it, a non-null store marks it as
		/// persisted through PersistentConfig, and Get/Set convert its value to and from text for
		/// config lines and the GUI.
		/// </summary>
		public abstract class Option
		{
			[Flags]
			public enum Flags
			{
				None            = 0x00000000,
				Hidden          = 0x00000001, // Hide it from the GUI
				ReadOnly        = 0x00000004, // GUI only
				Dismiss			= 0x00000008, // GUI only, close the GUI when clicked
			}

			public string            key;
			public string            caption;
			public string            store;
			public Flags             flags;

			public Option(string key, Flags flags)
			{
				this.key = key;
				this.flags = flags;
			}

			public abstract string Get();
			public abstract bool Set(string value);

			/// <summary>
			/// True only when every bit of flag is set, so HasFlag(Flags.None) is always true.
			/// </summary>
			public bool HasFlag(Flags flag)
			{
				return (flags & flag) == flag;
			}

			/// <summary>
			/// Draws one menu row with the caption right-aligned in the left half and the control
			/// in the right half. ReadOnly rows show Get() as plain text and never report a press.
			/// The result is true only when the control asks the caller to act, which PageOption
			/// and TriggerOption do. It reads config.captionStyle, so InitGUI must already have
			/// run.
			/// </summary>
			public bool OnGUI(Rect rect)
			{
				float splitWidth = rect.width / 2;
				Rect captionRect = new Rect(rect.x, rect.y, splitWidth, rect.height);
				UnityEngine.GUI.Label(captionRect, caption + " -", config.captionStyle);
				Rect controlRect = new Rect(rect.x + splitWidth, rect.y, splitWidth, rect.height);
				if (HasFlag(Flags.ReadOnly)) {
					UnityEngine.GUI.Label(controlRect, Get());
					return false;
				}
				return DrawControl(controlRect);
			}

			/// <summary>
			/// The default control draws nothing and reports no press.
			/// </summary>
			public virtual bool DrawControl(Rect rect)
			{
				return false;
			}
		}

		public class BoolOption : Option
		{
			private bool value;

			public BoolOption(string key, bool value, Flags flags)
				: base(key, flags)
			{
				this.value = value;
			}

			public bool Value
			{
				get { return value; }
				set
				{
					// Persisted options are saved only when the value actually changes;
					// unpersisted options and unchanged values are just assigned. The other option
					// types repeat this pattern.
					if (store != null && value != this.value) {
						this.value = value;
						PersistentConfig.SaveOption(this);
					}
					else
						this.value = value;
				}
			}

			public override bool DrawControl(Rect rect)
			{
				// Each click flips the value through the Value setter, so a stored option is saved
				// at once.
				if (UnityEngine.GUI.Button(rect, value ? "On" : "Off")) {
					Value = !value;
				}
				return false;
			}

			public override string Get()
			{
				return value.ToString();
			}

			/// <summary>
			/// Only the first character decides. "true", "T" or "tx" set true, and "false" or "F"
			/// set false. Anything else, including empty or null, returns false and leaves the
			/// value unchanged.
			/// </summary>
			public override bool Set(string value)
			{
				if (string.IsNullOrEmpty(value))
					return false;
				if (value[0] == 't' || value[0] == 'T')
					Value = true;
				else if (value[0] == 'f' || value[0] == 'F')
					Value = false;
				else
					return false;
				return true;
			}

			/// <summary>
			/// Lets an option be used directly as a bool, as in if (Config.GetBool("debug")).
			/// Because it reads the field, a null option throws.
			/// </summary>
			public static implicit operator bool(BoolOption option)
			{
				return option.value;
			}
		}

		public abstract class NumberOption : Option
		{
			// GUI
			private bool guiEditing;
			/// <summary>
			/// guiCurrent holds the text being typed while the Edit toggle is on, and guiEditing is
			/// that toggle's state.
			/// </summary>
			private string guiCurrent;

			public NumberOption(string key, Flags flags)
				: base(key, flags) { }

			/// <summary>
			/// While not editing, the field is refilled from Get() every frame, so typing has no
			/// lasting effect. Turning Edit on copies the current value into the buffer. Turning it
			/// off applies the buffer through Set, which leaves the value alone if the text does
			/// not parse.
			/// </summary>
			public override bool DrawControl(Rect rect)
			{
				float controlSplit = 0.75f;

				// For example, a 400-wide rect gives a 300-wide text field and a 100-wide toggle.
				float textWidth = rect.width * controlSplit;
				Rect textRect = new Rect(rect.x, rect.y, textWidth, rect.height);
				guiCurrent = UnityEngine.GUI.TextField(textRect, guiEditing ? guiCurrent : Get());

				float toggleWidth = rect.width * (1 - controlSplit);
				Rect toggleRect = new Rect(rect.x + textWidth, rect.y, toggleWidth, rect.height);
				bool newEditing = UnityEngine.GUI.Toggle(toggleRect, guiEditing, "Edit");
				if (newEditing != guiEditing) {
					if (newEditing) {
						guiCurrent = Get();
					}
					else {
						Set(guiCurrent);
					}
					guiEditing = newEditing;
				}
				return false;
			}
		}

		public class IntOption : NumberOption
		{
			private int value;

			public IntOption(string key, int value, Flags flags)
				: base(key, flags)
			{
				this.value = value;
			}

			public int Value
			{
				get { return value; }
				set
				{
					if (store != null && value != this.value) {
						this.value = value;
						PersistentConfig.SaveOption(this);
					}
					else
						this.value = value;
				}
			}

			/// <summary>
			/// Int32.TryParse with the current culture. For example, "12" sets 12, while "1.5"
			/// fails and keeps the old value.
			/// </summary>
			public override bool Set(string value)
			{
				int newValue;
				bool good = Int32.TryParse(value, out newValue);
				if (good)
					Value = newValue;
				return good;
			}

			public override string Get()
			{
				return value.ToString();
			}

			public static implicit operator int(IntOption option)
			{
				return option.value;
			}
		}

		public class FloatOption : NumberOption
		{
			private float value;

			public FloatOption(string key, float value, Flags flags)
				: base(key, flags)
			{
				this.value = value;
			}

			/// <summary>
			/// A fixed en-US culture makes '.' the decimal point for parsing and printing on any
			/// device locale, so "0.25" always reads as one quarter.
			/// </summary>
			static System.Globalization.CultureInfo info = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			public float Value
			{
				get { return value; }
				set
				{
					if (store != null && value != this.value) {
						this.value = value;
						PersistentConfig.SaveOption(this);
					}
					else
						this.value = value;
				}
			}

			public override bool Set(string value)
			{
				float newValue;
				// NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding
				// whitespace, but no thousands separators. So "1e-3" parses and "1,000" fails.
				bool good = Single.TryParse(value, System.Globalization.NumberStyles.Float, info, out newValue);
				if (good)
					Value = newValue;
				return good;
			}

			public override string Get()
			{
				return value.ToString(info);
			}

			public static implicit operator float(FloatOption option)
			{
				return option.value;
			}
		}

		public class StringOption : Option
		{
			private string value;

			public StringOption(string key, string value, Flags flags)
				: base(key, flags)
			{
				this.value = value;
			}

			public string Value
			{
				get { return value; }
				set
				{
					if (store != null && value != this.value) {
						this.value = value;
						PersistentConfig.SaveOption(this);
					}
					else
						this.value = value;
				}
			}

			public override bool DrawControl(Rect rect)
			{
				// Runs every frame with the field's current text. The setter saves a stored option
				// only when the text has changed.
				Value = UnityEngine.GUI.TextField(rect, value);
				return false;
			}

			public override string Get()
			{
				return value;
			}

			public override bool Set(string value)
			{
				Value = value;
				return true;
			}

			public static implicit operator string(StringOption option)
			{
				return option.value;
			}
		}

		/// <summary>
		/// A button row that calls a method on DebugTriggers, looked up by name from the option's
		/// value.
		/// </summary>
		private class TriggerOption : Option
		{
			public MethodInfo value;

			public TriggerOption(string key, string value, Flags flags)
				: base(key, flags)
			{
				// GetMethod(string) finds public methods only. If the name is not found, value
				// stays null and the button does nothing.
				MethodInfo method = typeof(DebugTriggers).GetMethod(value);
				if (method == null)
					return;
				this.value = method;
			}

			public override bool DrawControl(Rect rect)
			{
				if (UnityEngine.GUI.Button(rect, "(^)")) {
					if (value != null) {
						// A null target works only for a static method, and a null argument array
						// only for a parameterless one. Returning true lets the menu close when
						// the row has the Dismiss flag.
						value.Invoke(null, null);
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Triggers have no text value, so override lines for them are rejected.
			/// </summary>
			public override bool Set(string value)
			{
				return false;
			}

			public override string Get()
			{
				return value.ToString();
			}
		}

		/// <summary>
		/// A menu node whose options hold its child rows by key. Pressing its arrow button returns
		/// true so that OnGUI opens it.
		/// </summary>
		private class PageOption : Option
		{
			public Dictionary<string, Option> options = new Dictionary<string, Option>();

			public PageOption(string key, Flags flags)
				: base(key, flags)
			{

			}

			public override bool DrawControl(Rect rect)
			{
				if (UnityEngine.GUI.Button(rect, "->")) {
					return true;
				}
				return false;
			}

			public override bool Set(string value)
			{
				return false;
			}

			public override string Get()
			{
				return null;
			}
		}

		/// <summary>
		/// Name and line counter of the source being parsed. currentLineNum counts every line read,
		/// including blank and comment lines, starting at 1.
		/// </summary>
		public string            currentSource = String.Empty;
		private string           currentLine = String.Empty;
		private int              currentLineNum = 0;

		/// <summary>
		/// Height of one menu row and of the breadcrumb bar, and also the side of the corner button
		/// shown while the menu is hidden.
		/// </summary>
		private const float		 padHeight = 80f;
		/// <summary>
		/// The most breadcrumbs shown at once; deeper trails show only the last ones.
		/// </summary>
		private const int		trailSlots = 5;

		private PageOption       root;                              // Root config section.
		private Dictionary<string, Option> catalog;                 // Fast lookup of options by key.

		// For the config GUI.
		private PageOption       guiPage;
		/// <summary>
		/// Parallel lists for the path from root to the open page. Index 0 is root, and both lists
		/// are grown and trimmed together.
		/// </summary>
		private List<PageOption>   trailOptions;
		private List<string>       trailKeys;
		/// <summary>
		/// Resolved after loading. It is null when configGUIEnabled was never defined, which keeps
		/// the menu off.
		/// </summary>
		private BoolOption       guiEnabled;
		private bool             guiVisible;
		private GUIStyle         crumbStyle = null;
		private GUIStyle         captionStyle = null;
		private GUIStyle         outputStyle = null;
		private Texture2D        backgroundTexture = null;
		private string           guiOutput = String.Empty;

		// Singleton.
		private static Config    config = null;

		public static IntOption GetInt(string key)
		{
			return GetOption(key) as IntOption;
		}

		public static FloatOption GetFloat(string key)
		{
			return GetOption(key) as FloatOption;
		}

		public static BoolOption GetBool(string key)
		{
			return GetOption(key) as BoolOption;
		}

		public static StringOption GetString(string key)
		{
			return GetOption(key) as StringOption;
		}

		/// <summary>
		/// Unlike the getters, these assume the key exists with the requested type. Otherwise the
		/// as-cast yields null and the assignment throws.
		/// </summary>
		public static void SetInt(string key, int value) { (GetOption(key) as IntOption).Value = value; }
		public static void SetFloat(string key, float value) { (GetOption(key) as FloatOption).Value = value; }
		public static void SetBool(string key, bool value) { (GetOption(key) as BoolOption).Value = value; }
		public static void SetString(string key, string value) { (GetOption(key) as StringOption).Value = value; }

		/// <summary>
		/// Looks up by the last path segment only, so an option defined at "audio.volume" is found
		/// as "volume". Unknown keys return null.
		/// </summary>
		public static Option GetOption(string key)
		{
			RequireInit();
			if (config.catalog.ContainsKey(key))
				return config.catalog[key];
			return null;
		}

		/// <summary>
		/// Collects every catalog entry that has a store name.
		/// </summary>
		public static List<Option> GetPersistentOptions()
		{
			RequireInit();
			var keep = new List<Option>();
			foreach (var kp in config.catalog) {
				if (kp.Value.store != null)
					keep.Add(kp.Value);
			}
			return keep;
		}

		public static bool IsGUIEnabled()
		{
			RequireInit();
			return config.guiEnabled != null && config.guiEnabled.Value;
		}

		public static bool IsGUIShown()
		{
			RequireInit();
			return config.guiVisible;
		}

		public static void ShowGUI(bool show)
		{
			RequireInit();
			config.guiVisible = show;
		}

		public static void SetGUIOutput(string output)
		{
			config.guiOutput = output;
		}

		/// <summary>
		/// Builds the singleton on the first static access.
		/// </summary>
		private static void RequireInit()
		{
			if (config == null)
				Initialize();
		}

		public static void Initialize()
		{
			if (config != null) {
				Log.Warning("Config.Initialize() called more than once.");
				return;
			}

			// config is assigned before any source is parsed. As a result, the GetOption calls
			// made while parsing see a non-null singleton and do not re-enter Initialize.
			config = new Config();
			config.root = new PageOption("root", Option.Flags.None);
			config.catalog = new Dictionary<string, Option>();

			// All file loading runs between SuspendWrite and ResumeWrite on PersistentConfig.
			PersistentConfig.SuspendWrite();

			string sourceName = "config";
			string source = String.Empty;
			while (true) {
				// Resources.Load returns null for a missing asset, which ends the chain.
				TextAsset resource = (TextAsset)Resources.Load(sourceName, typeof(TextAsset));
				if (resource == null)
					break;
				config.ProcessSource(resource.text, sourceName);

				// Check for chaining.
				StringOption nextFile = (StringOption)GetOption("nextConfigFile");
				// Stops when no nextConfigFile option exists or it still names the file just read.
				// Because the first definition of a key is kept, a file continues the chain with a
				// plain nextConfigFile = name override line.
				if (nextFile == null || nextFile.Value == sourceName)
					break;
				sourceName = nextFile.Value;
			}

			// User config.
			// Load filekey to get keys, and then load user config if it passes verification.
			sourceName = Application.persistentDataPath + "/userconfigkey.txt";
			// The key file is parsed like any config. Its userConfigPublicKey is then sorted
			// character by character and must equal userConfigPrivateKey (for example, "cab" sorts
			// to "abc"). Only then is userconfig.txt applied.
			if (File.Exists(sourceName)) {
				source = File.ReadAllText(sourceName);
				config.ProcessSource(source, sourceName);

				string publicKey = (string)GetString("userConfigPublicKey");
				char[] chars = publicKey.ToCharArray();
				Array.Sort(chars);
				string privateKey = new string(chars);
				if ((string)GetString("userConfigPrivateKey") == privateKey) {
					sourceName = Application.persistentDataPath + "/userconfig.txt";
					if (File.Exists(sourceName)) {
						source = File.ReadAllText(sourceName);
						config.ProcessSource(source, sourceName);
					}
				}
			}

			PersistentConfig.ResumeWrite();

			// Null if configGUIEnabled was never defined; OnGUI and IsGUIEnabled check for that.
			config.guiEnabled = (BoolOption)GetOption("configGUIEnabled");
		}

		/// <summary>
		/// Lines are trimmed, and blank lines and lines starting with # are skipped. The rest reach
		/// ProcessSourceLine through the currentLine field.
		/// </summary>
		private void ProcessSource(string source, string name)
		{
			currentSource = name;
			StringReader reader = new StringReader(source);
			currentLine = String.Empty;
			currentLineNum = 0;

			while ((currentLine = reader.ReadLine()) != null) {
				currentLine = currentLine.Trim();
				++currentLineNum;
				if (currentLine == null)
					break;
				if (currentLine.Length == 0)
					continue;
				if (currentLine[0] == '#')
					continue;
				ProcessSourceLine();
			}
			currentSource = String.Empty;
		}

		private void ProcessSourceLine()
		{
			// Splits at the first '='. For example, a.b = {"type":"int","value":3} defines an
			// option at path a.b, while b = 7 sets the existing option b from text. Lines without
			// '=' are ignored.
			int equals = currentLine.IndexOf("=");
			if (equals < 0)
				return;
			string key = currentLine.Substring(0, equals).Trim();
			string src = currentLine.Substring(equals + 1).Trim();
			if (src.Length > 0 && src[0] == '{') {
				bool success = false;
				System.Collections.Hashtable dict = (System.Collections.Hashtable)JSON.JsonDecode(src, ref success);
				// JSON that cannot be decoded drops the line without defining anything.
				if (!success) {
					return;
				}
				InsertOption(key, dict);
			}
			else {
				OverrideOptionValue(key, src);
			}
		}

		/// <summary>
		/// Builds an option from a decoded JSON object and places it both in the catalog and under
		/// its dotted path in the page tree.
		/// </summary>
		private void InsertOption(string path, System.Collections.Hashtable dict)
		{
			if (!dict.ContainsKey("type"))
				return;
			Option option = null;
			object typeObj = dict["type"];
			// type must be a string, and every type except page also needs a non-null value.
			// Hashtable's indexer returns null for missing keys, so an absent value or flags entry
			// reads as null.
			if (typeObj.GetType() != typeof(string))
				return;
			object valueObj = dict["value"];
			if ((string)typeObj != "page" && valueObj == null)
				return;
			// For example, "audio.music.volume" gives the key "volume" under the pages audio and
			// music.
			string[] pageKeys = path.Split('.');
			string key = pageKeys[pageKeys.Length - 1];

			// Get the flags.
			object flagsObj = dict["flags"];
			Option.Flags flags = Option.Flags.None;
			if (flagsObj != null) {
				// flags is a JSON array of names, and unknown names are ignored.
				foreach (string flag in (System.Collections.ArrayList)flagsObj) {
					switch (flag) {
					case "hidden":
						flags |= Option.Flags.Hidden;
						break;
					case "readonly":
						flags |= Option.Flags.ReadOnly;
						break;
					case "dismiss":
						flags |= Option.Flags.Dismiss;
						break;
					default:
						break;
					}
				}
			}

			switch ((string)typeObj) {
			case "bool":
				option = new BoolOption(key, (bool)valueObj, flags);
				break;
			case "int":
				// Numbers arrive as double, so int values are truncated toward zero: 2.9 becomes
				// 2.
				option = new IntOption(key, (int)(double)valueObj, flags);
				break;
			case "float":
				option = new FloatOption(key, (float)(double)valueObj, flags);
				break;
			case "string":
				option = new StringOption(key, (string)valueObj, flags);
				break;
			case "trigger":
				option = new TriggerOption(key, valueObj.ToString(), flags);
				break;
			case "page":
				option = new PageOption(key, flags);
				break;
			default:
				return;
			}

			// Check for a persistent store attribute.
			if (dict.ContainsKey("store")) {
				// The store name is set and the value loaded through PersistentConfig before the
				// duplicate check below.
				option.store = (string)dict["store"];
				PersistentConfig.LoadOption(option);
			}

			// Check for a caption.
			if (dict.ContainsKey("caption"))
				option.caption = (string)dict["caption"];
			else
				option.caption = StringUtil.HumanizeName(key);

			// Check if the catalog already contains this option. If so, exit.
			// This is done so that project-specific overrides of core settings
			// get priority.
			if (catalog.ContainsKey(key))
				return;

			// Add the option to the catalog.
			catalog[key] = option;

			// Add the option to the tree.
			PageOption page = root;
			// Walks or creates each intermediate page. If a segment already names a non-page
			// option, the new option stays in the catalog but gets no place in the tree.
			for (int i = 0; i < pageKeys.Length - 1; ++i) {
				string subkey = pageKeys[i];
				Option subpage = null;
				if (page.options.ContainsKey(subkey)) {
					subpage = page.options[subkey];
					if (subpage.GetType() != typeof(PageOption)) {
						return;
					}
					// Allow non-hidden pages to override hidden pages.
					if (!option.HasFlag(Option.Flags.Hidden)) {
						// A visible option clears Hidden on every existing page along its path,
						// including pages defined explicitly as hidden.
						subpage.flags &= ~Option.Flags.Hidden;
					}
				}
				else {
					// The intermediate page should have the same visibility as its *first* child
					// unless otherwise overridden.
					PageOption newPage = new PageOption(subkey, (option.HasFlag(Option.Flags.Hidden)) ? Option.Flags.Hidden : Option.Flags.None);
					page.options[subkey] = newPage;
					newPage.caption = StringUtil.HumanizeName(subkey);
					subpage = newPage;
				}
				page = (PageOption)subpage;
			}

			page.options[key] = option;
		}

		/// <summary>
		/// Text overrides apply only to options already defined. Unknown keys, and values that Set
		/// rejects, are ignored.
		/// </summary>
		private void OverrideOptionValue(string key, string value)
		{
			Option option = GetOption(key);
			if (option == null)
				return;
			option.Set(value);
		}

		/// <summary>
		/// Called from ConfigGUI.OnGUI on each IMGUI pass. Styles are built on the first call
		/// because GUI.skin can only be read inside OnGUI.
		/// </summary>
		public static void OnGUIProxy()
		{
			RequireInit();
			if (config.guiPage == null)
				config.InitGUI();
			config.OnGUI();
		}

		/// <summary>
		/// Starts the menu at root with a one-entry trail and builds the styles. It changes
		/// alignment on the shared GUI.skin, which affects any other IMGUI drawn with that skin.
		/// Font and backgrounds come from the ConfigGUI component on a GameObject named DevGUI,
		/// when one exists.
		/// </summary>
		private void InitGUI()
		{
			guiPage = root;
			trailOptions = new List<PageOption>();
			trailOptions.Add(root);
			trailKeys = new List<string>();
			trailKeys.Add("root");

			// Init guiStyles.
			crumbStyle = new GUIStyle(UnityEngine.GUI.skin.button);
			crumbStyle.alignment = TextAnchor.MiddleCenter;
			captionStyle = new GUIStyle(UnityEngine.GUI.skin.label);
			captionStyle.alignment = TextAnchor.MiddleRight;
			outputStyle = new GUIStyle(UnityEngine.GUI.skin.label);
			outputStyle.alignment = TextAnchor.UpperLeft;
			
			backgroundTexture = new Texture2D(1, 1);
			backgroundTexture.SetPixel(0, 0, Color.black);
			
			UnityEngine.GUI.skin.label.alignment = TextAnchor.MiddleLeft;
			UnityEngine.GUI.skin.textField.alignment = TextAnchor.MiddleLeft;
			UnityEngine.GUI.skin.toggle.alignment = TextAnchor.MiddleLeft;
			// Get info from the ConfigGUI component.
			GameObject gObj = GameObject.Find("DevGUI");
			if (gObj != null) {
				ConfigGUI configGUI = gObj.GetComponent<ConfigGUI>();
				if (configGUI != null) {
					if (configGUI.font != null) {
						UnityEngine.GUI.skin.font = configGUI.font;
					}
					if (configGUI.crumbBackground != null) {
						crumbStyle.normal.background = configGUI.crumbBackground;
					}
					if (configGUI.captionBackground != null) {
						captionStyle.normal.background = configGUI.captionBackground;
						outputStyle.normal.background = configGUI.captionBackground;
					}
				}
			}
		}

		private void OnGUI()
		{
			// Nothing is drawn unless configGUIEnabled exists and is on.
			if (guiEnabled == null || !guiEnabled.Value)
				return;

			// Screen sizes below are divided by the factor from GUI.Scale().
			float s = GUI.Scale();
			if (!guiVisible) {
				// While hidden, only a captionless padHeight-square button in the top-right corner
				// is drawn. Pressing it shows the menu in the same pass.
				Rect hit = new Rect(Screen.width / s - padHeight, 0, padHeight, padHeight);
				if (UnityEngine.GUI.Button(hit, String.Empty, crumbStyle)) {
					guiVisible = true;
				}
				else {
					return;
				}
			}

			// Full-screen background.
			Color saveColor = UnityEngine.GUI.color;
			// A black tint over a one-pixel texture stretched across the screen; the previous
			// GUI.color is restored afterwards.
			UnityEngine.GUI.color = Color.black;
			UnityEngine.GUI.DrawTexture(new Rect(0, 0, Screen.width / s, Screen.height / s), backgroundTexture, ScaleMode.StretchToFill, false);
			UnityEngine.GUI.color = saveColor;

			// Breadcrumb bar.
			int trailLimit = Math.Max(0, trailOptions.Count - trailSlots);
			float w = GUI.ScreenWidth / trailSlots;
			for (int i = Math.Min(trailSlots, trailKeys.Count), b = 0; b < i; ++b) {
				Rect rect = new Rect(Screen.width / s - i * w + b * w, 0, (w), padHeight);
				int index = trailLimit + b;
				string caption = StringUtil.HumanizeName(trailKeys[index]);
				if (UnityEngine.GUI.Button(rect, caption, crumbStyle)) {
					// Clicking the root crumb while already on root closes the menu. Any crumb
					// click opens that page and trims both trail lists after it, and break stops
					// drawing crumbs whose entries were just removed.
					if (index == 0 && guiPage == trailOptions[index]) {
						guiVisible = false;
					}
					guiPage = trailOptions[index];
					trailOptions.RemoveRange(index + 1, trailOptions.Count - index - 1);
					trailKeys.RemoveRange(index + 1, trailKeys.Count - index - 1);
					break;
				}
			}

			// Page contents.
			int row = 0;
			foreach (string key in guiPage.options.Keys) {
				// Row 0 is the breadcrumb bar, so content starts one padHeight down. Hidden
				// options are skipped without using up a row.
				Rect rect = new Rect(0, (row + 1) * padHeight, GUI.ScreenWidth, padHeight);
				Option option = guiPage.options[key];
				if (option.HasFlag(Option.Flags.Hidden))
					continue;

				bool pressed = option.OnGUI(rect);
				if (pressed) {
					// A pressed page is pushed onto the trail and opened, and the loop ends
					// because the remaining rows belong to the previous page. Any other pressed
					// row closes the menu only when it has Dismiss.
					if (option.GetType() == typeof(PageOption)) {
						trailOptions.Add((PageOption)option);
						trailKeys.Add(key);
						guiPage = (PageOption)option;
						break;
					}
					else if (option.HasFlag(Option.Flags.Dismiss)) {
						guiVisible = false;
					}
				}
				row += 1;
			}

			// Output area.
			Rect outputRect = new Rect(0, GUI.ScreenHeight - padHeight * 2, GUI.ScreenWidth, padHeight * 2);
			UnityEngine.GUI.Label(outputRect, guiOutput, config.outputStyle);
		}
	}
}
