/*
 * Singleton that shows and hides the splash, menu, pause, quit and pop-up screens and sizes an
 * orthographic GUI camera to a fixed logical width. Initialize derives the logical screen height
 * from the real aspect ratio, sets offsets of half the width and height, and computes
 * heightFactor. Update re-runs it when the screen width changes and opens the quit screen on
 * Escape.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GUIRoot : MonoBehaviour {

	public static GUIRoot	instance;

	public GameObject		splash;
	public GameObject		menu;
	public GameObject		pause;
	public GameObject		quit;

	// for PopUp
	public GameObject[]		popUps;

	// optional
	public bool				quitAvaiable = true;

	// request
	public Camera			guiView;

	// calculated
	public float			guiViewXOffset;
	public float			guiViewYOffset;

	public bool				isSettingsShowing = false;
	public bool				isQuitShowing = false;

	// defined in root
	public float			width;
	public float			aspectRatio;

	// calculated by root
	public float			height;
	public float			screenHeight; // width / aspectRatio of screen
	public float			heightFactor;
	
	private int				screenWidth;

	void Awake(){
		heightFactor = 1.0f;

		// Each new instance overwrites the static reference, so the last one to wake becomes the
		// active root.
		instance = this;
	}

	// Use this for initialization
	void Start () {
		Initialize();
	}

	public void Initialize(){
		if (instance != this)
			return;
	
		quitAvaiable = true;

		HideAll ();
		ShowSplash ();

		// height is the design height: width 1280 with aspectRatio 16/9 gives 720.
		height = width / aspectRatio;

		screenWidth = Screen.width;

		float screenAspectRatio = (float)Screen.width / Screen.height;
		Debug.Log ("Resolution : " + Screen.width + " x " + Screen.height);

		// screenHeight is the logical height at the real aspect: width 1280 on a 4:3 screen gives
		// 960, so heightFactor becomes 960/720, about 1.33.
		screenHeight = Mathf.Floor (width / screenAspectRatio);

		// Orthographic size is half the visible height, so the camera shows screenHeight units
		// vertically.
		guiView.orthographicSize = screenHeight * 0.5f;

		// offset Ver.1
		guiViewXOffset = -(width * 0.5f);
		guiViewYOffset = -(screenHeight * 0.5f);

		heightFactor = screenHeight / height;

		Debug.Log ("GUIRoot : guiViewXOffset = " + guiViewXOffset + ", guiViewYOffset = " + guiViewYOffset);
	}
	
	// Update is called once per frame
	void Update () {
		if (instance != this)
			return;

		if (Screen.width != screenWidth) {
			Debug.Log ("Resolution Change Detected!");
			Initialize ();
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (quitAvaiable && !isQuitShowing)
				ShowQuit ();
		}
	}

	public void HideAll(){
		if (splash != null)
			splash.SetActive (false);
		
		if (pause != null)
			pause.SetActive (false);
		
		HideMenu ();
		HideQuit ();
		
		for( int i=0 ; i<popUps.Length ; i++ )
		if( popUps[i] != null )
			popUps[i].SetActive(false);
	}
	
	public void ShowSplash(){
		if( splash != null )
			splash.SetActive(true);
	}
	
	public void ShowPause(){
		if( pause != null )
			pause.SetActive(true);
	}
	
	public void ShowMenu(){
		isSettingsShowing = true;
		
		if( menu != null )
			menu.gameObject.SetActive(true);
	}
	
	public void HideMenu(){
		isSettingsShowing = false;

		if (menu != null)
			menu.gameObject.SetActive (false);
	}
	
	public void ShowQuit(){
		HideAll ();
		
		if( quit != null )
			quit.SetActive (true);
		
		isQuitShowing = true;
	}
	
	public void HideQuit(){
		if( quit != null )
			quit.SetActive (false);
		
		isQuitShowing = false;
	}
	
	public AudioSource	GetUISFXAudio(){
		return audio;
	}

	public void SetPopUp( int index, GameObject popUp ){
		popUps[index] = popUp;
	}
}
