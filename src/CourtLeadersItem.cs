/*
 * One leaderboard row. SetSelected gives all three labels the selected or unselected color and
 * makes sure each label is enabled.
 */
using UnityEngine;

public class CourtLeadersItem : GPBehavior {
   public UILabel place;
   public UILabel playerName;
   public UILabel score;
   public Color unselectedColor = Color.white;
   public Color selectedColor = Color.white;
   public CourtLeadersItem() {}
   public void SetSelected(bool selected) {
      var color = selected ? selectedColor : unselectedColor;
      place.color = score.color = playerName.color = color;
      place.enabled = true;
      playerName.enabled = true;
      score.enabled = true;
   }
}
