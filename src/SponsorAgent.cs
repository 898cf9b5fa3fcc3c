/*
 * Caches sponsors by id from "sponsors" web results, with the handler registered in the static
 * constructor. Later records overwrite earlier ones with the same id, and a lookup by an unknown
 * id throws.
 */
using UnityEngine;
using System.Collections.Generic;


public static class SponsorAgent {
	private static Dictionary<int, Sponsor> sponsors;


	static SponsorAgent() {
		sponsors = new Dictionary<int, Sponsor>();
		WebAgent.HandleWebResults("sponsors", new WebResultsHandler(SponsorHandler));
	}


	public static void Initialize() {}

	public static Sponsor GetSponsorById(int id) {
		return sponsors[id];
	}

	private static void SponsorHandler(object sponsorsJson, ref bool interrupt) {
		Sponsor[] allSponsors;
		Reflect.FromJson<Sponsor[]>(out allSponsors, sponsorsJson);
		foreach (var sponsor in allSponsors) {
			sponsors[sponsor.id] = sponsor;
		}
	}
}
