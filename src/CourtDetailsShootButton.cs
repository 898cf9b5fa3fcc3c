/*
 * Starts a shooting game. It outros the map's unselected courts, then replaces the views with an
 * empty list toward the Jumbotron tag using a forward intent. Once the replace is done, OnPushed
 * instantiates the Shooting Space prefab.
 */
using UnityEngine;

internal class CourtDetailsShootButton : GPBehavior {
   public CourtDetailsShootButton() {}
   private void OnClick() {
      MapLogic.OutroUnselectedCourts();
      System.Action callback = OnPushed;
      ViewManager.Replace(new string[0], "Jumbotron", false, callback, ViewManager.Intent.Forward);
   }
   private void OnPushed() {
      GameObject myGO = ResourcesAgent.Load("Spaces/Shooting Space", null) as GameObject;
      Instantiate(myGO);
   }
}
