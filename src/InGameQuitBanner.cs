/*
 * Runs the quit banner's three buttons each frame. Exit quits the application. Lobby and restart
 * hide the banner, destroy the GUIRoot and GlobalDictionary singleton components, and then load
 * the opening or the in-play scene.
 */
using UnityEngine;

public class InGameQuitBanner : MonoBehaviour {

	public Button restart;
	public Button lobby;
	public Button exit;
	
	public float enableTime;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
		enableTime = 0;
	}

	// Update is called once per frame
	void Update () {
		// Escape is ignored until 0.3 seconds have passed since the banner was enabled, and
		// OnEnable restarts this timer each time it is shown.
		if( enableTime < 0.3f )
		{
			enableTime += Time.deltaTime;
		}
		else
		if( Input.GetKeyDown(KeyCode.Escape) )
			GUIRoot.instance.HideQuit();
		
		if( exit.IsClicked() )
		{
			Debug.Log( "Chess Of Knight : Adios, Amigo!");
			Application.Quit();
		}
		if( lobby.IsClicked() )
		{
			Debug.Log( "Chess Of Knight : Lobby Go Go Sing!");
			GUIRoot.instance.HideQuit();
			//	Destory the singleton from the architechture...
			Destroy(GUIRoot.instance);
			GUIRoot.instance = null;
			
			Destroy(GlobalDictionary.instance);
			Application.LoadLevel(GlobalDictionary.OPENING_LOAD_LEVEL);
		}
		if( restart.IsClicked() )
		{
			Debug.Log( "Chess Of Knight : Re-START Amigo!");
			if(GoogleMobileAdsManager.instance!=null)
				GoogleMobileAdsManager.instance.ShowInterstitialAd();
			GUIRoot.instance.HideQuit();
			//	Destory the singleton from the architechture...
			Destroy(GUIRoot.instance);
			GUIRoot.instance = null;
			
			Destroy(GlobalDictionary.instance);
			Application.LoadLevel(GlobalDictionary.INPLAY_LOAD_LEVEL);
		}
	}
}
