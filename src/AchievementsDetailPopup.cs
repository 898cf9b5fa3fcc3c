/*
 * Fills a single detail popup with an achievement's title, formatted description, progress and
 * badge, through a static instance that Awake assigns.
 */
using UnityEngine;

class AchievementsDetailPopup : GPBehavior
{
    private static AchievementsDetailPopup  instance = null;

    public UILabel  title;
    public UILabel  body;
    public UISprite badge;
    public UISprite lockedIcon;

    private Achievement achievement;


    private void Awake()
    {
        instance = this;
    }

    public static void Initialize(Achievement achievement, UISprite badge)
    {
        // The static Initialize works only after a popup's Awake has set the instance.
        instance.achievement = achievement;
        // The badge is copied from the clicked trophy item, so it shows the same atlas and sprite.
        instance.badge.atlas = badge.atlas;
        instance.badge.spriteName = badge.spriteName;
        instance.InstanceInitialize();
    }

    private void InstanceInitialize()
    {
        title.text = achievement.pretty_name.ToUpper();
        // The description is a format string: {0} takes param0 and {1} takes param1. Upper-casing
        // it does not change the digits in the placeholders.
        body.text = string.Format(achievement.descriptions.ToUpper(), achievement.param0, achievement.param1);

        bool isUnlocked = achievement.IsUnlocked;

        if( !isUnlocked  )
        {
            var achievementProgressTracker = AchievementProgressTrackerAgent.GetAchievementProgressTracker(achievement.id );
            // For a locked cumulative achievement, the saved count is appended, for example " ( 7
            // ) ".
            if (achievementProgressTracker != null && achievementProgressTracker.IsCumulative )
            {
                body.text += " ( " + achievementProgressTracker.progress + " ) ";
            }
        }

        badge.MakePixelPerfect();
        // The badge shows only when the achievement is unlocked, and the lock icon shows
        // otherwise.
        badge.enabled = isUnlocked;
        lockedIcon.enabled = !isUnlocked;
    }
}
