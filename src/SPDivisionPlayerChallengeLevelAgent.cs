/*
 * Keeps the player's division challenge levels in memory keyed by guid, persists them as JSON in a
 * config string, and merges levels from both that saved string and web results. The static
 * constructor loads the saved data. A stored value of "Empty" marks that nothing is saved, which
 * SendSPDivisionPlayerChallengeLevelFromServer reports as true. New levels go through
 * AddSPDivisionPlayerChallengeLevel, which merges them, saves, and sends the dirty levels to the
 * server in one request.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;


public static class SPDivisionPlayerChallengeLevelAgent {
	private static Dictionary<string, SPDivisionPlayerChallengeLevel> spDivisionPlayerChallengeLevels;
	private static ELMERIA.Config.StringOption data;


	static SPDivisionPlayerChallengeLevelAgent() {
		spDivisionPlayerChallengeLevels = new Dictionary<string, SPDivisionPlayerChallengeLevel>();
		data = null;

		// LoadData below reads this option, so it must be fetched first.
		data = ELMERIA.Config.GetString("spDivisionPlayerChallengeLevels");
		WebAgent.HandleWebResults("spDivisionPlayerChallengeLevels", new WebResultsHandler(SPDivisionPlayerChallengeLevelsHandler));
		LoadData();
	}


	public static void Initialize() {}


	public static void Clear() {
		spDivisionPlayerChallengeLevels.Clear();
		// Storing the marker makes LoadData skip parsing and makes the server check report true.
		data.Set("Empty");
	}
	
	public static bool SendSPDivisionPlayerChallengeLevelFromServer() {
		if ((string)data == "Empty") {
			return true;
		}
		else {
			return false;
		}
	}
		
	private static void LoadData() {
		if ((string)data != "Empty") {
			SPDivisionPlayerChallengeLevel[] allLevels;
			Reflect.FromJson<SPDivisionPlayerChallengeLevel[]>(out allLevels, (string)data);
			Array.ForEach(allLevels, ProcessLevel);
		}
	}
		
	public static void SaveData() {
		SPDivisionPlayerChallengeLevel[] allLevels = spDivisionPlayerChallengeLevels.Values.ToArray();
		string levelJson;
		Reflect.ToJson(out levelJson, allLevels);
		data.Set(levelJson);
	}
		
	/// <summary>
	/// Scans every level and returns the first whose id matches, or null.
	/// </summary>
	public static SPDivisionPlayerChallengeLevel FindSPDivisionPlayerChallengeLevelById(int id) {
		foreach (var level in spDivisionPlayerChallengeLevels.Values) {
			if (level.id == id) {
				return level;
			}
		}

		return null;
	}
	
	public static SPDivisionPlayerChallengeLevel FindSPDivisionChallengeLevel(int spDivision, int challenge) {
		foreach (var level in spDivisionPlayerChallengeLevels.Values) {
			if (level.sp_division == spDivision && level.challenge == challenge) {
				return level;
			}
		}
		
		return null;
	}
	
	public static void ProcessLevel(SPDivisionPlayerChallengeLevel level) {
		// For a guid already present, the stored object stays in the dictionary and takes the
		// incoming data through CopyData.
		if (spDivisionPlayerChallengeLevels.ContainsKey(level.guid)) { 
			spDivisionPlayerChallengeLevels[level.guid].CopyData(level);
		}
		else {
			spDivisionPlayerChallengeLevels[level.guid] = level;
		}
	}

	private static void SPDivisionPlayerChallengeLevelsHandler(object json, ref bool interrupt) {
		// The key command: Convert from JSON to Unity-readable format.
		SPDivisionPlayerChallengeLevel[] allLevels;
		Reflect.FromJson<SPDivisionPlayerChallengeLevel[]>(out allLevels, json);

		
		// Go through each loaded item from the server...
		Array.ForEach(allLevels, ProcessLevel);
	}
		
	/// <summary>
	/// Collects only the levels flagged isDirty and posts them as one array under "levels".
	/// </summary>
	public static void UpdateServer() {
		List<SPDivisionPlayerChallengeLevel> dirtyWebLevels = new List<SPDivisionPlayerChallengeLevel>();
		foreach (var level in spDivisionPlayerChallengeLevels.Values) {
			if (level.isDirty) { dirtyWebLevels.Add(level); }
		}

		// Don't submit, if there's nothing to update
		if (dirtyWebLevels.Count == 0) {
			return;
		}
		
		// Encode it all into one object so that we only make one request.
		ArrayList dataList = Reflect.ToObject(dirtyWebLevels.ToArray()) as ArrayList;
		Hashtable data = new Hashtable();
		data["levels"] = dataList;
		
		WebRequest request = new WebRequest("playercourt/divisionchallengelevel", data);
		request.Submit(true);
	}

	public static void AddSPDivisionPlayerChallengeLevel(SPDivisionPlayerChallengeLevel level) {
		ProcessLevel(level);
		SaveData();
		UpdateServer();
	}
}
