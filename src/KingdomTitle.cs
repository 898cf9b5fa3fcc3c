/*
 * Shows the local player's kingdom size zero padded to three digits, e.g. 42 shows as "042".
 */
#region Using Statements
using UnityEngine;
#endregion

class KingdomTitle : GPBehavior
{
	public UILabel kingdomSizeLabel;
	
	void Start()
	{
		kingdomSizeLabel.text = PlayerAgent.LocalPlayer.kingdom_size.ToString( "000" );
	}
}
