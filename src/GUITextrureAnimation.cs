/*
 * Cycles through a set of GUI textures, keeping one enabled and moving to the next, wrapping to
 * the first, each time the interval runs out. Null entries are skipped when toggling, and an empty
 * array leaves Update only counting down.
 */
using UnityEngine;

public class GUITextrureAnimation : MonoBehaviour {

	public GUITexture[]	textures;
	public float		interval = 0.75f;

	private int			length;
	private int			currentIndex;
	private float		cool;
	
	void Start () {
	
		length = textures.Length;
		currentIndex = 0;
	
		for(int i=0 ; i<length ; i++){
			if( i == currentIndex ){
				if( textures[i] != null )
					textures[i].enabled = true;
			}else{
				if( textures[i] != null )
					textures[i].enabled = false;
			}
		}
		
		cool = interval;
	}
	
	// Update is called once per frame
	void Update () {

		if( cool < 0.0f && length > 0 ){
			cool = interval;
			
			if( textures[currentIndex] != null )
				textures[currentIndex].enabled = false;
			currentIndex ++;
			if( currentIndex >= length ){
				currentIndex = 0;
			}
			
			if( textures[currentIndex] != null )
				textures[currentIndex].enabled = true;
		}else{
			cool -= Time.deltaTime;
		}
	}
}
