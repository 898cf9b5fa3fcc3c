// Stand-in for the Flurry analytics SDK binding: the service cannot be had here, so each call is recorded
// (method name, then its arguments) for the host to read.
using System.Collections.Generic;

public class FlurryBinding
{
	public static readonly List<object[]> calls = new List<object[]>();

	public static void startSession(string apiKey) { calls.Add(new object[] { "startSession", apiKey }); }
	public static void EndSession() { calls.Add(new object[] { "EndSession" }); }
	public static void setUserID(string userId) { calls.Add(new object[] { "setUserID", userId }); }
	public static void logEvent(string eventName, bool isTimed) { calls.Add(new object[] { "logEvent", eventName, isTimed }); }
	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		calls.Add(new object[] { "logEventWithParameters", eventName, new Dictionary<string, string>(parameters), isTimed });
	}
	public static void endTimedEvent(string eventName) { calls.Add(new object[] { "endTimedEvent", eventName }); }
}
