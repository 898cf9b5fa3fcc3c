/*
 * Caps the label's line width to the space from its x to the table item's right edge, less
 * rightPadding.
 */
using UnityEngine;

internal class TableItemLabelSizeLimiter : GPBehavior {
   public float rightPadding = 25f;

   public void Apply() {
      var tableItem = NGUITools.FindInParents<TableItem>(gameObject);
      var label = GetComponent<UILabel>();
      label.lineWidth = Mathf.RoundToInt(tableItem.width - transform.localPosition.x - rightPadding);
   }
}
