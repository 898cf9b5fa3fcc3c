/*
 * Rebuilds the super-courts table from the active promotions. Start clears the table's children,
 * then adds one row per active promotion with its name, its rules and an icon loaded from that
 * promotion's atlas, and finally repositions the table. The coming-soon text shows only when no
 * promotion is active.
 */
using UnityEngine;

#pragma warning disable 0618 // NGUI obsolete warnings.

public class SupercourtsLogic : GPBehavior {
   public UITable table;
   public GameObject itemPrefab;
   public UILabel comingSoonText;
	
   private void Awake() {
      comingSoonText.enabled = false;
      comingSoonText.text = "Check back here for exclusive Super Courts, where you can win real prizes and MELTANIA gear!";
   }

   private void Start() {
      // First destroy all the children.
      foreach (Transform child in table.transform) {
         // Object.Destroy takes effect at the end of the frame, so old rows can still be children
         // when the new rows are added.
         Object.Destroy(child.gameObject);
      }
      
      GameObject tableGameObject = table.gameObject;
      int numActive = 0;
      foreach (Promotion promo in PromotionAgent.promotions.Values) {
         if (!promo.active) 
            continue;

         GameObject instance = NGUITools.AddChild(tableGameObject, itemPrefab);
         instance.name = promo.list_order + ". " + promo.display_name;
	
         SupercourtsItem item = instance.GetComponent<SupercourtsItem>();
         
	      item.promotionId = promo.id; 
         item.title.text = promo.display_name.ToUpper();
         item.content.text = promo.rules;

         
         GameObject gameObject = ResourcesAgent.Load("Promotions/" + promo.code_name, typeof(GameObject)) as GameObject;
         UIAtlas promotionAtlas = gameObject.GetComponent<UIAtlas>();

         item.icon.atlas = promotionAtlas;
         // Each promotion atlas must contain a sprite named small.
         item.icon.spriteName = "small";
         item.icon.MakePixelPerfect();

         ++numActive;
      }

      comingSoonText.enabled = (numActive == 0);
      
      table.Reposition();
   }
}
