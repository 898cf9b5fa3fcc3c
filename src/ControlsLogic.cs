/*
 * Sets up the controls screen: it highlights either the touch item or the gyro item, and picks the
 * help text shown under the gyro option.
 */
using UnityEngine;

internal class ControlsLogic : GPBehavior {
   public ControlsItem gyroItem;
   public ControlsItem touchItem;
   public UILabel gyroText;
   private ELMERIA.Config.BoolOption cameraControlsSet;
   private ELMERIA.Config.BoolOption cameraControlsUseTouch;
   public ControlsLogic() {}
   private void Awake() {
      cameraControlsSet = ELMERIA.Config.GetBool("cameraControlsSet");
      cameraControlsUseTouch = ELMERIA.Config.GetBool("cameraControlsUseTouch");
      var isTouch = CameraControlSelector.DefaultToTouch();
      // A saved choice wins over the device default. Until one is saved, the default decides: for
      // example, cameraControlsSet false and DefaultToTouch() true gives touch.
      bool wantsTouch = (cameraControlsSet && cameraControlsUseTouch) || (!cameraControlsSet && isTouch);
      touchItem.SetSelected(wantsTouch);
      gyroItem.SetSelected(!wantsTouch);
      // This text follows the device default, not the saved choice.
      gyroText.text = isTouch ? "This device does not support gyroscope and will use other device sensors. If you are having difficulty aiming, please try playing with Touch control." : "Adjust your aim by moving your device left, right, up and down.";
   }
}
