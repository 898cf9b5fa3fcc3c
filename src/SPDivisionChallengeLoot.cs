/*
 * Weighted entry naming a challenge id; Challenge looks the definition up by that id on each read.
 */
using UnityEngine;


public class SPDivisionChallengeLoot : GPBase 
{
	#region Externally editable fields
	public int id;
	public int challenge;
	public int weight;
	#endregion
	
    #region Model Links
	public Challenge Challenge
	{
		get { return ChallengeAgent.GetChallengeById(challenge); }
	}
	#endregion
}
