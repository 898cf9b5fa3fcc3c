/*
 * Defines a team with names, court line and fill colors and a type. RoyalTeams holds label
 * strings, and SortByName orders teams by short name.
 */
using System;
using UnityEngine;


public class Team : GPBase 
{
	#region Externally editable fields
	public int id;
	public string full_name;
	public string short_name;
	public string code_name; 
    public Color edge_color;
    public Color half_court_color;
    public Color three_point_color;
    public Color key_line_color;
    public Color key_lower_semicircle_line_color;
    public Color key_upper_semicircle_line_color;
    public Color key_edge_fill_color;
    public Color key_fill_color;
    public Color key_lower_semicircle_fill_color;
    public Color key_upper_semicircle_fill_color;
    public Color sideline_color;
	public Type type;
	#endregion

    /// <summary>
    /// Entry 0 is empty, so index 0 gives a blank label.
    /// </summary>
    public static string[] RoyalTeams = new string[]
                                         {
                                             string.Empty,
                                             "Pro",
                                             "All-Star",
                                             "MVP",
                                             "Royal",
                                         };

    public static int SortByName(Team a, Team b)
    {
        // Returns negative, zero or positive as Comparison<Team> requires; string.Compare is
        // culture-sensitive and orders a null short_name first.
        return string.Compare(a.short_name, b.short_name);
    }

	public enum Type 
    {
        SPCity,
        Tutorial,
        Promotion
    }
}
