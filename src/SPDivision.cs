/*
 * Groups city ids into a division that unlocks once all of its cities are completed.
 */
using UnityEngine;

public class SPDivision : GPBase 
{
	#region Externally editable fields
	public int id;
	public string display_name;
	public int[] sp_cities;
	#endregion

    public bool IsUnlocked
    {
        get 
        {
            var unlocked = true;
            // Stops at the first incomplete city; an empty array yields true, and a null array
            // throws.
            foreach (var sp_city in sp_cities)
            {
                if (!ChallengeProgressTrackerAgent.IsSPCityCompleted(sp_city))
                {
                    unlocked = false;
                    break;
                }
            }
            return unlocked;
        }
    }
}
