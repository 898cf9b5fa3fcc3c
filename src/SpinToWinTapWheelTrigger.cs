/*
 * Raises onBallTap when a press begins, ignoring the release.
 */
using UnityEngine;

public class SpinToWinTapWheelTrigger : GPBehavior {
   public event System.Action onBallTap;
   
   private void OnPress(bool pressed) {
      if (pressed && onBallTap != null) {
         onBallTap();
      }
   }
}
