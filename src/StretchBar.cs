/*
 * Lays entries out in a row across a table item's width, or across the screen width when no table
 * item is above it. Entries with a fixed width keep it, and the width left over is shared among
 * the rest. Apply then places each transform at a running x and limits any label on it to one line
 * of its computed width. Under a table item, Awake skips Apply, and the item's FitToScreen calls
 * it instead.
 */
using System;
using UnityEngine;

internal class StretchBar : GPBehavior {
   [Serializable]
   public class Entry {
      public Transform transform;
      public float width;
      public bool rightAlign;
      
      /// <summary>
      /// Computed by Apply and not saved with the scene.
      /// </summary>
      [NonSerialized]
      public float offsetX;
      [NonSerialized]
      public float advanceX;
      [NonSerialized]
      public float lineWidth;
   }

	public Entry[] entries;
   public float margin = 30f;
   public float padding = 4f;
   
   private TableItem tableItem;

   private void Awake() {
      tableItem = NGUITools.FindInParents<TableItem>(gameObject);
      if (tableItem == null) {
         Apply();
      }
   }
   
   public void Apply() {
      float width;
      if (tableItem != null) {
         // Usable width: the item width less both margins and one padding per entry.
         width = tableItem.width - (margin*2 + (padding * entries.Length));
      } else {
         width = (1024f / Screen.height * Screen.width - margin*2 - (padding * entries.Length));
      }
      
      int unassignedEntries = 0;
      float remainingWidth = width;
      for (int i = 0; i < entries.Length; i++) {
         Entry entry = entries[i];
         if (entry.width > 0) {
            float lastPadding;
            if (i == entries.Length - 1) {
               lastPadding = padding + margin;
            } else {
               lastPadding = padding;
            }
            // Space after this entry: its own padding plus the next one's, or padding plus margin
            // for the last entry.
            float nextPadding = padding + lastPadding;
            
            entry.lineWidth = entry.width;
            entry.offsetX = padding;
            // Right-aligned entries are positioned by their right edge.
            if (entry.rightAlign) {
               entry.offsetX += entry.lineWidth;
            }
            entry.advanceX = entry.lineWidth + nextPadding;
            remainingWidth -= entry.lineWidth;
         } else {
            unassignedEntries++;
         }
      }
      
      // E.g. 600 remaining over 2 unassigned entries with padding 4 gives 300 - 8 = 292 each,
      // floored at zero.
      float widthPerEntry = Mathf.Max(0, remainingWidth / unassignedEntries - (padding * unassignedEntries));     // NOTE: Assumes padding for previous objects even though it includes none.  Probably want an option later.
      
      float advanceX = margin;
      // Fix up the offsets.
      for (int i = 0; i < entries.Length; i++) {
         Entry entry = entries[i];
         if (entry.width <= 0) {
            float lastPadding;
            if (i == entries.Length - 1) {
               lastPadding = padding + margin;
            } else {
               lastPadding = padding;
            }
            float nextPadding = padding + lastPadding;
         
            // The stretched entry's line width leaves out its trailing padding, so its advance
            // still equals widthPerEntry.
            entry.lineWidth = widthPerEntry - nextPadding;
            entry.offsetX = padding;
            if (entry.rightAlign) {
               entry.offsetX += entry.lineWidth;
            }
            entry.advanceX = entry.lineWidth + nextPadding;
         }
         
         var entryTransform = entry.transform;
         if (entryTransform != null) {
            entryTransform.localPosition = new Vector3(advanceX + entry.offsetX, 0, 0);
            
            var label = entryTransform.GetComponent<UILabel>();
            if (label != null) {
               label.lineWidth = Mathf.FloorToInt(entry.lineWidth);
               label.maxLineCount = 1;
            }
         }
         
         advanceX += entry.advanceX;
      }
   }
}
