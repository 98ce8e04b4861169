using UnityEngine;

public class ObbHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Switch to the opening scene.
		Application.LoadLevel("01 Opening");

		//	Initiazlize the global setting.
		ChessSetting.nativeWidth = Screen.width;
		ChessSetting.nativeHeight = Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
