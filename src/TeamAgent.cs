/*
 * Caches teams by id from "teams" web results, with the handler registered in the static
 * constructor. The dictionary is public, and a lookup by an unknown id throws.
 */
using UnityEngine;
using System.Collections.Generic;


public static class TeamAgent {
	public static Dictionary<int, Team> teams;


	static TeamAgent() {
		teams = new Dictionary<int, Team>();


		WebAgent.HandleWebResults("teams", new WebResultsHandler(TeamHandler));
	}


	public static void Initialize() {}

	public static Team GetTeamById(int id) {
		return teams[id];
	}

	/// <summary>
	/// Scans all teams and returns the first with a matching short_name, or null.
	/// </summary>
	public static Team FindTeamByShortName(string shortName) {
		foreach (var team in teams.Values) { if (team.short_name == shortName) { return team; }}
		return null;
	}
      
      
	private static void TeamHandler(object teamsJson, ref bool interrupt) {
		Team[] allTeams;
		Reflect.FromJson<Team[]>(out allTeams, teamsJson);
		foreach (var team in allTeams) {
			teams[team.id] = team;
		}
	}
}
