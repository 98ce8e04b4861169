using UnityEngine;

/// <summary>
/// Projects the pointer ray onto the ground plane y = 0 and exposes the hit point as x (world x)
/// and y (world z).
/// </summary>
public class GroundInput : MonoBehaviour {
	public float  x, y;			//	The global locations of inputs.
	public bool   isTouch;		//	This is the status for touch or drag.
	public int	  touchCount;	//	The count of touch made by multi touch.
	
	public Camera sourceCamera;			//	The camera reference of this input.
	public GUIText debug;				//	Debug test.
	public Vector3 groundPosition;		//	The position value of ground detection.
	
	public static Vector3 inputPosition;
	 
	// Use this for initialization
	void Awake(){
		x = 0;
		y = 0;
		isTouch = false;
		
		// Assign the default camera.
		if( !sourceCamera )
			sourceCamera = Camera.main;
	}
	
	void Start () {
		x = 0;
		y = 0;
		isTouch = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Touch goes through the mouse position, so only the first touch is tracked.
		inputPosition = Input.mousePosition;
		
		// Mobile inspector in Unity will have a bug that touchCount will always be zero and wrong.
		// But this will work well out of Unity inspector when Android exported already.
		if( Application.platform == RuntimePlatform.Android && Input.touchCount == 0 )		
		{
		}
		
		if( sourceCamera )
		{
			//	Get the touch input from mouse click or multitouch.
			if( Input.GetMouseButton(0) || Input.GetMouseButton(1) )
			{
				Ray ray = sourceCamera.ScreenPointToRay(inputPosition);
				//	If ray vector of source camera in parallel with the ground.
				if( ray.origin.y == 0 )
				{
					isTouch = true;
					x = ray.origin.x;
					y = ray.origin.z;
				}
				else
				// If is perspective view.
				if( ray.origin.y > 0 )
				{	// If the ray is projected down.
					if( ray.direction.y < 0 )
					{
						// t = -oy/dy gives y = 0; e.g. origin y 10 with direction y -0.5 hits at
						// distance 20.
						float rayDistance = -ray.origin.y/ray.direction.y;
						groundPosition = ray.origin + ray.direction*rayDistance;
						
						isTouch = true;
						x = groundPosition.x;
						y = groundPosition.z;					
					}
				}
				// Or elif is reverse perspective view.
				else if(ray.direction.y > 0)
				{
					float rayDistance = -ray.origin.y/ray.direction.y;
					groundPosition = ray.origin + ray.direction*rayDistance;
					
					isTouch = true;
					x = groundPosition.x;
					y = groundPosition.z;						
				}
			}
			else
			{
				// touchCount counts releases, not presses: it rises once on the first frame after
				// a press ends.
				if( isTouch )
					touchCount++;
				isTouch = false;
			}
		}
	}
}
