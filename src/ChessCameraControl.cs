/*
 * Moves this camera between a list of view cameras: a rotate click picks the next or previous
 * view, the camera eases toward it over several frames, then locks onto it. Rotate buttons are
 * shown only while no battle is running.
 */
using UnityEngine;

public class ChessCameraControl : MonoBehaviour {
	public float cameraWorkSpeed = 5.0f;

	public Camera sideView;
	public Button rotateCW;
	public Button rotateCCW;
	
	public BattleCameraControl battleCamera;
	
	public int currentViewIndex;
	public Camera[] view;
	
	public Camera targetCamera;
	public float phase;
	
	void Awake()
	{
		phase = 1;
		
		// Outside black AI mode it starts snapped to the side view as index 1; otherwise phase 1
		// makes Update snap to whatever targetCamera is assigned.
		if(!GlobalDictionary.blackAIMode)
		{
			targetCamera = sideView;
			currentViewIndex = 1;
			// 즉시 순간 이동
			transform.position = targetCamera.transform.position;
			transform.rotation = targetCamera.transform.rotation;
			camera.fieldOfView = targetCamera.fieldOfView;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!battleCamera.isBattle)
		{
			// 카메라 워크가 완료되었을 경우
			if(phase >= 1)
			{
				if(!rotateCW.enabled)
				{
					rotateCW.gameObject.SetActive(true);
					rotateCCW.gameObject.SetActive(true);
				
					rotateCW.enabled = true;
					rotateCCW.enabled = true;
				}
				phase = 1;
			
				transform.position = targetCamera.transform.position;
				transform.rotation = targetCamera.transform.rotation;
				camera.fieldOfView = targetCamera.fieldOfView;

				if(rotateCCW.IsClicked())
				{
					// CCW steps forward with wrap, so with four views index 3 goes to 0.
					currentViewIndex++;
					if(currentViewIndex >= view.Length)
						currentViewIndex = 0;

					targetCamera = view[currentViewIndex];
				
					phase = 0;
				}
				if(rotateCW.IsClicked())
				{
					currentViewIndex--;
					if(currentViewIndex < 0)
						currentViewIndex = view.Length - 1;
						
					targetCamera = view[currentViewIndex];
					
					phase = 0;
				}
			}
			else
			{
				if(targetCamera)
				{
					// Lerping from the current pose with a growing phase eases in; at speed 5
					// phase reaches 1 after about 0.2 s.
					transform.position = Vector3.Lerp(transform.position, targetCamera.transform.position, phase);
					transform.rotation = Quaternion.Lerp(transform.rotation, targetCamera.transform.rotation, phase);
					camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, targetCamera.fieldOfView, phase);
				}
				phase += Time.deltaTime * cameraWorkSpeed;
			}
		}
		else
		{
			rotateCW.enabled = false;
			rotateCCW.enabled = false;
				
			rotateCW.gameObject.SetActive(false);
			rotateCCW.gameObject.SetActive(false);
		}
	}
}
