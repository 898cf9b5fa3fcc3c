/// <summary>
/// Closing pops back to the Jumbotron tag, clears the selected map court and resets the active
/// tutorial to 0.
/// </summary>
internal class CourtDetailsCloseButton : GPBehavior {
   public CourtDetailsCloseButton() {}
   private void OnClick() {
      ViewManager.Pop("Jumbotron", true, null);
      Broker.SelectedMapCourt = null;
      SPTutorialLogic.activeTutorial = 0;
   }
}
