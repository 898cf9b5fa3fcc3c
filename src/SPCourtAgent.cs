/*
 * Caches single-player courts keyed by their sp_city value rather than their own id. Each
 * "spCourts" result builds a new dictionary holding only the received courts. A court already
 * known for the same city is kept and updated through CopyData. The new dictionary then replaces
 * the old one and onSPCourtsChanged is raised, so courts absent from the result are dropped.
 */
using System;
using System.Collections.Generic;

public static class SPCourtAgent
{
    private static Dictionary<int, Court> courts = new Dictionary<int, Court>();
    public static Action onSPCourtsChanged;

    public static Dictionary<int, Court> Courts { get { return courts; } }

    static SPCourtAgent() {
        WebAgent.HandleWebResults("spCourts", CourtsHandler);
    }

    public static void Initialize() {}

    private static void CourtsHandler(object courtsJson, ref bool interrupt) {
        Court[] rcvdCourts;
        Reflect.FromJson<Court[]>(out rcvdCourts, courtsJson);

        var newCourts = new Dictionary<int, Court>();

        foreach (var rcvdCourt in rcvdCourts) {
            Court localCourt;

            if (courts.TryGetValue(rcvdCourt.sp_city, out localCourt)) {
                localCourt.CopyData(rcvdCourt);
                newCourts[rcvdCourt.sp_city] = localCourt;
            } else {
                newCourts[rcvdCourt.sp_city] = rcvdCourt;
            }
        }

        courts = newCourts;

        if (onSPCourtsChanged != null) {
            onSPCourtsChanged();
        }
    }

    public static Court FindCourtBySPCity(int sp_city) {
        // Throws KeyNotFoundException when no court is cached for that city.
        return courts[sp_city];
    }

    public static Court FindCourtBySPCity(SPCity sp_city) {
        // Uses the city's id as the key, matching how the handler keys courts.
        return FindCourtBySPCity(sp_city.id);
    }
}
