/*
 * Completes a city-unlocked achievement either when every division named in its "spdivision" list
 * is unlocked, or when the completed city matches the achievement's city.
 */
using System.Collections;
using UnityEngine;

class AchievementTrackerCityUnlockedEvent : AchievementTrackerIntEvent
{
    public override void OnProgress( int sp_city)
    {
        // When a division list is given, the sp_city argument is ignored.
        if( achievement.HasExtraParam("spdivision"))
        {
            bool cityUnlocked = true;
            // The value must be an ArrayList or the cast throws. The flag starts true, so any
            // locked division clears it, and an empty list completes.
            foreach( string division_name in (ArrayList)achievement.extra_params["spdivision"] )
            {
                SPDivision division = SPDivisionAgent.FindSPDivisionByName( division_name );
                cityUnlocked &= division.IsUnlocked;
                
            }

            if( cityUnlocked )
            {
                Completed();
            }
            
        }
        else
        {
            if( achievement.sp_city == sp_city )
            {
                Completed();
            }
        }
    }
}
