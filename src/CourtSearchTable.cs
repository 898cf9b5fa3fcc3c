/*
 * Builds the list for one search level. Each name becomes a row with an upper-case title and the
 * name as the button's value. The saved selection is highlighted, and the panel is scrolled toward
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CourtSearchTable : GPBehavior {
   public UITable table;
   public GameObject courtSearchItemPrefab;
   public CourtSearchLevel level;
   public CourtSearchTable() {}
   private void Start() {
      string selectedValue = CourtSearchAgent.GetSelectedValueAtLevel(level);
      List<string> list = CourtSearchAgent.GetListByLevel(level);
      GameObject tableGO = table.gameObject;
      UIDraggablePanel panel;
      Transform selectedTransform = null;
      for (int i = 0; i < list.Count; ++i) {
         string label = list[i];
         GameObject searchItemGO = NGUITools.AddChild(tableGO, courtSearchItemPrefab);
         searchItemGO.name = label;
         CourtSearchItem logic = searchItemGO.GetComponent<CourtSearchItem>();
         logic.title.text = label.ToUpper();
         logic.button.nameValue = label;
         bool isSelected = (label == selectedValue);
         if (isSelected)
            selectedTransform = searchItemGO.transform;
         logic.SetSelected(isSelected);
      }
      table.Reposition();
      // Scrolls only when there is a selected row and more than four rows. For example, a row at y
      // −300 in a panel clipped 400 high gives an offset of 300 − 200 + 75 = 175;
      // RestrictWithinBounds then pulls back any overshoot.
      if (selectedTransform != null && list.Count > 4) {
         panel = NGUITools.FindInParents<UIDraggablePanel>(table.gameObject);
         Vector3 offset = -selectedTransform.localPosition;
         offset.x = 0;
         offset.y -= panel.panel.clipRange.w / 2.0f;
         offset.y += 75.0f;
         panel.MoveRelative(offset);
         panel.RestrictWithinBounds(true);
      }
   }
}
