/*
 * Caches single-player divisions by id from "spDivisions" results, replacing entries with the same
 * id. Lookups by display name or by contained city scan every division and return the first match
 * or null. Two queries test IsUnlocked across all cached divisions.
 */
using System.Collections;
using System.Collections.Generic;

public static class SPDivisionAgent
{
    private static Dictionary<int, SPDivision> spDivisions = new Dictionary<int, SPDivision>();

    static SPDivisionAgent() {
        WebAgent.HandleWebResults("spDivisions", SPDivisionsHandler);
    }
    public static void Initialize() {}

    public static SPDivision GetSPDivisionById(int id) {
        return spDivisions[id];
    }

    public static SPDivision FindSPDivisionByName(string name) {
        foreach(SPDivision division in spDivisions.Values) {
            if(division.display_name == name) {
                return division;
            }
        }

        return null;
    }

    /// <summary>
    /// Checks each division's sp_cities in turn. With divisions 1:[10,11] and 2:[12], asking for 12
    /// returns division 2.
    /// </summary>
    public static SPDivision FindSPDivisionBySPCity(int sp_city) {
        foreach (SPDivision division in spDivisions.Values) {
            for (int i = 0; i < division.sp_cities.Length; ++i) {
                if (division.sp_cities[i] == sp_city) {
                    return division;
                }
            }
        }

        return null;
    }

    private static void SPDivisionsHandler(object spDivisionsJson, ref bool interrupt) {
        SPDivision[] rcvdSPDivisions;
        Reflect.FromJson<SPDivision[]>(out rcvdSPDivisions, spDivisionsJson);

        foreach (SPDivision theSPDivision in rcvdSPDivisions) {
            spDivisions[theSPDivision.id] = theSPDivision;
        }
    }

    /// <summary>
    /// Returns false when no divisions are cached.
    /// </summary>
    public static bool IsAnyDivisionUnlocked() {
        foreach (SPDivision division in spDivisions.Values) {
            if(division.IsUnlocked) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Collects divisions whose IsUnlocked is true into a new list, so adding to or removing from
    /// the result leaves the cache unchanged.
    /// </summary>
    public static IEnumerable<SPDivision> GetSPCompletedDivisions() {
        var completed = new List<SPDivision>();
        foreach (SPDivision division in spDivisions.Values) {
            if (division.IsUnlocked) {
                completed.Add(division);
            }
        }

        return completed;
    }

}
