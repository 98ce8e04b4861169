// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3): hits are queued in a session and
// DispatchHits writes them to the log; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	readonly List<string> hits = new List<string>();
	bool inSession;

	public void StartSession() { inSession = true; hits.Add("session start"); }
	public void StopSession() { hits.Add("session end"); inSession = false; }
	public void LogScreen(string title) { if (inSession) hits.Add("screen: " + title); }
	public void LogEvent(string category, string action, string label, long value)
	{
		if (inSession) hits.Add("event: " + category + " / " + action + " / " + label + " / " + value);
	}
	public void DispatchHits()
	{
		foreach (string hit in hits) Debug.Log("Analytics: " + hit);
		hits.Clear();
	}
	public void Dispose() { hits.Clear(); inSession = false; }
}
