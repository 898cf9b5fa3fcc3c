/*
 * Fills the court leaderboard table from CourtLeadersAgent.leaderIds, one row per id, highlighting
 * the local player. Awake removes rows already under the table, Start builds the new rows and
 * repositions the table, and IsValid reports whether there is anything to show.
 */
using UnityEngine;

internal class CourtLeadersScreen : GPBehavior {
   public UITable table;
   public GameObject courtLeadersItemPrefab;
   public static string[] screen = new string[] {
      "Team Background Screen",
      "Court Leaders Screen"
   };
   public CourtLeadersScreen() {}
   private void Awake() {
      foreach (Transform item in table.transform)
         Destroy(item.gameObject);
   }
   private void Start() {
      int localId = PlayerAgent.LocalPlayer.id;
      int[] leaderIds = CourtLeadersAgent.leaderIds;
      PlayerCourt localPlayerCourt = PlayerCourtAgent.FindPlayerCourtByPlayerCourt(localId, Broker.SelectedCourt.id);
      GameObject tableGO = table.gameObject;
      bool localPlayerPlaced = false;
      // If the local player has a score on this court but is missing from the earlier rows, the
      // last row shows them instead, with no place number. For example, five leaders without the
      // local player give places 1 to 4, then the local player.
      int lastIndex = leaderIds.Length - 1;
      for (int i = 0; i < leaderIds.Length; ++i) {
         PlayerCourt pc = PlayerCourtAgent.GetPlayerCourtById(leaderIds[i]);
         bool isLocalPlayer = localPlayerCourt != null && localPlayerCourt.id == pc.id;
         // This is set before the last-row test, so a local player who is the last leader keeps
         // their place number.
         localPlayerPlaced |= isLocalPlayer;
         string place;
         if (i == lastIndex && !localPlayerPlaced && localPlayerCourt != null) {
            pc = localPlayerCourt;
            isLocalPlayer = true;
            place = string.Empty;
         } else
            place = (i + 1).ToString();
         GameObject item = NGUITools.AddChild(tableGO, courtLeadersItemPrefab);
         item.name = i.ToString();
         CourtLeadersItem logic = item.GetComponent<CourtLeadersItem>();
         logic.place.text = place;
         logic.playerName.text = PlayerAgent.GetPlayerById(pc.player).player_name.ToUpper();
         logic.score.text = pc.score.ToString();
         logic.SetSelected(isLocalPlayer);
      }
      table.Reposition();
   }
   /// <summary>
   /// Null leaderIds sets wait and reports invalid; an empty array reports invalid without setting
   /// wait.
   /// </summary>
   public static bool IsValid(ref bool wait) {
      if (CourtLeadersAgent.leaderIds == null) {
         wait = true;
         return false;
      }
      return CourtLeadersAgent.leaderIds.Length > 0;
   }
}
