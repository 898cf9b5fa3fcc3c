using UnityEngine;
using System;
using System.Collections.Generic;

public static class CourtAgent
{
    public static Action onCourtsChanged;

    static CourtAgent()
    {
        // Courts are kept as shared objects updated in place, so UI references stay valid across
        // reloads.
        courts = new Dictionary<int, Court>();
        WebAgent.HandleWebResults("courts", CourtsHandler, false);
        WebAgent.HandleWebResults("court", CourtHandler, false);
    }

    /// Stores a currently known set of Courts by id.
    static Dictionary<int, Court> courts; /// <int id, Court>
    public static Dictionary<int, Court> Courts
    {
        get { return courts; }
    }

    public static void Initialize()
    {

    }

    /// <summary>
    /// Finds a court.
    /// </summary>
    public static Court GetCourtById(int id)
    {
        return courts[id];
    }

    /// Called whenever the courts are reloaded.
    private static void CourtsHandler(object courtsJson, ref bool interrupt)
    {
        Court[] parsedCourts;
        Reflect.FromJson(out parsedCourts, courtsJson);

        Dictionary<int, Court> newCourts = new Dictionary<int, Court>();

        foreach (Court court in parsedCourts)
        {
            Court existingCourt;
            // Keep existing references updated.
            if (courts.TryGetValue(court.id, out existingCourt))
            {
                existingCourt.CopyData(court);
                newCourts[court.id] = existingCourt; // Copies existing reference to new Dictionary.
            }
            else
            {
                // A court not sent in this batch is dropped from the map, though objects held
                // elsewhere keep their last data.
                newCourts[court.id] = court; // We didn't have that court before!
            }
        }

        // Courts that are no longer sent are dropped.
        { courts = newCourts; }

        // Notify when courts are changed.
        if (onCourtsChanged != null)
            onCourtsChanged();
    }

    // Single court update (used after claiming).
    private static void CourtHandler(object courtJson, ref bool interrupt)
    {
        Court court;
        Reflect.FromJson(out court, courtJson);

        Court existingCourt;

        /// Just like in CourtsHandler, we keep the reference to an existing court
        /// and copy all its data over. Otherwise we just set the value.
        if (courts.TryGetValue(court.id, out existingCourt))
            existingCourt.CopyData(court); 
        else
            courts[court.id] = court;

        /// Notify when courts are changed.
        if (onCourtsChanged != null)
            onCourtsChanged();
    }
}
