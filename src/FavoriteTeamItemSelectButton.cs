/*
 * Saves the clicked team as the player's favorite and sends it to the server. It also logs an
 * analytics event with the team's short name, then leaves the flow.
 */
using System.Collections.Generic;

internal class FavoriteTeamItemSelectButton : GPBehavior {
   public FavoriteTeamItem item;
   public FavoriteTeamItemSelectButton() {}
   private void OnClick() {
      PlayerAgent.SetFavoriteTeam(item.teamId);
      PlayerAgent.UpdateServer();
      Dictionary<string, string> parameters = new Dictionary<string, string>();
      var team = TeamAgent.GetTeamById(item.teamId);
      parameters.Add("team", team.short_name);
      Analytics.TriggerEvent("Favorite Team Selected", parameters, false);
      // When the login screen is shown, popping back to FavoriteTeam waits until LoginLogic calls
      // onLeaveFlow; otherwise it happens at once.
      if (LoginLogic.ShowLogin(LoginLogic.Context.FavoriteTeam))
         LoginLogic.onLeaveFlow = LeaveFlow;
      else
         LeaveFlow();
   }
   private void LeaveFlow() {
      ViewManager.Pop("FavoriteTeam", true, null);
   }
}
