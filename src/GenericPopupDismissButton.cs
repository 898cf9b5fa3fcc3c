/// <summary>
/// Clicking dismisses the open generic popup.
/// </summary>
internal class GenericPopupDismissButton : GPBehavior {
   public GenericPopupDismissButton() {}
   private void OnClick() {
      GenericPopup.Dismiss();
   }
}
