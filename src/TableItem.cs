using UnityEngine;

internal class TableItem : GPBehavior {
   public GameObject background;

   internal float width;
   protected UITable table;
   
   private void Start() {
	  FitToScreen();
   }
   
   protected virtual void ApplyLayout() {}
   
   /// <summary>
   /// Order matters: width, then labels, stretch bars, subclass layout, and anchors last.
   /// </summary>
   public virtual void FitToScreen() {
      table = transform.parent.GetComponent<UITable>();
      
      Transform backgroundTransform = background.transform;
      float virtualWidth = 1024f / Screen.height * Screen.width;
      // For example, virtual width 682.7 with table padding x of 10 gives a width of 662.7.
      width = virtualWidth - (table.padding.x * 2);
      float backgroundHeight = backgroundTransform.localScale.y;
      backgroundTransform.localScale = new Vector3(width, backgroundHeight, 1);
      
      TableItemLabelSizeLimiter[] labelSizeLimiters = GetComponentsInChildren<TableItemLabelSizeLimiter>();
      for (int i = 0; i < labelSizeLimiters.Length; i++) {
         labelSizeLimiters[i].Apply();
      }
      
      StretchBar[] stretchBars = GetComponentsInChildren<StretchBar>();
      for (int i = 0; i < stretchBars.Length; i++) {
         stretchBars[i].Apply();
      }
      
      ApplyLayout();
      
	  // Called at the end becaue we need to position these elements in reference to item width, so item needs
	  // to have been fully laid out at this point.
	  TableItemAnchor[] anchors = GetComponentsInChildren<TableItemAnchor>(true);  // "true" means to include inactive child objects (normally they are excluded).
	  for (int i = 0; i < anchors.Length; ++i) {
	     anchors[i].Apply();
	  }
   }
}
