/*
 * Runs the quit confirmation banner. Escape hides it, but only once 0.3 s have passed since it was
 * enabled. "Yes" quits the app from the opening level. From the in-play level it hides the banner,
 * destroys the GUIRoot and GlobalDictionary instances and loads the opening level. "No" hides the
 * banner.
 */
using UnityEngine;


public class QuitBanner : MonoBehaviour {
	
	public Button yes;
	public Button no;
	
	public float enableTime;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable () {
		// Resetting the timer on every enable means an Escape press in the first 0.3 s after each
		// opening is ignored.
		enableTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(enableTime < 0.3f){
			enableTime += Time.deltaTime;
		} else {
			if(Input.GetKeyDown(KeyCode.Escape)){
				GUIRoot.instance.HideQuit();
			}
		} 
		
		if(yes.IsClicked()){
			if(Application.loadedLevel == GlobalDictionary.OPENING_LOAD_LEVEL){
				Debug.Log("Chess Of Knight : Bye~");
				Application.Quit();
			} else if(Application.loadedLevel == GlobalDictionary.INPLAY_LOAD_LEVEL){
				Debug.Log("Chess Of Knight : Lobby Go Go Sing!");
				GUIRoot.instance.HideQuit();
				Destroy (GUIRoot.instance);
				Destroy (GlobalDictionary.instance);
				Application.LoadLevel(GlobalDictionary.OPENING_LOAD_LEVEL);
			}
		}
		
		if(no.IsClicked()){
			GUIRoot.instance.HideQuit();
		}
	
	}
}
