/*
 * Requests the leader ids of a court and stores the reply from the "leaderIds" web results in
 * leaderIds.
 */
using UnityEngine;
using System.Collections;

public static class CourtLeadersAgent
{
	public static int[] leaderIds;

	static CourtLeadersAgent()
    {
		WebAgent.HandleWebResults("leaderIds", CourtLeadersHandler, false);
	}

	public static void Initialize() { }

    private static void CourtLeadersHandler(object results, ref bool interrupt)
    {
        Reflect.FromJson(out leaderIds, results);
    }

    public static void RequestLeaders(Court court)
    {
        // Cleared first, so null means no reply for this request has arrived yet.
        leaderIds = null;

        Hashtable args = new Hashtable();
        args["courtId"] = court.id;
        
        WebRequest wr = new WebRequest("playercourt/getleaders", args);
        wr.Submit(false);
    }
}
