using UnityEngine;

/// <summary>
/// Debug actions; the bool return values signal a handled trigger.
/// </summary>
internal class DebugTriggers : MonoBehaviour {
   public DebugTriggers() {}
   public static bool UnityVersion() {
      ELMERIA.Config.SetGUIOutput("Unity Version = " + Application.unityVersion);
      return true;
   }
   public static void DisableDebugGUI() {
      ELMERIA.Config.GetBool("debug").Value = false;
      // Removes every object that carries RequireDebug, not only the component.
      RequireDebug[] obs = (RequireDebug[])FindObjectsOfType(typeof(RequireDebug));
      foreach (RequireDebug o in obs)
         Destroy(o.gameObject);
   }
   public static bool SetCoin() {
      ELMERIA.Config.IntOption value = ELMERIA.Config.GetInt("coinCount");
      // Sets coins from the coinCount option and then sends them (the coin item) to the server.
      PlayerAgent.DebugSetCoin(value);
      PlayerItemAgent.UpdateServer();
      return true;
   }
}
