/*
 * Caches spin-to-win prizes by id from "spinToWinPrize" web results, with the handler registered
 * in the static constructor. A lookup by an unknown id throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public static class SpinToWinPrizeAgent {
	private static Dictionary<int, SpinToWinPrize> spinToWinPrizes;
	public static Dictionary<int, SpinToWinPrize> SpinToWinPrizes {
		get { return spinToWinPrizes; }
	}


	static SpinToWinPrizeAgent() {
		spinToWinPrizes = new Dictionary<int, SpinToWinPrize>();
		WebAgent.HandleWebResults("spinToWinPrize", new WebResultsHandler(SpinToWinPrizeHandler));
	}


	public static void Initialize() {
	}

	public static SpinToWinPrize GetSpinToWinPrizeById(int id) {
		return spinToWinPrizes[id];
	}

	private static void SpinToWinPrizeHandler(object spinToWinPrizesJson, ref bool interrupt) {
		// The payload must be an ArrayList of Hashtables; any other shape fails the casts.
		var entries = (ArrayList)spinToWinPrizesJson;
		foreach (var entry in entries) {
			var table = (Hashtable)entry;
			
			SpinToWinPrize swp;
			Reflect.FromJson(out swp, table);
			// The entry's raw parameters table is assigned after the conversion, overwriting
			// whatever FromJson set on that field.
			swp.parameters = (Hashtable)table["parameters"];

			spinToWinPrizes[swp.id] = swp;
		}
	}
}
