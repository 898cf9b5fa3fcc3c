/*
 * Arranges the children in a grid of fixed cell size, centered on this object. Children are sorted
 * by name and laid out in full rows of maxPerLine, and a shorter last row is centered. A
 * Reposition call before Start only sets repositionNow, and Update carries out a pending
 * reposition on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;
 
#pragma warning disable 0618 // Suppress NGUI obsolete warnings.

[AddComponentMenu("Talrora/UI/CenteredGrid")]
[ExecuteInEditMode]
public class UICenteredGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
   public int maxPerLine = 0;
   public bool repositionNow = false;
 
   bool mStarted = false;
 
   void Start ()
   {
      mStarted = true;
      Reposition();
   }
 
   void Update ()
   {
      if(repositionNow) {
         repositionNow = false;
         Reposition();
      }
   }
 
   static public int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }
 
   /// <summary>
   /// Immediately repositions all children.
   /// </summary>
 
   public void Reposition ()
   {
      if(!mStarted) {
         repositionNow = true;
         return;
      }
 
      Transform myTrans = transform;
      int x = 0;
 
      List<Transform> list = new List<Transform>();
      
      for (int i = 0; i < myTrans.childCount; ++i)
      {
         Transform t = myTrans.GetChild(i);
         // With hideInactive, inactive children keep their old positions and take no cell.
         if (!t.gameObject.active && hideInactive) continue;
         
         if (t)                        
            list.Add(t);
      }
      
      list.Sort(SortByName);
      // A per-line count of 0 puts every child on one line.
      int maxPerLine = this.maxPerLine > 0 ? this.maxPerLine : Mathf.Max(list.Count, 1);
      
      // X of the first cell's center; e.g. 3 per line at cellWidth 200 starts at -200, so the
      // cells sit at -200, 0 and 200.
      float startX = -(maxPerLine * cellWidth / 2f) + cellWidth / 2f;

      // Integer division counts only full rows.
      int numLines = list.Count / maxPerLine;
      for (int j = 0; j < numLines; j++) {
         for (int k = 0; k < maxPerLine; k++) {
            Transform t = list[j * maxPerLine + k];
            // Each child keeps its own z.
            float z = t.localPosition.z;
            t.localPosition = new Vector3(startX + cellWidth * k, -cellHeight * x, z);
         }
         ++x;
      }
      
      int remainingElements = list.Count - (numLines * maxPerLine);
      // E.g. 2 children left over with 3 per line shift the start by 100, to -100, so they sit at
      // -100 and 100.
      startX = startX + (maxPerLine - remainingElements) * cellWidth / 2f;      // Center partial row.
      for (int j = 0; j < remainingElements; j++) {
         Transform t = list[numLines * maxPerLine + j];
         float z = t.localPosition.z;
         t.localPosition = new Vector3(startX + cellWidth * j, -cellHeight * x, z);
      }
      
      // Update scrollbars
      UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
      if(drag != null) drag.UpdateScrollbars(true);
   }
}
