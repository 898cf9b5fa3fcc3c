/*
 * Shows one achievement in the grid: its name always, and its trophy and badge only when unlocked,
 * otherwise a lock icon. Clicking it opens the detail popup.
 */
using UnityEngine;

class AchievementsTrophyItem : GPBehavior
{
    public UIAtlas[]    atlases;

    public UISprite     badge;
    public UILabel      label;
    public UISprite     lockedIcon;
    public UISprite     trophy;
    private Achievement achievement;

    public void Initialize(Achievement achievement)
    {
        this.achievement = achievement;

        label.text = achievement.pretty_name.ToUpper();
        bool isUnlocked = achievement.IsUnlocked;
        if (isUnlocked)
        {
            trophy.spriteName = achievement.trophy_type;
            trophy.MakePixelPerfect();

            var icon = achievement.icon;
            // Without its own icon, the badge uses the team code name of the achievement's city.
            if (string.IsNullOrEmpty(icon))
            {
                icon = achievement.SPCity.Team.code_name;
            }
            
            
            // The loop does not stop at a match, so the last atlas holding the sprite wins. If
            // none holds it, the badge keeps its earlier atlas and sprite.
            for (var i = 0; i < atlases.Length; ++i)
            {
                if (atlases[i].GetSprite(icon) != null )
                {
                    badge.atlas = atlases[i];
                    badge.spriteName = icon;
                    badge.MakePixelPerfect();
                    
                }
            }
            
        }
        badge.enabled = isUnlocked;
        trophy.enabled = isUnlocked;
        lockedIcon.enabled = !isUnlocked;
    }

    private void OnClick()
    {
        // The popup element is pushed before Initialize, because Initialize writes through the
        // popup instance that its Awake sets.
        ViewManager.Push(new string[] { "Achievements Detail Popup Element" });
        AchievementsDetailPopup.Initialize(achievement, badge);
    }
}
