/// <summary>
/// Clears the shared current help item whenever a HelpLogic wakes.
/// </summary>
public class HelpLogic : GPBehavior {
   public HelpLogic() {}
   public static HelpViewItem currentHelpViewItem = null;
   private void Awake() {
      currentHelpViewItem = null;
   }
}
