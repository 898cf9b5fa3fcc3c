/*
 * Lists the UI elements that make up the achievements screen and its two filtered grid variants,
 * and maps each filter to its element list.
 */
using System;
 
class AchievementsView : View
{
    /// <summary>
    /// The default achievements screen, without a grid element.
    /// </summary>
    public static string[] view =
    {
        "Asphalt Background Element", 
        "Top Border Element", 
        "Menu", 
        "Achievements Title Element", 
        "Bottom Border Element",
        "Achievements Element", 

        "Back Button Element"
    };

    /// <summary>
    /// Chooses which achievements a grid and a filter button cover: city-unlocked ones (MELTANIA)
    /// or all the rest (Other).
    /// </summary>
    public enum FilterType
    {
        MELTANIA,
        Other
    }

    /// <summary>
    /// The element list matches the default view, plus the grid for one filter.
    /// </summary>
    private static string[] meltaniaView =
    {
        "Asphalt Background Element", 
        "Top Border Element",
        "Menu", 
        "Achievements Title Element", 
        "Bottom Border Element",
        "Achievements Element", 
        "Achievements MELTANIA Grid Element",

        "Back Button Element"
    };

    private static string[] otherView =
    {
        "Asphalt Background Element", 
        "Top Border Element", 
        "Menu", 
        "Achievements Title Element", 
        "Bottom Border Element",
        "Achievements Element", 
        "Achievements Other Grid Element",

        "Back Button Element"
    };

    /// <summary>
    /// Any FilterType other than MELTANIA or Other throws NotImplementedException.
    /// </summary>
    public static string[] GetFilterView(FilterType type)
    {
        switch (type)
        {
            case FilterType.MELTANIA:
                return meltaniaView;
            case FilterType.Other:
                return otherView;
            default:
                throw new NotImplementedException();
        }
    }
}
