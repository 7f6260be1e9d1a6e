// Stands in for the Android native plugin's Google Analytics tracker: it prints each hit.
using UnityEngine;

/// <summary>
/// Each call only logs a line; nothing is sent to Google Analytics.
/// </summary>
public class AndroidGoogleAnalytics
{
	public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();

	private string trackerId;

	public void StartTracking()
	{
		Debug.Log("Analytics: tracking started");
	}

	public void SetTrackerID(string trackingID)
	{
		trackerId = trackingID;
		Debug.Log("Analytics: tracker " + trackerId);
	}

	public void SendView(string appScreen)
	{
		Debug.Log("Analytics: view " + appScreen);
	}

	public void SendEvent(string category, string action, string label)
	{
		Debug.Log("Analytics: event " + category + " / " + action + " / " + label);
	}

	public void SendTiming(string category, long intervalInMilliseconds, string name)
	{
		Debug.Log("Analytics: timing " + category + " / " + name + " " + intervalInMilliseconds + " ms");
	}
}
