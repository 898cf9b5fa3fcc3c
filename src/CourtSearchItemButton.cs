/*
 * Clicking a search row tints it with activeColor and passes its name to CourtSearchLogic, unless
 * a search is still waiting for results.
 */
using UnityEngine;

public class CourtSearchItemButton : GPBehavior {
   public string nameValue;
   public Color activeColor = Color.white;
   public CourtSearchItemButton() {}
   private void OnClick() {
      if (CourtSearchLogic.waitingForResults)
         return;
      gameObject.GetComponent<UISlicedSprite>().color = activeColor;
      CourtSearchLogic.OnItemSelected(nameValue);
   }
}
