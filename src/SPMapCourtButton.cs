/*
 * Handles a tap on a map pin by recording the selected court. In SP mode it opens court details;
 * in MP mode it switches to the local cities view located at that court.
 */
using UnityEngine;

class SPMapCourtButton : GPBehavior
{
    public SPMapCourt mapCourt;

    void OnClick()
    {
        Broker.SelectedMapCourt = mapCourt;

        switch (Broker.gameMode)
        {
            case Broker.GameMode.SP:
                ViewManager.Push(typeof(CourtDetailsView));
                break;
            case Broker.GameMode.MP:
                ViewManager.Replace(typeof(MELTANIACitiesLocalView));
                ViewManager.Tag("SP Local Map");

                // The location, promotion and filter are all changed while map updates are paused,
                // and updates resume only after all three are set.
                MapCourt selectedMapCourt = Broker.SelectedMapCourt;
                if (selectedMapCourt == null)
                {
                    break;
                }

                Court court = selectedMapCourt.court;
                Vector2 location = court.Center;

                MapLogic.PauseUpdates();

                GPLocationService.SetExplicitLocation(location);

                Broker.CurrentPromotion = null;

                MapLogic.Filter = MapLogic.FilterType.MELTANIACities;

                MapLogic.ResumeUpdates();
                break;
        }
    }
}
