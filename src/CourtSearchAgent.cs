using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ELMERIA;

public enum CourtSearchLevel { None, Country, State, City, Courts }

/// <summary>
/// Class for handling the Search a Different Court dialog.
/// </summary>
public static class CourtSearchAgent 
{
    /// <summary>
    /// Delegate for onCourtSearchListChanged.
    /// </summary>
    public delegate void OnCourtSearchListChanged(CourtSearchLevel level);

    /// <summary>
    /// Called when a new search list is returned at some level.
    /// </summary>
    public static event OnCourtSearchListChanged onCourtSearchListChanged;

    /// Internally stores the search lists at some level.
    static Dictionary<CourtSearchLevel, List<string>> searchLists;
    /// <summary>
    /// Selected values are keyed by level and read by Search. ClearAll wipes them when the
    /// promotion or filter changes.
    /// </summary>
    static Dictionary<CourtSearchLevel, string> selectedValues;

    static CourtSearchAgent()
    {
        searchLists = new Dictionary<CourtSearchLevel, List<string>>();
        selectedValues = new Dictionary<CourtSearchLevel, string>();
        WebAgent.HandleWebResults("courtSearchList", CourtSearchListHandler, false);
        WebAgent.HandleWebResults("courtSearchDone", CourtSearchDoneHandler, false);
        // These subscriptions are made once and never removed, because the agent is static.
        Messenger.onPromotionChanged += OnPromotionChanged;
        MapLogic.onFiltered += OnFiltered;
    }

    public static void Initialize() { }

    /// <summary>
    /// Gets a list at a given level.
    /// </summary>
    /// <returns></returns>
    /// <param name="level">The search level.</param>
    public static List<string> GetListByLevel(CourtSearchLevel level)
    {
        List<string> ret = null;
        // An unknown level gives a new empty list, so editing it changes nothing stored.
        return searchLists.TryGetValue(level, out ret) ? ret : new List<string>();
    }

    /// <summary>
    /// Gets the selected value at a given level.
    /// </summary>
    /// <returns>The selected value, or string.Empty on failure.</returns>
    /// <param name="level">The search level.</param>
    public static string GetSelectedValueAtLevel(CourtSearchLevel level)
    {
        return selectedValues.ContainsKey(level) ? selectedValues[level] : string.Empty;
    }

    /// <summary>
    /// Sets the selected value at a given level.
    /// </summary>
    /// <param name="level">The search level.</param>
    /// <param name="value">The selected value.</param>
    public static void SetSelectedValueAtLevel(CourtSearchLevel level, string value)
    {
        selectedValues[level] = value;
    }

    /// <summary>
    /// Processes a JSON response.
    /// </summary>
    private static void CourtSearchListHandler(object courtSearchJson, ref bool interrupt)
    {
        Hashtable hash = (Hashtable)courtSearchJson;

        /// Find the level at which we're setting the list.
        CourtSearchLevel level = (CourtSearchLevel)System.Enum.Parse(typeof(CourtSearchLevel), (string)hash["level"]);

        /// Parse the search data.
        string[] list = null; Reflect.FromJson(out list, hash["data"]);
        searchLists[level] = new List<string>(list);
        // Lists are kept sorted, whatever order the server sends.
        searchLists[level].Sort();

        /// Alert
        if (onCourtSearchListChanged != null)
            onCourtSearchListChanged(level);
    }

    private static void CourtSearchDoneHandler(object courtSearchJson, ref bool interrupt)
    {
        Hashtable hash = (Hashtable)courtSearchJson;

        Vector2 location = Vector2.zero;
        Reflect.FromJson(out location, hash["location"]);

        // The search result sets a fixed location for the location service instead of returning
        // courts directly.
        GPLocationService.SetExplicitLocation(location);
    }

    /// <summary>
    /// Performs a search up to some level.
    /// </summary>
    /// <param name="level">The level to search up to.</param>
    public static void Search(CourtSearchLevel level)
    {
        Hashtable request = new Hashtable();
        request["search"] = level.ToString();
        request["country"] = GetSelectedValueAtLevel(CourtSearchLevel.Country);
        request["state"] = GetSelectedValueAtLevel(CourtSearchLevel.State);
        request["city"] = GetSelectedValueAtLevel(CourtSearchLevel.City);
        // The request carries the map filter, so any cached lists from another filter are wrong
        // and are wiped in OnFiltered.
        request["season"] = MapLogic.Filter.ToString();
        /// Promotions
        request["promotionId"] =  Broker.CurrentPromotion != null ? Broker.CurrentPromotion.id : 0;
        new WebRequest("playercourt/searchcourts", request).Submit(false);
    }

    /// This is so we don't have to delete them manually everytime we change a filter.
    private static void ClearAll()
    {
        searchLists.Clear();
        selectedValues.Clear();
    }

    /// We must reset always when the promotion is changed, even if it
    /// the same city, because the Courts may exist or be available in one
    /// but not the other.
    private static void OnPromotionChanged()
    {
        ClearAll();
    }

    private static void OnFiltered(MapLogic.FilterType filter)
    {
        ClearAll(); // Don't bother trying to reverse-engineer the filters.
    }
}
