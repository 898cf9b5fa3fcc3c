/*
 * A team row in the favorite team list. SetSelected tints the background sprite, and teamId stays
 * -1 until FavoriteTeamLogic sets it.
 */
using UnityEngine;

public class FavoriteTeamItem : GPBehavior {
   public UISprite icon;
   public UILabel title;
   public GameObject background;
   public Color unselectedColor = Color.white;
   public Color selectedColor = Color.white;
   public int teamId = -1;
   public FavoriteTeamItem() {}
   public void SetSelected(bool selected) {
      background.GetComponent<UISlicedSprite>().color = selected ?  selectedColor : unselectedColor;
   }
}
