#region Using Statements
using UnityEngine;

using GameSparksPartial;
#endregion

class KingdomTitle : GPBehavior
{
	public UILabel kingdomSizeLabel;
	
	void Start()
	{
		kingdomSizeLabel.text = PlayerAgent.LocalPlayer.kingdom_size.ToString( "000" );
	}
}
