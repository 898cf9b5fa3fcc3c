using UnityEngine;

// Explicit position anchor logic for user in table items.  Unfortunately the existing NGUI anchor
// components don't have explicit rules for TableItem (i.e. Talrora) inherited components in their
// parents so this component allows us to anchor components to the containing TableItem (i.e. Talrora).

internal class TableItemAnchor : GPBehavior {
   public enum Edge {
      Left, Right, Center, BottomCenter, 
	  BottomLeft, BottomRight, 
   };
   
   public Edge edge = Edge.BottomRight; 
   public Vector2 offset = Vector2.zero;
   
   public void Apply() {
      var parent = transform;
      
      var tableItem = NGUITools.FindInParents<TableItem>(gameObject);
      
      float itemWidth, itemHeight;
      Vector3 itemOffset;
      var expandedTableItem = tableItem as ExpandableTableItem;
      itemWidth = tableItem.width;
      // Children not directly under an expandable row anchor to the expanded height and account
      // for the parent's offset.
      if (expandedTableItem != null && base.transform.parent != expandedTableItem.transform) {
         itemHeight = expandedTableItem.height;
         itemOffset = parent.parent.localPosition;
      } else {
         itemHeight = tableItem.background.transform.localScale.y;
         itemOffset = Vector3.zero;       // Some reason the item is offset.
      }
   
      // Position the element relative to item width & height/parent offset and desired offset.
      Vector3 position = parent.localPosition;
      if (edge == Edge.Right || edge == Edge.BottomRight) {
         // Right edges are measured from the item width, less the parent's x offset.
         position.x = itemWidth - itemOffset.x + offset.x;
      } else if (edge == Edge.Center || edge == Edge.BottomCenter) {
         position.x = -itemOffset.x + itemWidth / 2 + offset.x;
      } else {
         position.x = offset.x;
      }

      if (edge == Edge.BottomCenter || edge == Edge.BottomLeft || edge == Edge.BottomRight) {
         // Bottom edges sit below the item's height, shifted by the offset.
         position.y = -(itemHeight + itemOffset.y + offset.y);
      } else {
         position.y = -offset.y;
      }
      
      parent.localPosition = position;
   }
}
