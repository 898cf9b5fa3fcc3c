/*
 * Caches single-player city challenges by id, replacing any entry with the same id whenever a
 * "spCityChallenges" result arrives.
 */
using System.Collections.Generic;

public static class SPCityChallengeAgent
{
    private static Dictionary<int, SPCityChallenge> SPCityChallenge = new Dictionary<int, SPCityChallenge>();

    static SPCityChallengeAgent() {
        WebAgent.HandleWebResults("spCityChallenges", SPCityChallengeHandler);
    }

    public static void Initialize() {}

    public static SPCityChallenge GetSPCityChallengeById(int id) {
        // Throws KeyNotFoundException for an id not cached.
        return SPCityChallenge[id];
    }

    private static void SPCityChallengeHandler(object SPCityChallengeJson, ref bool interrupt) {
        SPCityChallenge[] rcvdSPCityChallenge;
        Reflect.FromJson<SPCityChallenge[]>(out rcvdSPCityChallenge, SPCityChallengeJson);

        foreach (SPCityChallenge theSPCityChallenge in rcvdSPCityChallenge) {
            SPCityChallenge[theSPCityChallenge.id] = theSPCityChallenge;
        }
    }
}
