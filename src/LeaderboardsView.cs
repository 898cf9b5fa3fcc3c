/// <summary>
/// Lists the element names of the leaderboards screen; LeaderboardsTableView reuses them and adds
/// the table element.
/// </summary>
class LeaderboardsView : View
{
  public static string[] view =
  {
    "Asphalt Background Element",
    "Top Border Element",
    "Menu",
    "Leaderboards Title Element",
    "Bottom Border Element",
    "Leaderboards Element",
    "Leaderboards Filter Buttons Element",
    "Back Button Element"
  };
}
