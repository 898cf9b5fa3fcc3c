/// <summary>
/// Each click adjusts the linked sensitivity digit by increment, which defaults to 1.
/// </summary>
internal class SensitivityButton : GPBehavior {
   public SensitivityDigit digit;
   public int increment = 1;
   public SensitivityButton() {}
   private void OnClick() {
      digit.Adjust(increment);
   }
}
