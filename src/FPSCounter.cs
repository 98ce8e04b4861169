/*
 * Counts frames in Update and, about once a second, divides that count by the elapsed time to show
 * whole frames per second in a GUI text.
 */
using UnityEngine;
using System.Collections;

public class FPSCounter : MonoBehaviour {

	public int 	frameCount;
	
	public GUIText	fpsText;
	private float	time;
	
	void Start () {

		fpsText.text = "FPS 0";
		
		time = Time.time;
		
		frameCount = 0;

		StartCoroutine( FPSUpdate() );
	}
	
	IEnumerator FPSUpdate () {
		while( true){
			yield return new WaitForSeconds(1);
			
			float	timeDelta = Time.time - time;
			
			time = Time.time;
			
			int fps = (int)(frameCount / timeDelta);
			
			frameCount = 0;
			
			fpsText.text = "FPS " + fps;
		}
	}
	
	void Update () {
		frameCount ++;
	}
	
}
