/*
 * Implements IGALogger with methods that discard their input, so logging through this logger has
 * no effect.
 */
using UnityEngine;

public class GAEmptyLogger : IGALogger
{
	public void log(string data) {}
	public void logStartRequest(string url) {}
	public void logSuccessfulRequest(string url) {}
	public void logFailedRequest(string url, string error) {}
}
