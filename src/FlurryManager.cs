/*
 * Wraps the Flurry Android bridge as a scene singleton: it logs plain, parameterised and timed
 * events, ends the session on quit, and starts or resumes a session in FlurryInit. Loss of focus
 * is timestamped so that a later FlurryInit can report how long the app was away.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FlurryManager : MonoBehaviour {
	private static FlurryManager sInstance = null;
    private long outTime;

	private bool isStartFlurry = true;
    
    private string timeEventName = string.Empty;

	public static FlurryManager Instance()
	{
		return sInstance;
	}
    
    
    void OnApplicationFocus( bool pause )
    {
        if(pause == false)
        {
            // Focus is false when the app loses focus. That moment, in milliseconds of game time,
            // is what FlurryInit later subtracts.
            outTime = GetMillisecondsTime();
        }
    }
    long GetMillisecondsTime()
    {
	    return (long)(Time.time * 1000);
    }
   void Start () {
		sInstance = this;
	}

	void OnApplicationQuit()
	{
		FlurryAndroid.onEndSession();
	}
	// event logging without params
	
	// if timeEvent == true, you have to call EndtimedEvent.
	public void LogEvent(string eventName, bool timeEvent) 
	{		
        if(eventName == String.Empty)
		{
			Debug.Log ("eventName have problem. Please check it!");
			return;
		}

       FlurryAndroid.logEvent(eventName, timeEvent);

        if(timeEvent)
		{
			// Only the latest timed event name is kept, so a second timed event replaces the first
			// for the parameterless EndTimeEvent.
			timeEventName = eventName;
		}
	}

	//It logs end of timeEvent
	public void EndTimeEvent(string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	public void EndTimeEvent()
	{
		if(timeEventName == String.Empty)
		{
			Debug.Log ("There is no Flurry Time Event. Please check it!");
			return;
		}
		
        FlurryAndroid.endTimedEvent(timeEventName);
		Debug.Log(timeEventName);
        timeEventName = String.Empty;
	}

	public void LogEventWithParam(string eventName, Dictionary<string, string> parameters,bool timeEvent) {
		FlurryAndroid.logEvent(eventName, parameters,timeEvent);
	}

    public void FlurryInit()
    {
		
        FlurryAndroid.enableAppCircle("com.elvitec.ShinobiZin");
        
        if(isStartFlurry)
        {
			isStartFlurry = false;
	        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY_1");
		}
        else
        {
            // Example: focus lost at Time.time 12.5 gives outTime 12500. Init at 20.0 gives 20000,
            // so 7500 ms is passed as the continue-session window.
            long myTime = GetMillisecondsTime();
            long sessionTime = myTime - outTime;
            
	        FlurryAndroid.setContinueSessionMillis(sessionTime);
	        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY_1");
		}
        
        if(sInstance == null)
        {
		    FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY_2");
        }
    }
}
