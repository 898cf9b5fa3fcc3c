/*
 * Sends web requests one at a time from a static queue and routes the decoded JSON results to
 * handlers registered per top-level key. Submit queues a request and, when idle, starts
 * ProcessRequestQueue. That coroutine adds cookie and auth headers, polls the WWW until it is done
 * or times out, then dispatches the results or an error. Sticky requests stay at the queue head
 * after a failure, and failSilently requests only log errors. Handlers run in list order and can
 * stop later handlers for their key; a "priority" array in a response dispatches the keys it names
 * first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

delegate void WebResultsHandler(object results, ref bool interrupt);
delegate void PostDataDelegate(ref Hashtable post);

class WebRequest
{
	public string url;
	public byte[] post;

	public bool failSilently;
	public bool sticky;

	static int keyCounter;
	int key;
	bool issued;

	public WebRequest(string url)
	{
		this.url = url;
		this.post = Encoding.UTF8.GetBytes("{}");
		// Each construction takes the next counter value, so keys are distinct within a run until
		// the int wraps.
		this.key = keyCounter++;
	}

	public WebRequest(string url, byte[] post)
		: this(url)
	{
		this.post = post;
	}

	public WebRequest(string url, Hashtable post)
	: this(url)
	{
		// The global hook may add entries to the table before encoding; it is skipped when no
		// table is given.
		if (postDataDelegate != null && post != null)
			postDataDelegate(ref post);

		this.post = Encoding.UTF8.GetBytes(JSON.JsonEncode(post));
	}

	public WebRequest(string url, string post)
	: this(url)
	{
		this.post = Encoding.UTF8.GetBytes(post);
	}

	public static PostDataDelegate postDataDelegate = null;
	
	public int GetKey()
	{
		return key;
	}

	public void Submit(bool failSilently=false)
	{
		WebAgent.instance.Submit(this, failSilently);
	}
}

class WebAgent
	: GPBehavior
{
	public static WebAgent instance;

	static ELMERIA.Config.StringOption
		appURL,
		appProtocol,
		appPort,
		appPath,
		sessionId,
		username,
		password;

	static string baseURL;

	// Error Messages
	public static string
		noConnection		= "No Connection",
		timeOutString	= "Timeout";


	// Public Static Data
	static bool
		idle = true,
		abortDispatch = false;

	static ELMERIA.Config.BoolOption netLagOn = null;
	static ELMERIA.Config.FloatOption netLag = null, netTimeout = null;
	static Dictionary<string, List<WebResultsHandler>> handlers = new Dictionary<string, List<WebResultsHandler>>();
	static Queue<WebRequest> queue = new Queue<WebRequest>();

	static WWW pendingWWW = null;
	static string explicitResults = null;

	public static WebRequest currentRequest = null;
	public static Action onResultsDispatched = null;



	void Awake()
	{
		instance = this;

		// Server Config
		appURL = ELMERIA.Config.GetString("appURL");
		appProtocol = ELMERIA.Config.GetString("appProtocol");
		appPort = ELMERIA.Config.GetString("appPort");
		appPath = ELMERIA.Config.GetString("appPath");
		baseURL = appProtocol + "://" + appURL + ":" + appPort + "/" + appPath;

		// Authentication Parameters
		sessionId = ELMERIA.Config.GetString("sessionId");
		username = ELMERIA.Config.GetString("username");
		password = ELMERIA.Config.GetString("password");

		// Simulated Net Latency
		netLagOn = ELMERIA.Config.GetBool("netLagOn");
		netLag = ELMERIA.Config.GetFloat("netLag");
		netTimeout = ELMERIA.Config.GetFloat("netTimeout");

		// Version response
		HandleWebResults("version", VersionHandler);
	}

	void Start()
	{
		// Request Server Version
		WebRequest versionRequest = new WebRequest("get_version");
		versionRequest.Submit(true);
	}

	void VersionHandler(object version, ref bool interrupt)
	{
		Debug.Log("Server Version " + (string)version + ", URL=" + baseURL);
	}

	void OnDestroy()
	{
		if (pendingWWW != null)
		{
			pendingWWW.Dispose();
			pendingWWW = null;
		}
	}

	/// <summary>
	/// With first set, the handler goes ahead of the existing ones and can interrupt them through
	/// its ref flag.
	/// </summary>
	public static void HandleWebResults(string type, WebResultsHandler handler, bool first=false)
	{
		List<WebResultsHandler> handlerList = null;
		if (handlers.TryGetValue(type, out handlerList))
		{
			if (first)
				handlerList.Insert(0, handler);
			else
				handlerList.Add(handler);
		}
		else
		{
			List<WebResultsHandler> list = new List<WebResultsHandler>();
			list.Add(handler);
			handlers.Add(type, list);
		}
	}

	public static void UnHandleWebResults(string type, WebResultsHandler handler)
	{
		// The Dictionary indexer throws KeyNotFoundException when no handler was ever registered
		// for this type.
		List<WebResultsHandler> handlerList = handlers[type];
		handlerList.Remove(handler);
	}


	/// <summary>
	/// When offline, reports or logs the failure for the head request, drops every non-sticky
	/// request including the head, and goes idle; sticky requests wait for the next Submit.
	/// </summary>
	bool HandleNoConnection(WebRequest request)
	{
		if (Broker.NetConnectionOn)
			return false;

		if (!request.failSilently)
		{
			DispatchError(noConnection, request);
		}
		else
		{
			LogWarning("WebRequest failing silently: url = " + request.url + ", post = " + (request.post == null ? "null" : request.post.Length + " bytes"));
		}

		List<WebRequest>
			temp = new List<WebRequest>(queue);
		
		temp.RemoveAll(entry => !entry.sticky);
		
		queue = new Queue<WebRequest>(temp);
		idle = true;
		
		return true;
	}

	public void Submit(WebRequest request, bool failSilently=false)
	{
		request.failSilently = failSilently;
		queue.Enqueue(request);

		// Only one processing coroutine runs at a time; while it is busy, a new request waits in
		// the queue and is picked up as the chain continues.
		if (idle)
			StartCoroutine(ProcessRequestQueue());
	}

	IEnumerator ProcessRequestQueue()
	{
		// The head is only peeked; it stays queued during the request and is removed afterwards
		// depending on the outcome.
		WebRequest request = queue.Peek();

		if (HandleNoConnection(request))
			yield break;

		currentRequest = request;
		bool success = false;

		// Pack the headers.
		Hashtable headers = new Hashtable();
        headers["Cookie"] =	"JSESSIONID=" + (string)sessionId;
		string basic = (string)username + ":" + (string)password;
		// With both credentials empty the string is just ":", so no Authorization header is sent.
		if (!":".Equals(basic))
		{
			headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.
				Encoding.ASCII.GetBytes (basic));
		}


		// Start a new WWW request.
		idle = false;
		string url = baseURL + request.url;
		pendingWWW = null;
		pendingWWW = new WWW(url, request.post, headers);
		float requestStartTime = UnityEngine.Time.time;
		bool timedOut = false;

		// Spin until the request is done or times out.
		while (!pendingWWW.isDone)
		{
			float now = UnityEngine.Time.time;
			// Polling every 0.2 seconds means a timeout can be detected up to that much late;
			// Time.time is game time and follows the time scale.
			if (now - requestStartTime > netTimeout)
			{
				timedOut = true;
				break;
			}

			yield return new WaitForSeconds(0.2f);
		}


		// If lag simulation set then delay here
		if (netLagOn)
		{
			// The simulated lag comes after completion, and if it pushes the total past netTimeout
			// the finished response is treated as a timeout.
			yield return new WaitForSeconds(netLag);

			float now = UnityEngine.Time.time;
			if (now - requestStartTime > netTimeout)
			{
				timedOut = true;
			}
		}
		

		// Timeout message delayed request response
		if (timedOut)
		{
			DispatchError(timeOutString, request);
		}
		else
		{
			// Get the request status.
			if (pendingWWW.error != null)
			{
				DispatchError(pendingWWW.error, request);
			}
			else
			{
				success = true;
				DispatchResults(pendingWWW.text);
			}
		}

		// Remove request from front of queue if success || not sticky
        if (success || !request.sticky)
        {
            // A failed sticky request stays at the head and is retried only when a later Submit
            // restarts processing, because a failure ends the chain below.
            queue.Dequeue();
        }

		// No more results so stop watching for requests.
		pendingWWW.Dispose();
		pendingWWW = null;


		// Continue to next request after timeout if in failSilent mode ... if sticky loop until success
		if (success || (request.failSilently && !request.sticky))
		{
			if (queue.Count > 0)
			{
				abortDispatch = false;
				StartCoroutine(ProcessRequestQueue());
				yield break;
			}
		}


		// Reset up for future web requests.
		currentRequest = null;
		abortDispatch = false;
		idle = true;
	}

    /// <summary>
    /// Lets handlers read the raw response text during dispatch: explicit results first, otherwise
    /// the live WWW text, which is cleared once processing finishes.
    /// </summary>
    public static string GetRawResults()
    {
		if (explicitResults != null)
			return explicitResults;

        if (pendingWWW != null)
            return pendingWWW.text;

        return null;
    }

    /// <summary>
    /// Sets the flag only while a request is in flight; DispatchResults checks it between keys, and
    /// it is reset when the chain moves on or ends.
    /// </summary>
    public static void AbortDispatch_Dangerous()
    {
        if (idle)
			return;
        abortDispatch = true;
    }

    static void DispatchResult(Hashtable hashtable, string type)
    {
		List<WebResultsHandler> handlerList = null;
		if (handlers.TryGetValue(type, out handlerList))
		{
			// Each handler receives only the value stored under its own key.
			object results = hashtable[type];
			foreach (var handler in handlerList)
			{
				bool interrupt = false;
				handler(results, ref interrupt);
				if (interrupt)
					break;
			}
		}
    }

    /// <summary>
    /// Returns the JSON decoder's success flag; a top-level value that is not an object is dropped
    /// and false is returned. Config writes stay suspended for the whole dispatch.
    /// </summary>
    static bool DispatchResults(string results)
    {
		// Decode the JSON string.
		bool success = false;
		object results_object = JSON.JsonDecode(results, ref success);
		Hashtable results_hash = results_object as Hashtable;
		if (results_hash == null)
			return false;

		PersistentConfig.SuspendWrite();

		if (results_hash.ContainsKey("priority"))
		{
			// For example, priority ["player","error"] dispatches player and then error before any
			// other key; each dispatched key is removed so the loop below does not repeat it.
			foreach (string name in (ArrayList)results_hash["priority"])
			{
				if (results_hash.ContainsKey(name))
				{
					DispatchResult(results_hash, name);

					// On abort the current key stays in the table, but the loop below checks the
					// flag first and dispatches nothing more.
					if (abortDispatch)
						break;

					results_hash.Remove(name);
				}
			}

			results_hash.Remove("priority");
		}

		// Hashtable key order is unspecified, so keys not named in priority have no defined order.
		foreach (string name in results_hash.Keys)
		{
			if (abortDispatch)
				break;

			DispatchResult(results_hash, name);
		}

		PersistentConfig.ResumeWrite();

		// Runs after every parsed object, even when dispatch was aborted.
		if (onResultsDispatched != null)
			onResultsDispatched();

		return success;
    }

	static void DispatchError(string message, WebRequest request)
	{
		Hashtable hashtable = new Hashtable();
		hashtable["error"] = message;

		instance.LogWarning("WebAgent.DispatchError() url = '" + request.url + "', post = " + (request.post == null ? "null" : request.post.Length + " bytes") + ", message = '" + message + "', ");

		// Silent failures are only logged, so no error handlers run.
		if (request.failSilently)
		{
			instance.LogWarning("... failing silently");
			return;
		}

		WebAgent.DispatchResult(hashtable, "error");
	}

	/// <summary>
	/// Dispatches a supplied JSON string as if the server had sent it, and GetRawResults returns
	/// that string while dispatch runs.
	/// </summary>
	public static bool DispatchExplicitResults(string results)
	{
		explicitResults = results;
		bool success = DispatchResults(results);
		explicitResults = null;

		return success;
	}

	public static bool IsBusy()
	{
		return !idle;
	}

	public static IEnumerator WaitForIdle()
	{
		// Checks at the end of each frame and returns at once if the agent is already idle.
		while (!idle)
		{
			yield return new WaitForEndOfFrame();
		}
	}
}
