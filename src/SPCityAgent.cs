/*
 * Caches single-player cities by id from "spCities" results. Known cities are updated in place
 * through CopyData and new ones are added, so SPCity references handed out earlier stay current.
 * Lookups by team or code name scan every city and return the first match in enumeration order, or
 * null.
 */
using System.Collections.Generic;

public static class SPCityAgent 
{
    private static Dictionary<int, SPCity> spCities = new Dictionary<int, SPCity>();

    public static Dictionary<int, SPCity> SPCities { get { return spCities; } }

    static SPCityAgent() {
        WebAgent.HandleWebResults("spCities", SPCitiesHandler);
    }

    public static void Initialize() {}

    public static SPCity GetSPCityById(int id) {
        // Throws KeyNotFoundException for an id not cached.
        return spCities[id];
    }

    public static SPCity FindSPCityByTeam(int team) {
        foreach (SPCity city in spCities.Values) {
            if(city.team == team) {
                return city;
            }
        }

        return null;
    }
    
    public static SPCity FindSPCityByCodeName(string codename) {
        foreach(SPCity city in spCities.Values) {
            if(city.code_name == codename) {
                return city;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true when no city fails IsCompleted, which includes having no cities cached yet.
    /// </summary>
    public static bool AreAllCitiesCompleted() {
        foreach (var city in spCities.Values) {
            if (!city.IsCompleted) {
                return false;
            }    
        }

        return true;
    }
    
    private static void SPCitiesHandler(object spCitiesJson, ref bool interrupt) {
        SPCity[] rcvdSPCities;
        Reflect.FromJson<SPCity[]>(out rcvdSPCities, spCitiesJson);

        foreach (SPCity rcvdSPCity in rcvdSPCities) {
            if (spCities.ContainsKey(rcvdSPCity.id)) {
                spCities[rcvdSPCity.id].CopyData(rcvdSPCity);
            } else {
                spCities[rcvdSPCity.id] = rcvdSPCity;
            }
        }
    }
}
