/*
 * Defines a promotion with names, active flag, level count, rules, list order and an optional
 * team. CopyData copies every field; Team returns null for id zero, otherwise it is looked up on
 * each read.
 */
using UnityEngine;

public class Promotion : GPBase 
{
	#region Externally editable fields
	//fields from model
	public int id; 
	public bool active;
	public string display_name;
	public string code_name;
	
	public int number_levels;
	public string rules;

    public int list_order;

    public int team;
    #endregion
    public void CopyData(Promotion source)
    {
        id = source.id;
        active = source.active;
        display_name = source.display_name;
        code_name = source.code_name;
        number_levels = source.number_levels;
        rules = source.rules;
        list_order = source.list_order;
        team = source.team;
    }

    public Team Team
    {
        get { return team == 0 ? null : TeamAgent.GetTeamById(team); }
    }
}
