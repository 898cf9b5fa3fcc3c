/*
 * Lists the element names of the leaderboards table screen: those of LeaderboardsView plus the
 * table element, with the leaderboard and filter elements placed before the bottom border.
 */
using UnityEngine;

class LeaderboardsTableView : View
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Leaderboards Title Element",
    "Leaderboards Element",
    "Leaderboards Filter Buttons Element",
    "Bottom Border Element",
    "Leaderboards Table Element",
    "Back Button Element"
  };
}
