/*
 * One row of the court search list. SetSelected tints the row's button sprite with the selected or
 * unselected color.
 */
using UnityEngine;

public class CourtSearchItem : GPBehavior {
   public UILabel title;
   public CourtSearchItemButton button;
   public Color unselectedColor = Color.white;
   public Color selectedColor = Color.white;
   public CourtSearchItem() {}
   public void SetSelected(bool selected) {
      UISlicedSprite sprite = button.GetComponent<UISlicedSprite>();
      sprite.color = selected ? selectedColor : unselectedColor;
   }
}
