/// <summary>
/// Clicking stores this category in HelpLogic.currentHelpViewItem, then pushes the help sub view.
/// </summary>
public class HelpCategoryItemButton : GPBehavior {
   public HelpViewItem helpViewItem;
   public HelpCategoryItemButton() {}
   private void OnClick() {
      HelpLogic.currentHelpViewItem = helpViewItem;
      ViewManager.Push(typeof(HelpSubView), false, null, null);
   }
}
