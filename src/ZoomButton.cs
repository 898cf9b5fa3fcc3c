using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Zooms within the current filter's config range. Stepping past the range moves to the
/// neighbouring tier in orderedFilterTypes and lands at the opposite end of that tier's range.
/// </summary>
class ZoomButton : GPBehavior {
	
	public string configKey;
	public int increment;
	
	private List<MapLogic.FilterType> orderedFilterTypes =
		new List<MapLogic.FilterType> 
			{MapLogic.FilterType.Local,
			MapLogic.FilterType.Pro,
			MapLogic.FilterType.AllStar,
			MapLogic.FilterType.MVP,
			MapLogic.FilterType.Royal};
	
	private int defaultZoom;
	private int minZoom;
	private int maxZoom;
	private ELMERIA.Config.IntOption zoomLimit;
	
	void Awake ()
	{
		GetComponent<UIButton>().isEnabled = false;
		MapLogic.onZoomChanged += OnZoomChanged;
		MapLogic.onFiltered += OnFiltered;
	}
	
	void Start ()
	{
		OnFiltered(MapLogic.Filter);
		OnZoomChanged(MapLogic.Zoom);
	}
	
	void OnDestroy ()
	{
		MapLogic.onZoomChanged -= OnZoomChanged;
		MapLogic.onFiltered -= OnFiltered;
	}
	
	private void OnClick ()
	{
		MapLogic.FilterType currentFilter = MapLogic.Filter == MapLogic.FilterType.MELTANIACities ? 
			MapLogic.FilterType.Local : 
			MapLogic.Filter;
		// MELTANIACities is treated as Local because it is a modal over Local with no range of its own.
		int i = orderedFilterTypes.IndexOf(currentFilter);
	
		// Paused so the filter change, zoom change and interstitial check trigger one Refresh.
		MapLogic.PauseUpdates();
		
		if (increment < 0) {
			// out of local scope; switch filter
			if (MapLogic.Zoom + increment < minZoom) {
				// mid or high
				MapLogic.Filter = orderedFilterTypes[i + 1];
				SetZooms(MapLogic.Filter);
				// Set after SetZooms so that maxZoom belongs to the new tier. The order matters:
				// the Filter setter's OnFiltered may already have reset the zoom.
				MapLogic.Zoom = maxZoom;
			} else {
				// low
				MapLogic.Zoom += increment;
			}
		} else {
			// min zoom in max scope
			// ex. switching MVP to Local
			if (MapLogic.Zoom + increment > maxZoom) {
				// mid or high
				MapLogic.Filter = orderedFilterTypes[i - 1];
				SetZooms(MapLogic.Filter);
				MapLogic.Zoom = minZoom;
			} else {
				// low
				MapLogic.Zoom += increment;
			}
		}
		
		MapLogic.ResumeUpdates();
	}
	
	/// <summary>
	/// Local, Promotion and MELTANIACities all share the "default" config keys.
	/// </summary>
	private string GetPrefix (MapLogic.FilterType filter)
	{
		string prefix = "default";
		switch (filter) {
			case MapLogic.FilterType.Pro:
			{
				prefix = filter.ToString();
				break;
			}
			case MapLogic.FilterType.AllStar:
			{
				prefix = filter.ToString();
				break;
			}
			case MapLogic.FilterType.MVP:{
				prefix = filter.ToString();
				break;
			}					
			case MapLogic.FilterType.Royal: {
				prefix = filter.ToString();
				break;
			}
		}
		return prefix;
	}
	
	private void SetZooms (MapLogic.FilterType filter)
	{
		string prefix = GetPrefix(filter);
		defaultZoom = (int)ELMERIA.Config.GetInt(prefix+"Zoom");
		minZoom = (int)ELMERIA.Config.GetInt(prefix+"MinZoom");
		maxZoom = (int)ELMERIA.Config.GetInt(prefix+"MaxZoom");
	}
	
	private void OnFiltered (MapLogic.FilterType filter)
	{
		SetZooms(filter);
		
		// reset to new scope default if old scope zoom is out of bounds
		if (MapLogic.Zoom < minZoom || MapLogic.Zoom > maxZoom) {
			MapLogic.Zoom = defaultZoom;
		}
	}
	
	/// <summary>
	/// The zoom-out button is disabled on the last tier (Royal). The zoom-in button is disabled
	/// only on Local at its configured limit.
	/// </summary>
	private void OnZoomChanged (int zoom)
	{
		string prefix = GetPrefix(MapLogic.Filter);
		zoomLimit = ELMERIA.Config.GetInt(prefix+configKey);

		MapLogic.FilterType currentFilter = MapLogic.Filter == MapLogic.FilterType.MELTANIACities ? 
			MapLogic.FilterType.Local : 
			MapLogic.Filter;
		GetComponent<UIButton>().isEnabled = increment < 0 ? 
			currentFilter != orderedFilterTypes[orderedFilterTypes.Count - 1] : 
			!(currentFilter == orderedFilterTypes[0] && zoom == (int)zoomLimit);
	}
}
