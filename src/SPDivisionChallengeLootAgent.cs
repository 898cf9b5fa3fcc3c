/*
 * Keeps a cache of division challenge loot records keyed by id, filled whenever web results under
 * "spDivisionChallengeLoot" arrive. The static constructor registers the handler, so calling the
 * empty Initialize is enough to start listening. A record with an existing id replaces the older
 * entry, and a lookup by an unknown id throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;


public static class SPDivisionChallengeLootAgent {
	private static Dictionary<int, SPDivisionChallengeLoot> spDivisionChallengeLoots;
	public static Dictionary<int, SPDivisionChallengeLoot> SPDivisionChallengeLoots {
		get { return spDivisionChallengeLoots; }
	}
	
	
	static SPDivisionChallengeLootAgent() {
		spDivisionChallengeLoots = new Dictionary<int, SPDivisionChallengeLoot>();
		WebAgent.HandleWebResults("spDivisionChallengeLoot", new WebResultsHandler(SPDivisionChallengeLootHandler));
	}
	
	
	public static void Initialize() {
	}
	
	public static SPDivisionChallengeLoot GetSPDivisionChallengeLootById(int id) {
		return spDivisionChallengeLoots[id];
	}
	
	private static void SPDivisionChallengeLootHandler(object spDivisionChallengeLootJson, ref bool interrupt) {
		SPDivisionChallengeLoot[] allSPDivisionChallengeLoots;
		Reflect.FromJson<SPDivisionChallengeLoot[]>(out allSPDivisionChallengeLoots, spDivisionChallengeLootJson);
		foreach (var spDivisionChallengeLoot in allSPDivisionChallengeLoots) {
			spDivisionChallengeLoots[spDivisionChallengeLoot.id] = spDivisionChallengeLoot;
		}
	}
}
