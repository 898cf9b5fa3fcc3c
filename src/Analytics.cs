/*
 * Routes analytics calls from static methods to a list of providers that RequireStart builds
 * lazily on first use. RequireStart also creates a hidden AppState object, so pausing or quitting
 * the app ends the session. Every public entry point calls RequireStart first, so a session is
 * started, or restarted after a pause ended it, before anything is sent. Between QueueEvents and
 * FlushEvents, triggered events are held in a queue instead of sent, and FlushEvents replays them
 * in order through the parameterized TriggerEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Analytics : GPBase
{
	/// <summary>
	/// A single analytics backend. Only StartSession and the plain TriggerEvent must be
	/// implemented; the other methods default to doing nothing.
	/// </summary>
	public abstract class Provider : GPBase
	{
		public abstract void StartSession();
		public virtual void EndSession() {}
		
		public virtual void SetName(string name) {}
		public abstract void TriggerEvent(string name, bool timed = false);
		public virtual void UntriggerEvent(string name) {}

		public virtual void TriggerEvent(string name, Dictionary<string, string> parameters, bool timed = false) {}
	}

	/// <summary>
	/// Copied as the base of every parameterized event; extra parameters with the same key override
	/// these values.
	/// </summary>
	static Dictionary<string, string> persistentParams = new Dictionary<string, string>();

	static List<Provider> providers = null;
	static bool sessionRunning = false;

	static AppState appState = null;
	
	public static void SetName(string name)
	{
		RequireStart();
		foreach(Provider provider in providers)
		{
			provider.SetName(name);
		}
	}
	public static void TriggerEvent(string name, bool timed = false)
	{
		RequireStart();
		
		if (queueing)
		{
			QueuedEvent evt = new QueuedEvent(name, null);
			queuedEvents.Enqueue(evt);
		}
		else
		{
			foreach(Provider provider in providers)
			{
				provider.TriggerEvent(name, timed);
			}
		}
	}
	public static void TriggerEvent(string name, Dictionary<string, string> extraParameters,  bool timed = false)
	{
		RequireStart();

		// Copying keeps per-event keys out of the shared set. For example, persistent {a:1} plus
		// extra {a:2, b:3} sends {a:2, b:3} and leaves persistentParams as {a:1}.
		Dictionary<string, string> parameters = new Dictionary<string, string>(persistentParams);

		if (extraParameters != null)
			foreach (KeyValuePair<string, string> kvp in extraParameters)
				parameters[kvp.Key] = kvp.Value;

		// With nothing to attach, fall back to the plain overload so providers log a parameterless
		// event.
		if (parameters.Count == 0)
		{
			TriggerEvent(name, timed);
		}
		else
		{
			if (queueing)
			{
				QueuedEvent evt = new QueuedEvent(name, parameters);
				queuedEvents.Enqueue(evt);
			}
			else
			{
				foreach(Provider provider in providers)
				{
					provider.TriggerEvent(name, parameters, timed);
				}
			}
		}
	}
	public static void UntriggerEvent(string name)
	{
		RequireStart();
		
		// Ending a timed event is not queued, so an untrigger made while queueing is dropped.
		if (queueing)
		{
			return;
		}
		else
		{
			foreach(Provider provider in providers)
			{
				provider.UntriggerEvent(name);
			}
		}
	}
	
	struct QueuedEvent
	{
		public string name;
		public Dictionary<string, string> extraParameters;

		public QueuedEvent(string name, Dictionary<string, string> extraParameters)
		{
			this.name = name;
			this.extraParameters = extraParameters;
		}
	}
	
	static bool queueing = false;
	static Queue<QueuedEvent> queuedEvents = new Queue<QueuedEvent>();
	
	public static void QueueEvents()
	{
		RequireStart();
		queueing = true;
	}
	public static void FlushEvents()
	{
		RequireStart();
		// Clearing the flag first makes the replayed calls dispatch to providers instead of
		// enqueueing into the queue being enumerated, which would throw. Replays pass timed as
		// false.
		queueing = false;
		
		foreach (QueuedEvent evt in queuedEvents)
		{
			TriggerEvent(evt.name, evt.extraParameters, false);
		}

		queuedEvents.Clear();
	}
	
	static void RequireStart()
	{
		if (appState == null)
		{
			appState = new GameObject("Analytics") { hideFlags = HideFlags.HideAndDontSave }.AddComponent<AppState>();
			appState.onPause += OnApplicationPause;
			appState.onQuit += OnApplicationQuit;
		}

		if (providers == null)
		{
			providers = new List<Provider>();
			
			providers.Add(new FlurryAndroidAnalytics());
		}
		
		// This also runs after EndSession has cleared the flag, so the first analytics call after
		// a pause starts a new session.
		if (!sessionRunning)
		{
			foreach(Provider provider in providers)
			{
				provider.StartSession();
			}
			
			sessionRunning = true;
		}
	}

	/// <summary>
	/// Only pausing ends the session; resuming starts nothing until the next analytics call.
	/// </summary>
	static void OnApplicationPause(bool paused)
	{
		if (paused)
			EndSession();
	}
	static void OnApplicationQuit()
	{
		EndSession();
	}
	
	static void EndSession()
	{
		if (!sessionRunning)
			return;

		foreach(Provider provider in providers)
		{
			provider.EndSession();
		}
		
		sessionRunning = false;
	}
}
