/*
 * Toggle for one sort option. Start checks the box for the saved sort. Each activation tints the
 * button, and once the button has been clicked, an activation also requests that sort.
 */
#region Using Statements
using UnityEngine;
#endregion

public class LeaderboardsSortButton : GPBehavior
{
	public LeaderboardsSort sort;
	
	bool isClicked;

	public Color unselectedColor = Color.white;
	public Color selectedColor = Color.white;

	void OnClick()
	{
		isClicked = true;
	}
	
	void Start()
	{
		gameObject.GetComponent<UICheckbox>().isChecked = LeaderboardsLogic.CurrentSort == sort;
	}

	/// <summary>
	/// Activations before any click, such as one from the Start setup, only change the color.
	/// </summary>
	void OnActivate( bool isActive )
	{
		TweenColor.Begin( gameObject, 0.3f, isActive ? selectedColor : unselectedColor );

		// Send the request when they have clicked an option
		if( isActive && isClicked ) LeaderboardsLogic.OnSortButtonClicked( sort );
	}
}
