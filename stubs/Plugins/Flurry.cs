// Stands in for Prime31's Flurry analytics plug-in for Android (FlurryAndroid): nothing is sent; sessions,
// events and timed events are recorded.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sessions, events and timed-event ends are recorded in static fields that persist until Reset
/// clears them. logEvent copies the caller's parameter dictionary, so changing that dictionary
/// later does not alter an event that is already recorded.
/// </summary>
public static class FlurryAndroid
{
	public class LoggedEvent
	{
		public string name;
		public Dictionary<string, string> parameters;
		public bool timed;
	}

	/// <summary>API keys of the sessions started, in order.</summary>
	public static readonly List<string> sessionsStarted = new List<string>();
	public static int sessionsEnded;
	public static long continueSessionMillis;
	public static string appCircle;
	public static readonly List<LoggedEvent> events = new List<LoggedEvent>();
	public static readonly List<string> timedEventsEnded = new List<string>();

	public static void onStartSession(string apiKey)
	{
		sessionsStarted.Add(apiKey);
		Debug.Log("[flurry] onStartSession " + apiKey);
	}

	public static void onEndSession()
	{
		sessionsEnded++;
		Debug.Log("[flurry] onEndSession");
	}

	public static void setContinueSessionMillis(long milliseconds)
	{
		continueSessionMillis = milliseconds;
	}

	public static void enableAppCircle(string appName)
	{
		appCircle = appName;
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		logEvent(eventName, null, isTimed);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		LoggedEvent e = new LoggedEvent();
		e.name = eventName;
		e.parameters = parameters == null ? null : new Dictionary<string, string>(parameters);
		e.timed = isTimed;
		events.Add(e);
		Debug.Log("[flurry] logEvent " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string eventName)
	{
		timedEventsEnded.Add(eventName);
		Debug.Log("[flurry] endTimedEvent " + eventName);
	}

	public static void Reset()
	{
		sessionsStarted.Clear();
		sessionsEnded = 0;
		continueSessionMillis = 0;
		appCircle = null;
		events.Clear();
		timedEventsEnded.Clear();
	}
}
