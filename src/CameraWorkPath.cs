/*
 * Moves a target camera through a list of preset cameras, blending field of view, position and
 * rotation toward each node in turn. StartCameraWork picks the first node to blend toward and
 * launches the CameraWork coroutine, which holds isPlaying true while it runs. Each node may wait
 * its delay, then blends over about 1/speed seconds.
 */
using UnityEngine;
using System.Collections;

public class CameraWorkPath : MonoBehaviour {

	[System.Serializable]
	public class PathNode{
		public Camera cameraSetting;
		public float	speed;
		public float	delay;
	};

	public PathNode[]	pathNode;
	public bool			startWhenAwake;
	public bool			startAtCurrentTargetCamera;

	public Camera		target;
	public bool			isPlaying;

	public int			currentIndex;


	void Start () {
		if( startWhenAwake )
			StartCameraWork ();
	}
	

	public void  StartCameraWork () {
		if( startAtCurrentTargetCamera == false ){ // Start at  NODE0
			// Node 0 is applied instantly below, so blending begins at node 1.
			currentIndex = 1; // start at NODE1
			target.fieldOfView = pathNode[0].cameraSetting.fieldOfView;
			target.transform.position = pathNode[0].cameraSetting.transform.position;
			target.transform.rotation = pathNode[0].cameraSetting.transform.rotation;
		}else{ // Go to NODE0 first
			currentIndex = 0;
		}

		StartCoroutine(CameraWork());
	}

	IEnumerator CameraWork(){
		isPlaying = true;

		while( currentIndex < pathNode.Length ){
			if( pathNode[currentIndex] != null ){
				// The start values are captured per node, so each blend runs from where the
				// previous node left the camera.
				float originalFOV = target.fieldOfView;
				Vector3 originalPosition = target.transform.position;
				Quaternion originalRotation = target.transform.rotation;

				if( pathNode[currentIndex].delay > 0 ){
					yield return new WaitForSeconds( pathNode[currentIndex].delay );
				}
				
				float phase;
				phase = 0;
				while( phase < 1 ) {
					// With speed 2 at 60 frames per second, phase grows by about 0.033 per frame
					// and reaches 1 after about 30 frames.
					phase += Time.deltaTime * pathNode[currentIndex].speed;
					target.fieldOfView = Mathf.Lerp( originalFOV, pathNode[currentIndex].cameraSetting.fieldOfView, phase );
					target.transform.position = Vector3.Slerp(originalPosition, pathNode[currentIndex].cameraSetting.transform.position, phase);
					target.transform.rotation = Quaternion.Slerp(originalRotation, pathNode[currentIndex].cameraSetting.transform.rotation, phase);
					yield return null;
				}
				
				// Phase can pass 1 on the last frame, so the node's exact values are set here.
				target.fieldOfView = pathNode[currentIndex].cameraSetting.fieldOfView;
				target.transform.position = pathNode[currentIndex].cameraSetting.transform.position;
				target.transform.rotation = pathNode[currentIndex].cameraSetting.transform.rotation;
			}
			currentIndex ++;
		}

		isPlaying = false;
	}
}
