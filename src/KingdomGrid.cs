/*
 * Builds the kingdom grid for one filter from the courts the local player is king of. It sizes
 * cells to the screen and shows emptyContent when no court matched.
 */
#region Using Statements
using UnityEngine;
#endregion

class KingdomGrid : GPBehavior
{
	public UICenteredGrid grid;
	public GameObject kingdomCourtPrefab;
	public KingdomView.FilterType filter;
	public float edgePadding = 34;
	public GameObject emptyContent;
	
	void Start()
	{
		// This is the screen width scaled to a height of 1024. For a 1136x640 screen that is
		// 1817.6; minus 34 padding is 1783.6; with 3 per line, cells are about 594.5 wide.
		float maxHorizontalWidth = (1024f / Screen.height) * Screen.width;
		float maxWidth = maxHorizontalWidth - edgePadding;
		grid.cellWidth = maxWidth / grid.maxPerLine;
		
		// this is where the kingdom court prefabs are added onto our court grid
		GameObject table = grid.gameObject;
		bool isEmpty = true;
		foreach( Court court in CourtAgent.Courts.Values )
		{
			// World (0) drops promotion and royal courts, Season keeps royal courts without a
			// promotion, and Super keeps only promotion courts.
			if( filter == 0 && ( court.promotion != 0 || court.royal_level > 0 ) )
				continue;
			
			if( filter == KingdomView.FilterType.Season &&  ( court.promotion != 0 || court.royal_level == 0 ) )
				continue;
			
			if( filter == KingdomView.FilterType.Super && court.promotion == 0 )
				continue;
			
			// Only courts whose king is the local player are kept, so every court passed to
			// Initialize has a King.
			if( court.King == null || court.King.player != PlayerAgent.LocalPlayer.id )
			{
				continue;
			}
			
			GameObject go = NGUITools.AddChild( table, kingdomCourtPrefab );
			KingdomCourt courtButton = go.GetComponent<KingdomCourt>();
			courtButton.Initialize( court );
			
			isEmpty = false;
		}
		grid.Reposition();
		
		NGUITools.SetActive( emptyContent, isEmpty );
	}
}
