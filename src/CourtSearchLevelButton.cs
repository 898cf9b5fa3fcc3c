/// <summary>
/// A button for one search level; clicking asks CourtSearchLogic to switch to that level. SetState
/// maps Hidden to an inactive object, Visible to an active object without the selection circle, and
/// Selected to an active object with the circle. Awake starts with the circle off.
/// </summary>
public class CourtSearchLevelButton : GPBehavior {
   public CourtSearchLevel level;
   public UISprite selectedCircle;
   public CourtSearchLevelButton() {}
   private void Awake() {
      selectedCircle.enabled = false;
   }
   private void OnClick() {
      CourtSearchLogic.OnLevelButtonClicked(level);
   }
   public void SetState(State state) {
      switch (state) {
      case State.Hidden:
         NGUITools.SetActive(gameObject, false);
         selectedCircle.enabled = false;
         break;
      case State.Visible:
         NGUITools.SetActive(gameObject, true);
         selectedCircle.enabled = false;
         break;
      case State.Selected:
         NGUITools.SetActive(gameObject, true);
         selectedCircle.enabled = true;
         break;
      }
   }
   public enum State {
      Hidden,
      Visible,
      Selected
   }
}
