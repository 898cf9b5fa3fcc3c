/// <summary>
/// Shows one help entry. Initialize fills the upper-case title, the icon and the body text from
/// helpViewItem.
/// </summary>
public class HelpItem : GPBehavior {
   public UILabel title;
   public UILabel content;
   public UISprite icon;
   public HelpViewItem helpViewItem;
   public HelpItem() {}
   public void Initialize() {
      title.text = helpViewItem.title.ToUpper();
      icon.spriteName = helpViewItem.icon;
      content.text = helpViewItem.text;
      icon.MakePixelPerfect();
   }
}
