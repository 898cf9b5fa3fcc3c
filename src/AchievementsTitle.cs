/*
 * Shows the number of recorded unlock events as a three-digit count, so 12 becomes "012".
 */
using UnityEngine;

class AchievementsTitle : GPBehavior
{
    public UILabel  achievementsUnlockedLabel;
    
    private void Start()
    {
        achievementsUnlockedLabel.text = string.Format("{0:000}", AchievementUnlockedEventAgent.AchievementUnlockedEvents.Count);
    }
}
