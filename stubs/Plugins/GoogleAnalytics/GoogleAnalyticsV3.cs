// Stand-in for the Google Analytics plug-in's GoogleAnalyticsV3 (analytics service): each hit is
// written to the log instead of being sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Debug.Log("Analytics timing: " + timingCategory + " / " + timingInterval + " / " + timingName + " / " + timingLabel);
	}
}
