/*
 * On Awake, limits the attached label's line width to the screen width minus padding on both
 * sides, and moves left- or right-pivoted labels to that padded edge; other pivots keep their x.
 */
using UnityEngine;

internal class LabelSizeLimiter : GPBehavior {
   public float padding = 25f;

   public void Awake() {
      float virtualWidth = 1024f / Screen.height * Screen.width;
      
      Transform t = transform;
      Vector3 retPosition = t.localPosition;
      UILabel attachedLabel = GetComponent<UILabel>();
      attachedLabel.lineWidth = Mathf.RoundToInt(virtualWidth - (padding * 2));
      switch (attachedLabel.pivot) {
      case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Left: case UIWidget.Pivot.BottomLeft:
         retPosition.x = -virtualWidth / 2 + padding;
         break;
      case UIWidget.Pivot.TopRight: case UIWidget.Pivot.Right: case UIWidget.Pivot.BottomRight:
         retPosition.x = virtualWidth / 2 - padding;
         break;
      }
      t.localPosition = retPosition;
   }
}
