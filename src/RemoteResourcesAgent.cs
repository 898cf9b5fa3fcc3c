/*
 * Supplies the "default" and "sp" data sets and keeps each as raw text in its own config string.
 * The static constructor first replays the last stored text through
 * WebAgent.DispatchExplicitResults, so registered handlers run as if the server had answered. When
 * the string holds "Empty", it uses a text asset loaded from the bundled resources instead. It
 * then posts two loaddictionary requests carrying whatever versions the handlers recorded.
 * PostDataDelegate is added to WebRequest.postDataDelegate to write both versions into a post
 * table.
 */
using System.Collections;
using UnityEngine;

public static class RemoteResourcesAgent
{
    public static int defaultDataVersion;
    public static int spDataVersion;

    private static ELMERIA.Config.StringOption remoteResourcesDefaultData;
    private static ELMERIA.Config.StringOption remoteResourcesSPData;

    static RemoteResourcesAgent() {
        // Read last known resources from persistant storage

        remoteResourcesDefaultData = ELMERIA.Config.GetString("remoteResourcesDefault");
        remoteResourcesSPData = ELMERIA.Config.GetString("remoteResourcesSP");

        // One table serves both requests; category and version are overwritten between the two
        // submits.
        Hashtable post = new Hashtable();
        WebRequest.postDataDelegate += PostDataDelegate;
        WebAgent.HandleWebResults("defaultData", DefaultHandler);
        WebAgent.HandleWebResults("spData", SPDataHandler);
        // Replaying stored data before building the posts lets the versions written below come
        // from that data when it carries the "defaultData" and "spData" keys.
        SubmitDefaultData();
        SubmitSPData();

        post["category"] = "default";
        post["version"] = defaultDataVersion;
        new WebRequest("loaddictionary", post).Submit(true);

        post["category"] = "sp";
        post["version"] = spDataVersion;
        new WebRequest("loaddictionary", post).Submit(true);
    }

    public static void Initialize() {}

    private static void PostDataDelegate(ref Hashtable post) {
        post["defaultDataVersion"] = defaultDataVersion;
        post["spDataVersion"] = spDataVersion;
    }

    private static void DefaultHandler(object defaultDataJson, ref bool interrupt) {
        var data = (Hashtable)defaultDataJson;
        // The version arrives as a JSON double and is truncated to int.
        defaultDataVersion = (int)(double)data["version"];

        // Stores the raw text WebAgent returns, not just this entry, so SubmitDefaultData can
        // replay it later; nothing is stored when it is null.
        string rawData = WebAgent.GetRawResults();
        if (rawData != null) {
            remoteResourcesDefaultData.Set(rawData);
        }
    }

    private static void SPDataHandler(object spDataJson, ref bool interrupt) {
        var data = (Hashtable)spDataJson;
        spDataVersion = (int)(double)data["version"];

        string rawData = WebAgent.GetRawResults();
        if (rawData != null) {
            remoteResourcesSPData.Set(rawData);
        }
    }

    private static void SubmitDefaultData() {
        string json = (string)remoteResourcesDefaultData;

        if (json == "Empty") {
            TextAsset defaultData = (TextAsset)ResourcesAgent.Load("Remote/defaultData", typeof(TextAsset));
            json = defaultData.text;
        }

        WebAgent.DispatchExplicitResults(json);
    }

    /// <summary>
    /// Same replay as SubmitDefaultData for the "sp" set, exposed publicly so it can be rerun on
    /// its own.
    /// </summary>
    public static void SubmitSPData() {
        string json = (string)remoteResourcesSPData;

        if (json == "Empty") {
            TextAsset spData = (TextAsset)ResourcesAgent.Load("Remote/spData", typeof(TextAsset));
            json = spData.text;
        }

        WebAgent.DispatchExplicitResults(json);
    }
}
