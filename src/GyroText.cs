/*
 * Sets the gyro help text from the device default control, then removes itself.
 */
using UnityEngine;

internal class GyroText : GPBehavior {
   public UILabel label;
   public GyroText() {}
   private void Awake() {
      if (CameraControlSelector.DefaultToTouch())
         label.text = "This device does not support gyroscope and will use other device sensors. If you are having difficulty aiming, please try playing with Touch control.";
      else
         label.text = "Adjust your aim by moving your device left, right, up and down.";
      // Only this component is removed; the label keeps its text.
      Destroy(this);
   }
}
