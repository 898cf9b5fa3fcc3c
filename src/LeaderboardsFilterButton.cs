/*
 * Slides the leaderboard filter button group in and out. Open shows it and moves it to x 0; Close
 * moves it to x 240 and hides it once the 0.2 second animation ends. A static instance lets the
 * sub buttons close it, and the view's outro hides it.
 */
#region Using Statements
using UnityEngine;

#endregion

// This class is in charge of managing all the filter info for the leaderboards
class LeaderboardsFilterButton : GPBehavior
{
	public static LeaderboardsFilterButton instance = null;
	
	public GameObject buttonGroup;
	bool isOpen;
	
	void Awake()
	{
		instance = this;
		
		// A ViewElement must exist above this object, or the subscription dereferences null.
		ViewElement ve = NGUITools.FindInParents<ViewElement>( gameObject );
		ve.onBeginOutro += DisableButtonGroup;
	}
	
	void Start()
	{
		DisableButtonGroup();
	}
	
	public void Toggle()
	{
		if( isOpen ) Close();
		else Open();
	}
	
	public void Open()
	{
		isOpen = true;
		// Cancels a hide still pending from a recent Close, so reopening within 0.2 seconds is not
		// cut off mid-animation.
		CancelInvoke( "DisableButtonGroup" );
		
		NGUITools.SetActive( buttonGroup, true );
		
		AnimateTo.Target( buttonGroup, new Vector3( 0, 0, 0 ), duration:0.2f );
	}
	
	public void Close()
	{
		isOpen = false;
		
		float animTime = 0.2f;
		float waitToSetActiveFalse = animTime;
		AnimateTo.Target( buttonGroup, new Vector3( 240, 0, 0 ), duration:waitToSetActiveFalse );
		Invoke( "DisableButtonGroup", animTime );
	}
	
	void DisableButtonGroup()
	{
		NGUITools.SetActive( buttonGroup, false );
	}
	
	void OnClick()
	{
		Toggle();
	}
}
