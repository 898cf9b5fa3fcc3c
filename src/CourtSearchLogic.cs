/*
 * Runs the court search from country to state to city and finally to courts. A single instance,
 * set in Awake, receives row and level clicks through static wrappers. Each level change updates
 * the three level buttons and swaps in the matching list view once ViewManager is idle. A changed
 * pick clears deeper picks and starts a search whose results return through
 * onCourtSearchListChanged; a city pick pops the view and searches for courts.
 */
using System.Collections;

public class CourtSearchLogic : GPBehavior {
   public CourtSearchLevelButton countryButton;
   public CourtSearchLevelButton stateButton;
   public CourtSearchLevelButton cityButton;
   private static CourtSearchLogic instance;
   /// <summary>
   /// True from a changed pick until the next list view has replaced the old one;
   /// CourtSearchItemButton ignores clicks while it is set.
   /// </summary>
   public static bool waitingForResults = false;
   private CourtSearchLevel currentLevel;
   public CourtSearchLogic() {}
   private void Awake() {
      instance = this;
   }
   private void Start() {
      CourtSearchAgent.onCourtSearchListChanged += OnCourtSearchListChanged;
      currentLevel = CourtSearchLevel.None;
      // Later levels overwrite earlier ones, so currentLevel ends at the deepest level with a
      // saved value. For example, country and state set with city empty gives State.
      CourtSearchLevel[] levels = new CourtSearchLevel[] { CourtSearchLevel.Country, CourtSearchLevel.State, CourtSearchLevel.City };
      for (int i = 0; i < levels.Length; ++i)
         currentLevel = CourtSearchAgent.GetSelectedValueAtLevel(levels[i]) != string.Empty ? levels[i] : currentLevel;
      // With nothing saved, all level buttons are hidden and the country list is requested;
      // OnCourtSearchListChanged shows it when results arrive.
      if (currentLevel == CourtSearchLevel.None) {
         WaitIndicator.On();
         SetButtonsAtLevel();
         CourtSearchAgent.Search(CourtSearchLevel.Country);
      } else
         UpdateCurrentLevel(currentLevel);
   }
   /// <summary>
   /// Unsubscribing stops the agent from calling into a destroyed object. The indicator is switched
   /// off in case a search was still pending.
   /// </summary>
   private void OnDestroy() {
      CourtSearchAgent.onCourtSearchListChanged -= OnCourtSearchListChanged;
      WaitIndicator.Off();
   }
   private void SetButtonsAtLevel() {
      switch (currentLevel) {
      case CourtSearchLevel.None:
         countryButton.SetState(CourtSearchLevelButton.State.Hidden);
         stateButton.SetState(CourtSearchLevelButton.State.Hidden);
         cityButton.SetState(CourtSearchLevelButton.State.Hidden);
         break;
      case CourtSearchLevel.Country:
         countryButton.SetState(CourtSearchLevelButton.State.Selected);
         stateButton.SetState(CourtSearchLevelButton.State.Hidden);
         cityButton.SetState(CourtSearchLevelButton.State.Hidden);
         StartCoroutine(ReplaceWithView(CourtSearchView.countryView));
         break;
      case CourtSearchLevel.State:
         countryButton.SetState(CourtSearchLevelButton.State.Visible);
         stateButton.SetState(CourtSearchLevelButton.State.Selected);
         cityButton.SetState(CourtSearchLevelButton.State.Hidden);
         StartCoroutine(ReplaceWithView(CourtSearchView.stateView));
         break;
      case CourtSearchLevel.City:
         countryButton.SetState(CourtSearchLevelButton.State.Visible);
         stateButton.SetState(CourtSearchLevelButton.State.Visible);
         cityButton.SetState(CourtSearchLevelButton.State.Selected);
         StartCoroutine(ReplaceWithView(CourtSearchView.cityView));
         break;
      }
   }
   private IEnumerator ReplaceWithView(string[] view) {
      // Waits out any running view transition before replacing, then clears waitingForResults.
      while (ViewManager.IsBusy())
         yield return ViewManager.WaitForIdle();
      ViewManager.Replace(view, null, false, null, ViewManager.Intent.Forward);
      waitingForResults = false;
   }
   public void InstanceOnItemSelected(string newName) {
      string oldName = CourtSearchAgent.GetSelectedValueAtLevel(currentLevel);
      bool hasChanged = oldName != newName;
      CourtSearchAgent.SetSelectedValueAtLevel(currentLevel, newName);
      // This relies on the level order: if one step past the current level is Courts, the pick was
      // a city.
      if (currentLevel + 1 != CourtSearchLevel.Courts) {
         // Only a changed pick clears deeper picks and searches again; an unchanged pick just
         // moves to the next level.
         if (hasChanged) {
            // Picks below a changed one belonged to the old choice.
            for (CourtSearchLevel level = currentLevel + 1; level < CourtSearchLevel.Courts; ++level)
               CourtSearchAgent.SetSelectedValueAtLevel(level, string.Empty);
            WaitIndicator.On();
            waitingForResults = true;
            CourtSearchAgent.Search(currentLevel + 1);
         } else
            UpdateCurrentLevel(currentLevel + 1);
      } else {
         // Records whether the map was on the Local filter when the court search ran.
         MapLogic.SearchOnLocalFilter = (MapLogic.Filter == MapLogic.FilterType.Local);
         ViewManager.Pop(null, false, null);
         CourtSearchAgent.Search(CourtSearchLevel.Courts);
      }
   }
   public static void OnItemSelected(string newName) {
      instance.InstanceOnItemSelected(newName);
   }
   private void UpdateCurrentLevel(CourtSearchLevel level) {
      currentLevel = level;
      SetButtonsAtLevel();
   }
   public void InstanceOnLevelButtonClicked(CourtSearchLevel level) {
      UpdateCurrentLevel(level);
   }
   public static void OnLevelButtonClicked(CourtSearchLevel level) {
      instance.InstanceOnLevelButtonClicked(level);
   }
   private void OnCourtSearchListChanged(CourtSearchLevel level) {
      WaitIndicator.Off();
      UpdateCurrentLevel(level);
   }
}
