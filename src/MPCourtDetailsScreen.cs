/// <summary>
/// Shows the selected court's name and king. A king of 0 or less shows NO KING with score 0;
/// otherwise the king's player court supplies the high score and player name. Awake returns early
/// with no selected map court, Start tags the view Screen, and IsValid always allows it.
/// </summary>
internal class MPCourtDetailsScreen : GPBehavior {
   public UILabel courtName;
   public UILabel highScore;
   public UILabel king;
   public static string[] screen = new string[] {
      "Team Background Screen",
      "MP Court Details Screen"
   };
   public MPCourtDetailsScreen() {}
   private void Awake() {
      if (Broker.SelectedMapCourt == null)
         return;
      Court court = Broker.SelectedCourt;
      courtName.text = court.name.ToUpper();
      king.text = "NO KING";
      highScore.text = "0";
      if (court.king > 0) {
         PlayerCourt pc = PlayerCourtAgent.GetPlayerCourtById(court.king);
         highScore.text = pc.score.ToString();
         Player p = PlayerAgent.GetPlayerById(pc.player);
         king.text = p.player_name.ToUpper();
      }
   }
   private void Start() {
      ViewManager.Tag("Screen");
   }
   public static bool IsValid(ref bool wait) {
      return true;
   }
}
