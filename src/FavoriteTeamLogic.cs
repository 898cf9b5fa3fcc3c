/*
 * Rebuilds the favorite team table. It removes existing rows and adds one row per SPCity team with
 * its name and icon. It then highlights the player's current favorite and scrolls the panel toward
 * it.
 */
using UnityEngine;

public class FavoriteTeamLogic : GPBehavior {
   public UITable table;
   public GameObject itemPrefab;
   public FavoriteTeamLogic() {}
   private void Start() {
      foreach (Transform item in table.transform)
         Destroy(item.gameObject);
      Team localTeam = PlayerAgent.LocalPlayer.FavoriteTeam;
      GameObject tableGO = table.gameObject;
      Transform localTeamItem = null;
      foreach (Team team in TeamAgent.teams.Values) {
         // Teams of any other type are left out of the list.
         if (team.type != Team.Type.SPCity)
            continue;
         GameObject item = NGUITools.AddChild(tableGO, itemPrefab);
         item.name = team.short_name;
         FavoriteTeamItem logic = item.GetComponent<FavoriteTeamItem>();
         logic.teamId = team.id;
         logic.title.text = team.short_name.ToUpper();
         logic.icon.spriteName = team.code_name;
         logic.icon.MakePixelPerfect();
         bool isLocalTeam = localTeam != null && team.id == localTeam.id;
         if (isLocalTeam)
            localTeamItem = item.transform;
         logic.SetSelected(isLocalTeam);
      }
      table.Reposition();
      // The same scroll as the court search table, but with no minimum row count; with no favorite
      // set, nothing scrolls.
      if (localTeamItem != null) {
         UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(table.gameObject);
         Vector3 offset = -localTeamItem.localPosition;
         offset.x = 0;
         offset.y -= panel.panel.clipRange.w / 2.0f;
         offset.y += 75.0f;
         panel.MoveRelative(offset);
         panel.RestrictWithinBounds(true);
      }
   }
}
