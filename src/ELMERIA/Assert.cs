/*
 * Assertion failures are logged with the game time and stack trace, and when the popupOnAssertFail
 * setting is on, Check also pauses time and raises a flag that OnGUI reads to draw a centered
 * modal window. OnGUI builds its styles on the first pass that shows the window, and its Dismiss
 * button clears the flag and restores time. Every method carries ENABLE_ASSERT, so calls to them
 * are removed from builds without that symbol.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace ELMERIA {
  internal static class Assert {
    /// <summary>
    /// Invokes an assertion and provides an error message.
    /// </summary>
    [Conditional("ENABLE_ASSERT")]
    public static void Check(bool condition, string message) {
      if(condition) {
        return;
      }
      UnityEngine.Debug.LogError(Time.time.ToString() + " Assert Failed: " + message +
                     "  Stack: " + System.Environment.StackTrace);
      // While a popup is showing, later failures are only logged, so the window keeps the first
      // failure's text.
      if(present) {
        return;
      }
      body = "Stack: " + System.Environment.StackTrace;
      // With popups off nothing is shown; with them on, a time scale of zero freezes time-scaled
      // gameplay until Dismiss is clicked.
      if(Config.GetBool("popupOnAssertFail")) {
        Time.timeScale = 0;
        title = "Assert Failed: " + message;
        present = true;
      }
    }

    [Conditional("ENABLE_ASSERT")]
    private static void Initialize() {
      titleStyle = new GUIStyle(UnityEngine.GUI.skin.label);
      titleStyle.alignment = TextAnchor.MiddleCenter;
      bodyStyle = new GUIStyle(UnityEngine.GUI.skin.label);
      bodyStyle.alignment = TextAnchor.UpperLeft;
      footStyle = new GUIStyle(UnityEngine.GUI.skin.button);
      
      // Font and backgrounds come from an optional AssertProxy on an object named Preinit; if it
      // is absent, the skin defaults stay. The font is set on the shared skin, so it affects all
      // later GUI drawing.
      GameObject preInit = GameObject.Find("Preinit");
      if(preInit != null) {
        AssertProxy proxy = preInit.GetComponent<AssertProxy>();
        if(proxy != null) {
          if(proxy.font != null) {
            UnityEngine.GUI.skin.font = proxy.font;
          }
          if(proxy.titleBackground != null) {
            titleStyle.normal.background = proxy.titleBackground;
          }
          if(proxy.bodyBackground != null) {
            bodyStyle.normal.background = proxy.bodyBackground;
          }
        }
      }
      
      initialized = true;
    }

    [Conditional("ENABLE_ASSERT")]
    public static void OnGUI() {
      if(!present) {
        return;
      }
      // The styles copy the GUI skin, which is only there during a GUI pass.
      if(!initialized) {
        Initialize();
      }
      
      GUI.Scale();
      Rect window = new Rect((GUI.ScreenWidth / 2) - (width / 2),
                             (GUI.ScreenHeight / 2) - (height / 2), width,
                             height);
      // With the 500 by 500 window, the title and foot are each 75 high and the body fills the 350
      // between them.
      Rect titleRect = new Rect(window.x, window.y,
                                window.width, window.height * titleFraction);
      Rect footRect = new Rect(window.x,
                               window.y + window.height -
                               (window.height * footFraction),
                               window.width, window.height * footFraction);
      Rect bodyRect = new Rect(window.x, window.y + titleRect.height,
                               window.width,
                               window.height - titleRect.height -
                               footRect.height);
      
      UnityEngine.GUI.Box(window, string.Empty);
      UnityEngine.GUI.Label(titleRect, title, titleStyle);
      UnityEngine.GUI.Label(bodyRect, body, bodyStyle);
      if(UnityEngine.GUI.Button(footRect, foot, footStyle)) {
        // Time scale goes back to 1, not to whatever value it had before the failure.
        Time.timeScale = 1f;
        present = false;
      }
    }

    #region Internals
    
    private const float width = 500;
    private const float height = 500;
    private const float titleFraction = 0.15f;
    private const float footFraction = 0.15f;
    private static GUIStyle titleStyle;
    private static GUIStyle bodyStyle;
    private static GUIStyle footStyle;
    private static bool initialized = false;
    private static bool present = false;
    private static string title = string.Empty;
    private static string body = string.Empty;
    private static string foot = "Dismiss";

    #endregion
  }
}
