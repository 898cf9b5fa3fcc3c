/*
 * Lets a table row expand to reveal its content and collapse again, using scale tweens on the
 * background and the content. ApplyLayout, called from FitToScreen, measures the expanded height
 * and sets up both tweens, so it must run before Set or Toggle. With exclusive on, expanding one
 * item collapses every other item in the same table, and raiseOnExpand scrolls the enclosing
 * draggable panel so the item sits near its top. The collapsed flag changes only when the content
 * tween finishes, so it reflects the last completed animation.
 */
using UnityEngine;

internal class ExpandableTableItem : TableItem {
   public GameObject content;
   public bool exclusive = false;
   public bool raiseOnExpand = false;
   public float bottomPadding = 20;

   /// <summary>
   /// Expanded height: the collapsed background height plus the content's bounds height plus
   /// bottomPadding.
   /// </summary>
   internal float height;
   
   private bool collapsed = true;
   private TweenScale backgroundTweenScale;
   private TweenScale contentTweenScale;
   /// <summary>
   /// Direction of the tween in flight; copied into collapsed when the content tween finishes.
   /// </summary>
   private bool collapsing = false;
   
   private UIDraggablePanel draggablePanel;
   
   protected override void ApplyLayout() {
      if (raiseOnExpand && draggablePanel == null) {
         draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
         if (draggablePanel == null) {
            // Without a panel to scroll, raising is switched off so InternalSet never touches
            // draggablePanel.
            raiseOnExpand = false;
         }
      }
      
      Transform backgroundTransform = background.transform;
      float backgroundCollapsedHeight = backgroundTransform.localScale.y;
      Bounds contentBounds = NGUIMath.CalculateRelativeWidgetBounds(content.transform);
      // E.g. a 100-high background with 200-high content and padding 20 expands to 320.
      height = backgroundCollapsedHeight + (contentBounds.max.y - contentBounds.min.y) + bottomPadding;
      
      backgroundTweenScale = background.GetComponent<TweenScale>();
      backgroundTweenScale.from = backgroundTransform.localScale;
      backgroundTweenScale.to = new Vector3(width, height, 1);
      
      contentTweenScale = content.GetComponent<TweenScale>();
      contentTweenScale.onFinished = OnContentTweenFinished;
      
      Transform contentTransform = content.transform;
      // Content starts at its tween's from scale and hidden, matching the collapsed state.
      contentTransform.localScale = contentTweenScale.from;
      
      NGUITools.SetActive(content, false);
   
      table.repositionNow = true;
   }
   
   private void InternalSet(bool collapse) {
      if (collapse && !collapsed) {
         collapsing = true;
         backgroundTweenScale.Play(false);
         contentTweenScale.Play(false);
      } else if (!collapse && collapsed) {
         if (raiseOnExpand) {
            Vector4 clipRange = draggablePanel.panel.clipRange;
            
            Transform panelTransform = draggablePanel.panel.cachedTransform;
            Vector3 panelPosition = panelTransform.localPosition;
            panelPosition.x += clipRange.x;
            // Target point: the top edge of the clip region, less the table padding and the soft
            // clip edge, so the item lands just inside the visible area.
            panelPosition.y += clipRange.y + clipRange.w / 2 - table.padding.y - draggablePanel.panel.clipSoftness.y;
            panelPosition = panelTransform.parent.TransformPoint(panelPosition);
            
            Vector3 target = panelTransform.InverseTransformPoint(transform.position);
            Vector3 motion = panelTransform.InverseTransformPoint(panelPosition);
            Vector3 offset = target - motion;
            // Axes the panel cannot scroll on are left unmoved.
            if (draggablePanel.scale.x == 0) offset.x = 0;
            if (draggablePanel.scale.y == 0) offset.y = 0;
            
            SpringPanel.Begin(draggablePanel.gameObject, panelTransform.localPosition - offset, 8);
         }
      
         collapsing = false;
         backgroundTweenScale.Play(true);
         contentTweenScale.Play(true);
         NGUITools.SetActive(content, true);
      }
   }
   
   public void Set(bool collapse) {
      InternalSet(collapse);
      if (exclusive && !collapse) {
         var items = table.GetComponentsInChildren<ExpandableTableItem>();
         for (int i = 0; i < items.Length; i++) {
            if (items[i] == this) continue;
            items[i].InternalSet(true);
         }
      }
   }
   
   public void Toggle() {
      Set(!collapsed);
   }
   
   private void OnContentTweenFinished(UITweener tweener) {
      collapsed = collapsing;
      if (collapsing) {
         NGUITools.SetActive(content, false);
         if (draggablePanel != null) {
            draggablePanel.RestrictWithinBounds(false);
         }
      }
   }
}
