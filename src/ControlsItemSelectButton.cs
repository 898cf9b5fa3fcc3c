/*
 * Records the player's camera control choice. Awake fetches both options. A click marks the choice
 * as made, stores whether this button is the touch option, then pops the current view.
 */
using UnityEngine;

internal class ControlsItemSelectButton : GPBehavior {
   public bool isTouch;
   private ELMERIA.Config.BoolOption cameraControlsSet;
   private ELMERIA.Config.BoolOption cameraControlsUseTouch;
   public ControlsItemSelectButton() {}
   private void Awake() {
      cameraControlsSet = ELMERIA.Config.GetBool("cameraControlsSet");
      cameraControlsUseTouch = ELMERIA.Config.GetBool("cameraControlsUseTouch");
   }
   private void OnClick() {
      cameraControlsSet.Value = true;
      cameraControlsUseTouch.Value = isTouch;
      ViewManager.Pop(null, false, null);
   }
}
