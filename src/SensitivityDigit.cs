/// <summary>
/// Shows the touchSensitivityDigit option and changes it through Adjust, which adds the increment
/// to the stored value and refreshes. Refresh disables minus at 1, plus at 9, and enables both for
/// any other value.
/// </summary>
internal class SensitivityDigit : GPBehavior {
   public UILabel label;
   public UIButton plus;
   public UIButton minus;
   private ELMERIA.Config.IntOption sensitivityDigit;
   public SensitivityDigit() {}
   private void Awake() {
      sensitivityDigit = ELMERIA.Config.GetInt("touchSensitivityDigit");
      Refresh();
   }
   private void Refresh() {
      int digit = sensitivityDigit;
      label.text = digit.ToString();
      switch (digit) {
      case 1:
         minus.isEnabled = false;
         break;
      case 9:
         plus.isEnabled = false;
         break;
      default:
         minus.isEnabled = true;
         plus.isEnabled = true;
         break;
      }
   }
   public void Adjust(int increment) {
      sensitivityDigit.Value = sensitivityDigit + increment;
      Refresh();
   }
}
