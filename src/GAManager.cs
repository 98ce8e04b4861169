/*
 * Keeps one analytics object alive across scene loads. The first instance starts a session and a
 * repeating dispatch loop, and later copies destroy themselves. The static Send methods do nothing
 * once StopGoogleAnalytics has set instance to null.
 */
using UnityEngine;
using System.Collections;

public class GAManager : MonoBehaviour {

	public static GAManager instance;
	public GoogleAnalyticsV3 googleAnalytics;


	void Start(){
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
			googleAnalytics.StartSession();
			// Sends queued hits every 2 seconds until analytics is stopped.
			StartCoroutine(DispatchLoop());
		} else {
			Destroy (gameObject);
		}
	}

	public static void StopGoogleAnalytics(){
		// Pending hits are sent before the session is stopped and the tracker is disposed.
		instance.googleAnalytics.DispatchHits();
		instance.googleAnalytics.StopSession();
		instance.googleAnalytics.Dispose();
		instance.StopAllCoroutines();
		instance = null;
	}

	IEnumerator DispatchLoop()
	{
		while(true) {
			yield return new WaitForSeconds(2f);
			instance.googleAnalytics.DispatchHits();
		}
	}

	public static void SendScreenMessage(string title)
	{
		if (instance != null)
			instance.googleAnalytics.LogScreen (title);	
	}

	public static void SendEvent(string category,string action,string label,long value)
	{
		if (instance != null)
			instance.googleAnalytics.LogEvent (category, action, label, value);
	}
}
