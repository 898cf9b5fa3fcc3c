/*
 * Caches player-court records keyed by their id. They are filled from "playerCourts" results,
 * which carry arrays, and "playerCourt" results, which carry a single record. An entry with the
 * same id is replaced wholesale rather than merged. Lookups go by id or by a linear scan for a
 * player and court pair. Clear swaps in an empty dictionary.
 */
using System.Collections.Generic;

public static class PlayerCourtAgent
{
    private static Dictionary<int, PlayerCourt> playerCourts = new Dictionary<int, PlayerCourt>();

    static PlayerCourtAgent() {
        WebAgent.HandleWebResults("playerCourts", PlayerCourtsHandler);
        WebAgent.HandleWebResults("playerCourt", PlayerCourtHandler);
    }

    public static void Initialize() {}

    public static PlayerCourt GetPlayerCourtById(int id) {
        // Throws KeyNotFoundException for an id not cached.
        return playerCourts[id];
    }

    /// <summary>
    /// Returns the first record, in dictionary enumeration order, whose player and court both
    /// match, or null; each call scans every record.
    /// </summary>
    public static PlayerCourt FindPlayerCourtByPlayerCourt(int player, int court) {
        foreach (PlayerCourt playerCourt in playerCourts.Values) {
            if(playerCourt.player == player &&
               playerCourt.court == court) {
                   return playerCourt;
            }
        }

        return null;
    }

    public static void Clear() {
        playerCourts = new Dictionary<int, PlayerCourt>();
    }

    private static void PlayerCourtsHandler(object playerCourtsJson, ref bool interrupt) {
        PlayerCourt[] rcvdPlayerCourts;
        Reflect.FromJson<PlayerCourt[]>(out rcvdPlayerCourts, playerCourtsJson);

        foreach (PlayerCourt rcvdPlayerCourt in rcvdPlayerCourts) {
            playerCourts[rcvdPlayerCourt.id] = rcvdPlayerCourt;
        }
    }

    private static void PlayerCourtHandler(
        object playerCourtJson, ref bool interrupt
    ) {
        PlayerCourt playerCourt;
        Reflect.FromJson<PlayerCourt>(out playerCourt, playerCourtJson);

        playerCourts[playerCourt.id] = playerCourt;
    }
}
