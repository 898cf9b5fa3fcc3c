/*
 * Forwards clicks on an item's background to the nearest ExpandableTableItem above it, toggling it
 * open or closed.
 */
using UnityEngine;

internal class ExpandableTableItemBackground : GPBehavior {
   private ExpandableTableItem item;
   
   private void Awake() {
      item = NGUITools.FindInParents<ExpandableTableItem>(gameObject);
   }
   
   private void OnClick() {
      item.Toggle();
   }
}
