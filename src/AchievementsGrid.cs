/*
 * Builds the achievements grid for one filter. It sizes cells to the screen width and adds one
 * trophy item per achievement that passes the filter.
 */
using UnityEngine;

class AchievementsGrid : GPBehavior
{
    public UICenteredGrid   grid;
    public GameObject       achievementsTrophyPrefab;
    public AchievementsView.FilterType filter;
	public float	edgePadding = 34f;

    private void Start()
    {
		// Screen width in units where the height is 1024. At 1920x1080, 1024/1080*1920 is about
		// 1820.4; minus 34 padding gives 1786.4, or about 446.6 per cell at 4 per line.
		float width = 1024.0f / Screen.height * Screen.width;
		float size = (width - edgePadding);
		grid.cellWidth = size / (float)grid.maxPerLine;
		
        var gridObject = grid.gameObject;
        foreach (var achievement in AchievementAgent.Achievements.Values)
        {
            // filter out city, hidden, and "other" achievements
            if( filter == AchievementsView.FilterType.MELTANIA && achievement.achievement_type != Achievement.Type.CityUnlocked
                || achievement.hidden && !achievement.IsUnlocked
                || filter == AchievementsView.FilterType.Other && achievement.achievement_type == Achievement.Type.CityUnlocked)
            {
                continue;
            }
            var instance = NGUITools.AddChild(gridObject, achievementsTrophyPrefab);
            // Zero-padding keeps text order equal to numeric order up to 999, so list_order 7
            // becomes "007".
            instance.name = string.Format("{0:000} {1}", achievement.list_order, achievement.name);
            instance.GetComponent<AchievementsTrophyItem>().Initialize(achievement);
        }


        grid.Reposition();
    }
}
