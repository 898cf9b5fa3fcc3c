/*
 * Holds the icon, labels and promotion id of one super-courts list row.
 */
using UnityEngine;

public class SupercourtsItem : GPBehavior {
   public UISprite icon;
   public UILabel title;
   public UILabel content;
   
   public int promotionId = -1;
}
