/*
 * A provider whose session and event methods do nothing; only the parameterized TriggerEvent
 * formats the event name, the timed flag and each key-value pair into a string.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugAnalytics : Analytics.Provider
{
	public override void StartSession()
	{
	}

	public override void EndSession()
	{
	}

	public override void SetName(string name)
	{
	}
	public override void TriggerEvent(string name, bool timed = false)
	{
	}

	public override void UntriggerEvent(string name)
	{
	}

	public override void TriggerEvent(string name, Dictionary<string, string> parameters, bool timed = false)
	{
		string message = "DebugAnalytics.TriggerEvent(name: " + name + ", parameters ..., timed: " + timed + ")\n";
		
		// Analytics passes a non-null merged dictionary to this overload, and this loop relies on
		// that.
		foreach (KeyValuePair<string, string> kvp in parameters)
			message += "Key: '" + kvp.Key + "', Value: '" + kvp.Value + "'\n";
	}
}
