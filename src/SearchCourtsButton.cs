using UnityEngine;

class SearchCourtsButton : GPBehavior {

	public SearchCourtsButton () {
	}
	
	void Awake ()
	{
		MapLogic.onFiltered += OnFiltered;
	}
	
	void OnDestroy ()
	{
		MapLogic.onFiltered -= OnFiltered;
	}
	
	/// <summary>
	/// Search is only available on the tiered and promotion filters, not on Royal or MELTANIACities.
	/// </summary>
	private void OnFiltered (MapLogic.FilterType filter)
	{
		bool enabled = filter == MapLogic.FilterType.Local ||
					   filter == MapLogic.FilterType.Pro ||
					   filter == MapLogic.FilterType.AllStar ||
					   filter == MapLogic.FilterType.MVP ||
					   filter == MapLogic.FilterType.Promotion;
		gameObject.GetComponent<UIButton>().isEnabled = enabled;
	}
	
	private void OnClick ()
	{
		MPFilterButton.instance.Close();
		ViewManager.Push(typeof(CourtSearchView));
	}
}
