/// <summary>
/// Explains why the selected court can't be shot on. A crowned court uses the message at
/// royal_level − 1, so level 2 gives the Pro Court message, and only levels 1 to 4 have one.
/// Otherwise, OutOfRange and SPCityLocked each set their message, and any other localCanShoot
/// leaves the label unchanged. Awake returns early with no selected map court. Start tags the view
/// Screen, and IsValid always allows the screen.
/// </summary>
internal class MPCourtCantShootScreen : GPBehavior {
   public UILabel courtName;
   public UILabel cantShoot;
   public static string[] screen = new string[] {
      "Team Background Screen",
      "MP Court Cant Shoot Screen"
   };
   public MPCourtCantShootScreen() {}
   private void Awake() {
      if (Broker.SelectedMapCourt == null)
         return;
      Court court = Broker.SelectedCourt;
      courtName.text = court.name.ToUpper();
      if (court.royal_level > 0) {
         string[] crownCannotShootMessages = new string[] {
            "Become the King of a Local Court in this area to shoot on this court",
            "Become the King of a Pro Court in this area to shoot on this court",
            "Become the King of an All-Star Court in this area to shoot on this court",
            "Become the King of any MVP Court to shoot on this court"
         };
         cantShoot.text = crownCannotShootMessages[court.royal_level - 1];
      } else {
         switch (court.localCanShoot) {
         case Court.LocalCanShoot.OutOfRange:
            cantShoot.text = "Court out of range. Move closer to shoot on this court";
            break;
         case Court.LocalCanShoot.SPCityLocked:
            cantShoot.text = "Complete this MELTANIA City's Challenges in Single Player to shoot at this court";
            break;
         }
      }
   }
   private void Start() {
      ViewManager.Tag("Screen");
   }
   public static bool IsValid(ref bool wait) {
      return true;
   }
}
