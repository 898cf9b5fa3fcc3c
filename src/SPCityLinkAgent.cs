/*
 * Holds the links between single-player cities and derives from them which cities are unlocked and
 * which are completed. Each "spCityLinks" result replaces the whole array.
 */
using System.Collections.Generic;

public static class SPCityLinkAgent
{
    public static SPCityLink[] SPCityLinks { get; private set; }

    static SPCityLinkAgent() {
        WebAgent.HandleWebResults("spCityLinks", SPCityLinksHandler);
    }

    public static void Initialize() {}

    private static void SPCityLinksHandler(object spCityLinksJson, ref bool interrupt) {
        SPCityLink[] rcvdSPCityLinks;
        Reflect.FromJson<SPCityLink[]>(out rcvdSPCityLinks, spCityLinksJson);

        SPCityLinks = rcvdSPCityLinks;
    }

    /// <summary>
    /// Fills the two sets the caller owns, clearing them first. A link's source city is unlocked
    /// when its team equals the local player's original favourite team after the tutorial, or 0
    /// before it. A completed city at either end unlocks both ends: for link 3→4 with city 4
    /// completed, 4 joins the completed set and 3 and 4 join the unlocked set.
    /// </summary>
    public static void UnlockedCities(HashSet<int> unlockedCities, HashSet<int> completedCities) {
        unlockedCities.Clear();
        completedCities.Clear();

        Player player = PlayerAgent.LocalPlayer;

        var team = SPTutorialLogic.IsCompleted ? player.original_favorite_team : 0;

        foreach (SPCityLink link in SPCityLinks) {
            // Needs links and cities already received: SPCityLinks is null before the first
            // result, and GetSPCityById throws for an uncached city.
            if (SPCityAgent.GetSPCityById(link.source_city).team == team) {
                unlockedCities.Add(link.source_city);
            }

            // If City has been completed, unlock both linked cities
            if (ChallengeProgressTrackerAgent.IsSPCityCompleted(link.source_city)) {
                completedCities.Add(link.source_city);
                unlockedCities.Add(link.source_city);
                unlockedCities.Add(link.destination_city);
            }

            if (ChallengeProgressTrackerAgent.IsSPCityCompleted(link.destination_city)) {
                completedCities.Add(link.destination_city);
                unlockedCities.Add(link.destination_city);
                unlockedCities.Add(link.source_city);
            }
        }
    }
}
