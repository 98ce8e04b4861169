/*
 * Starts the opening camera move on the first click or after 5 seconds and fades the title if one
 * is set. A second click, or the camera move ending, loads the in-play scene.
 */
using UnityEngine;

public class OpeningManager : MonoBehaviour {
	
	public CameraWorkPath cameraWork;
	
	public bool isStartCameraWork;
	
	public GUITextureFadeOut titleText;

	// Use this for initialization
	void Start () {
		isStartCameraWork = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		// isPlaying is only trusted after StartCameraWork was called, so an unstarted camera
		// doesn't trigger the load.
		if ( isStartCameraWork == true && cameraWork.isPlaying == false )
		{
			Application.LoadLevel(GlobalDictionary.INPLAY_LOAD_LEVEL);
			
		}
		
		if ( Input.GetMouseButtonUp(0) )
		{
			if ( isStartCameraWork == false )
			{
				cameraWork.StartCameraWork();
				isStartCameraWork = true;
				
				if ( titleText )
					titleText.StartFadeOut();
			}
			else
			{
				Application.LoadLevel(GlobalDictionary.INPLAY_LOAD_LEVEL);
			}
		}
		
		
		if ( isStartCameraWork == false && Time.timeSinceLevelLoad > 5.0f )
		{
			cameraWork.StartCameraWork();
			isStartCameraWork = true;		
			
			if ( titleText )
				titleText.StartFadeOut();
		}		
	}
}
