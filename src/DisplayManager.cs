/*
 * Keeps one persistent instance that applies the configured resolution and sleep setting at start,
 * then, if screenChangeMonitor is set, checks each frame for a size or aspect change. A change
 * sets screenChanged, which stays true until a caller clears it with UpdateScreen.
 */
using UnityEngine;

public class DisplayManager : MonoBehaviour {

	public static DisplayManager instance;

	// properties
	public int width = 0;
	public int height = 0;
	public float aspectRatio;

	// flags
	public bool screenChanged = false;
	public bool screenChangeMonitor = false;

	// params
	public bool neverSleep = true;

	public int  widthSetting = 1280;
	public int  heightSetting = 720;
	public bool isFullScreen = true;
	
	
	void Awake(){
		if( instance == null ){
			instance = this;
			DontDestroyOnLoad( this.gameObject );
		}else{
			// Later copies disable and destroy themselves, so only the first survives scene loads.
			enabled = false;
			Destroy( this.gameObject );
		}
	}

	// Use this for initialization
	void Start () {
		if (instance != this)
			return;

		// default
		Screen.SetResolution(widthSetting, heightSetting, isFullScreen);
	
		if( neverSleep ){
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	
		width = Screen.width;
		height = Screen.height;
		aspectRatio = (float)width / height;

		// Update runs only when monitoring was requested.
		enabled = screenChangeMonitor;
	}
	
	// Update is called once per frame
	void Update () {
		float currentAspectRatio = (float)Screen.width / Screen.height;
		if ( ( width != Screen.width ) || (height != Screen.height ) || (aspectRatio!=currentAspectRatio)) {
			screenChanged = true;
			
			width = Screen.width;
			height = Screen.height;
			aspectRatio = currentAspectRatio;
		}
	}
	
	
	public void	UpdateScreen(){
		screenChanged = false;
	}
}
