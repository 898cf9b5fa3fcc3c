/// <summary>
/// Applies a map filter: closes the filter menu, pops an SP map view if one is on top, then clears
/// the current promotion and sets the filter between MapLogic pausing and resuming updates,
/// resetting local search and explicit focus for the local filter.
/// </summary>
public class MPFilterSubButton : GPBehavior
{
  public MapLogic.FilterType filter;
  
  void OnClick()
  {
    MPFilterButton.instance.Close();
    
    if (ViewManager.TopHasTag("SP Map"))
    {
      ViewManager.Pop(null, false, null);
    }
    else if(ViewManager.TopHasTag("SP Local Map"))
    {
      ViewManager.Pop(null, false, null);
    }
    MapLogic.PauseUpdates();
    
    Broker.CurrentPromotion = null;
    MapLogic.Filter = filter;
    if (filter == MapLogic.FilterType.Local)
    {
      MapLogic.SearchOnLocalFilter = false;
      GPLocationService.FocusIsExplicit = false;
    }
    MapLogic.ResumeUpdates();
  }
}
