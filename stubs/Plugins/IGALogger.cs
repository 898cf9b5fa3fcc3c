// Stand-in for the analytics plug-in's logger interface, as its implementations in the game write it.
public interface IGALogger
{
	void log(string data);
	void logStartRequest(string url);
	void logSuccessfulRequest(string url);
	void logFailedRequest(string url, string error);
}
