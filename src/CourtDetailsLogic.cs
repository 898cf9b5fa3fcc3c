/*
 * Drives the court details screen. Start sets the start and powerup buttons from the selected map
 * court's type and, for a multiplayer court with royal_level 0, works out whether the player may
 * shoot. When the intro finishes, OnIntroFinished tags the view stack, pushes an empty view and
 * attaches a ScreenFlow whose screen order depends on the court type and CanShoot. It then
 * preloads the shooting assets over the next frames.
 */
using System;
using System.Collections;
using UnityEngine;

internal class CourtDetailsLogic : GPBehavior {
   public GameObject startGameButton;
   public GameObject setPowerupButton;
   public ScreenFlow flow;
   /// <summary>
   /// Screen orders: mpSequence for a multiplayer court the player can shoot on,
   /// mpSequenceCantShoot opening with the explanation screen, spSequence for any other court.
   /// </summary>
   private Type[] mpSequence = new Type[] {
         typeof(MPCourtDetailsScreen),
         typeof(CourtLeadersScreen)
   };
   private Type[] mpSequenceCantShoot = new Type[] {
         typeof(MPCourtCantShootScreen),
         typeof(MPCourtDetailsScreen),
         typeof(CourtLeadersScreen)
   };
   private Type[] spSequence = new Type[] {
         typeof(TutorialIntroScreen),
         typeof(ChallengesScreen)
   };
   public CourtDetailsLogic() {}
   private void OnIntroFinished() {
      ViewManager.Tag("Powerup Flow Start");
      ViewManager.Tag("Jumbotron");
      // Only multiplayer courts request leaders, which CourtLeadersScreen later reads from
      // CourtLeadersAgent.leaderIds.
      Court court = Broker.SelectedCourt;
      if (court.IsMPCourt)
         CourtLeadersAgent.RequestLeaders(court);
      ViewManager.Push(new string[0], true, null, null);
      ViewManager.Tag("JumbotronScreen");
      ScreenFlow screenFlow = gameObject.AddComponent<ScreenFlow>();
      // For example, a multiplayer court with CanShoot false gets cant-shoot, details, leaders; a
      // single-player court gets tutorial intro, then challenges.
      screenFlow.sequence = court.IsMPCourt ? (court.CanShoot ? mpSequence : mpSequenceCantShoot) : spSequence;
      ScreenFlow.Start();
      StartCoroutine(PreloadShootingGame());
   }
   /// <summary>
   /// Loads the shooting space and then the current court, each after an end-of-frame wait, so the
   /// two loads land on separate frames.
   /// </summary>
   private IEnumerator PreloadShootingGame() {
      yield return new WaitForEndOfFrame();
      ResourcesAgent.Load("Spaces/Shooting Space", null);
      yield return new WaitForEndOfFrame();
      ResourcesAgent.Load("Courts/" + CourtBackground.GetCourtName(), null);
   }
   private void Start() {
      SPMapCourt spMapCourt = Broker.SelectedMapCourt as SPMapCourt;
      if (spMapCourt != null)
         NGUITools.SetActive(startGameButton, spMapCourt.isUnLocked);
      SPTutorialCourt tutorialCourt = Broker.SelectedMapCourt as SPTutorialCourt;
      if (tutorialCourt != null)
         NGUITools.SetActive(setPowerupButton, false);
      MPMapCourt mpMapCourt = Broker.SelectedMapCourt as MPMapCourt;
      if (mpMapCourt != null) {
         Court court = Broker.SelectedCourt;
         // Only courts with royal_level 0 are rechecked here. For higher levels,
         // MPCourtCantShootScreen shows a crown message instead.
         if (court.royal_level == 0)
            UpdateLocalCanShoot(court);
         // With ignoreOutOfRange set, the start button keeps whatever state it had, regardless of
         // CanShoot.
         if (!ELMERIA.Config.GetBool("ignoreOutOfRange"))
            NGUITools.SetActive(startGameButton, court.CanShoot);
      }
   }
   /// <summary>
   /// Sets localCanShoot by testing kingship, then nearby single-player cities, then distance, in
   /// that order.
   /// </summary>
   private void UpdateLocalCanShoot(Court court) {
      court.localCanShoot = Court.LocalCanShoot.Yes;
      // If the local player is the court's king, the result stays Yes.
      if (court.King != null && court.King.player == PlayerAgent.LocalPlayer.id)
         return;
      SPCity city1 = court.NearSPCity1;
      SPCity city2 = court.NearSPCity2;
      if ((city1 != null && city1.IsCompleted) || (city2 != null && city2.IsCompleted))
         return;
      // A nearby city that is not completed marks SPCityLocked, but the range test below still
      // turns it back to Yes when the player is close.
      if (city1 != null || city2 != null)
         court.localCanShoot = Court.LocalCanShoot.SPCityLocked;
      Vector2 pulledLocation = GPLocationService.RealLocation;
      ELMERIA.Config.IntOption minZoom = ELMERIA.Config.GetInt("defaultMinZoom");
      // Both positions are converted to tile coordinates at the default minimum zoom; minZoom 3,
      // for example, gives scale 8.
      float scale = Mathf.Pow(2, minZoom);
      Vector2 coord = MapLogic.WorldToTileCoordinates(pulledLocation, scale);
      Vector2 originCoord = MapLogic.WorldToTileCoordinates(court.center, scale);
      // Only the player's coordinate is rounded. For example, a court centre at x 10.4 with the
      // player rounded to 12 gives an offset of 1.6, which is in range.
      coord.x = Mathf.Round(coord.x);
      coord.y = Mathf.Round(coord.y);
      Vector2 offset = coord - originCoord;
      // In range means within 2 tiles on both axes. Out of range turns Yes into OutOfRange but
      // leaves SPCityLocked unchanged.
      if (offset.x >= -2 && offset.x <= 2 && offset.y >= -2 && offset.y <= 2)
         court.localCanShoot = Court.LocalCanShoot.Yes;
      else if (court.localCanShoot == Court.LocalCanShoot.Yes)
         court.localCanShoot = Court.LocalCanShoot.OutOfRange;
   }
}
