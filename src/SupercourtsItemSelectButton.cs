using UnityEngine;

internal class SupercourtsItemSelectButton : GPBehavior {
   public SupercourtsItem item;
   
   private void OnClick() {
      // Unregistered players get the login screen instead of the filtered map.
      if (!PlayerAgent.LocalPlayer.registered) {
         LoginLogic.ShowLogin(LoginLogic.Context.SuperCourtFilter);
         return;
      }

	  // Don't want to mess with the 2 modes, so going down path of making SP mimic
	  // MP registered player...a bit hacky but fine being stopgap till last minute cleanup.
	  if (Broker.gameMode == Broker.GameMode.MP) {
	     // In MP, map updates are paused while the promotion and filter change together, then
	     // resumed before the transition.
	     MapLogic.PauseUpdates();
         Broker.CurrentPromotion = PromotionAgent.GetPromotionById(item.promotionId);
         MapLogic.Filter = MapLogic.FilterType.Promotion;
         MapLogic.ResumeUpdates();
         GameMode.TransitionToMP();
	  } else {
	     // The SP path sets the same promotion and filter, then moves to MP.
	     Broker.CurrentPromotion = PromotionAgent.GetPromotionById(item.promotionId);
         MapLogic.Filter = MapLogic.FilterType.Promotion;
         GameMode.TransitionToMP();
	  }
   }
}
