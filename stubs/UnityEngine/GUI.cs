// Stand-in for the engine's immediate-mode GUI: the controls drawn in a pass are recorded by text and
// rectangle; a control the host pressed (by its text, or by a tap on the screen) answers true on the
// next pass, and TextField returns what the host typed into the field with that current text.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public Font font;
		public int fontSize;
		public bool wordWrap;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			alignment = other.alignment; font = other.font; fontSize = other.fontSize; wordWrap = other.wordWrap;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle(), textField = new GUIStyle(), box = new GUIStyle();
	}

	public static class GUI
	{
		/// One control drawn in the last pass.
		public class Control
		{
			public string kind, text;
			public Rect rect;
		}

		internal static List<Control> drawn = new List<Control>(), drawing = new List<Control>();
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		internal static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		/// A touch at this screen point (pixels from the top left): used by the first button or toggle under it.
		internal static Vector2? tap;

		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void BeginPass() { drawing = new List<Control>(); }
		internal static void EndPass() { drawn = drawing; pressed.Clear(); tap = null; }

		/// Pressed by its text, or under the tap once the GUI matrix (scale and offset) maps it to the screen.
		static bool Hit(string text, Rect r)
		{
			if (pressed.Contains(text)) return true;
			if (tap == null || !new Rect(r.x * matrix.m00 + matrix.m03, r.y * matrix.m11 + matrix.m13, r.width * matrix.m00, r.height * matrix.m11).Contains(tap.Value)) return false;
			tap = null;
			return true;
		}

		static void Record(string kind, string text, Rect rect) { drawing.Add(new Control { kind = kind, text = text, rect = rect }); }

		public static void Label(Rect position, string text) { Record("Label", text, position); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, position); }
		public static void Box(Rect position, string text) { Record("Box", text, position); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text, position); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", image == null ? "" : image.name, position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", text, position);
			return Hit(text, position);
		}
		public static bool Toggle(Rect position, bool value, string text)
		{
			Record("Toggle", text, position);
			return Hit(text, position) ? !value : value;
		}
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, text); }
		public static string TextField(Rect position, string text)
		{
			Record("TextField", text, position);
			string value;
			return typed.TryGetValue(text, out value) ? value : text;
		}
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text); }
	}
}
