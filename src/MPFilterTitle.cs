/*
 * Keeps the screen title in step with the map filter. Start subscribes to MapLogic's filter and
 * search events and applies the current filter at once, so the title is right before any event
 * fires. OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

class MPFilterTitle : GPBehavior
{
  void Start()
  {
    MapLogic.onFiltered += OnFiltered;
    MapLogic.onSearchFiltered += OnFiltered;
    OnFiltered(MapLogic.Filter);
  }

  void OnDestroy()
  {
    // Unsubscribing stops the events from calling into this component after it is destroyed.
    MapLogic.onFiltered -= OnFiltered;
    MapLogic.onSearchFiltered -= OnFiltered;
  }
  
  void OnFiltered(MapLogic.FilterType filter)
  {
    switch (filter)
    {
    case MapLogic.FilterType.Local:
      // With a local search active, the title is the selected city; otherwise it is "LOCAL
      // COURTS".
      if (MapLogic.SearchOnLocalFilter)
        Title.Text = CourtSearchAgent.GetSelectedValueAtLevel
                     (CourtSearchLevel.City).ToUpper();
      else
        Title.Text = filter.ToString().ToUpper() + " COURTS";
      break;
    case MapLogic.FilterType.Pro:
    case MapLogic.FilterType.AllStar:
    case MapLogic.FilterType.MVP:
      // Titles come from the enum name, e.g. AllStar gives "ALLSTAR COURTS".
      Title.Text = filter.ToString().ToUpper() + " COURTS";
      break;
    case MapLogic.FilterType.Royal:
      Title.Text = "ROYAL COURT";
      break;
    case MapLogic.FilterType.MELTANIACities:
      // Shows the city of a selected non-MP court, or else "MELTANIA CITIES".
      Court selected = Broker.SelectedCourt;
      if (selected != null && !selected.IsMPCourt)
      {
        Title.Text = selected.SPCity.display_name.ToUpper();
      }
      else
      {
        Title.Text = "MELTANIA CITIES";
      }
      break;
    case MapLogic.FilterType.Promotion:
      Title.Text = Broker.CurrentPromotion.display_name.ToUpper();
      break;
    }
  }
}
