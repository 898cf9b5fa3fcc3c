/*
 * Completes a became-king achievement at once when the selected court's royal level and promotion
 * state match the achievement, bypassing the progress count.
 */
using UnityEngine;

class AchievementTrackerBecameKingEvent : AchievementTracker
{
    public override void OnProgress()
    {
        Court court = Broker.SelectedCourt;

        if (court.royal_level != achievement.param0) return;

        bool promo = achievement.HasExtraParam("promo");
        // && binds tighter than ||. With "promo" set the court needs a promotion above zero;
        // without it the promotion must be exactly zero.
        if (promo && court.promotion > 0 || !promo && court.promotion == 0)
        {
            Completed();
        }
    }
}
