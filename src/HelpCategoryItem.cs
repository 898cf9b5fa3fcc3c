/// <summary>
/// One help category row. Initialize copies the upper-case title and the icon from helpViewItem,
/// and hands the same item to the child button for its click.
/// </summary>
public class HelpCategoryItem : GPBehavior {
   public UILabel title;
   public UISprite icon;
   public HelpViewItem helpViewItem;
   public HelpCategoryItem() {}
   public void Initialize() {
      title.text = helpViewItem.title.ToUpper();
      icon.spriteName = helpViewItem.icon;
      icon.MakePixelPerfect();
      HelpCategoryItemButton helpButton = gameObject.GetComponentInChildren<HelpCategoryItemButton>();
      helpButton.helpViewItem = helpViewItem;
   }
}
