using UnityEngine;

/// <summary>
/// Chains the child GestureHandlers of a multi-stroke gesture so that one stroke is active at a
/// time.
/// </summary>
public class MultiGestureHandler : MonoBehaviour {

	public MELEE_COMBO comboType;	//	Gesture type
	public int         multiGestureCount;
	
	private Camera		gestureCamera;
	
	private int			globalGestureCount;
	private int			successGestureCount;
	private bool		gestureSuccess;
	
	private Transform[]	gestureGroup;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void drawCallback()
	{
		// Each drawn stroke starts the next one; after the last, input goes back to the first
		// stroke.
		if( (++globalGestureCount) < multiGestureCount )
		{
			gestureGroup[globalGestureCount].GetComponent<GestureHandler>().TriggerMultiGesture( comboType, globalGestureCount );
		}
		if( globalGestureCount == multiGestureCount )
		{
			gestureGroup[0].GetComponent<GestureHandler>().TurnOnInput();
		}
	}
	
	void successCallback()
	{
		Debug.Log( "GameDev@Unity successCallback : " + successGestureCount );
		// Success needs every stroke; each success enables input on the stroke with the next
		// index.
		if( (++successGestureCount) == multiGestureCount )
		{	// All gesture reach the success shape.
			gestureSuccess = true;
			Debug.Log( "GameDev@Unity gestureSuccess by self : " + gestureSuccess );
			gestureGroup[0].GetComponent<GestureHandler>().TriggerGlowUp();
		}
		if( successGestureCount < multiGestureCount )
		{
			gestureGroup[successGestureCount].GetComponent<GestureHandler>().TurnOnInput();
		}
	}
	
	public bool GetGestureResult()
	{
		return gestureSuccess;
	}
	
	public void SetGestureSuccess()
	{
		gestureSuccess = true;
		Debug.Log( "GameDev@Unity gestureSuccess by function : " + gestureSuccess );
	}
		
	/// <summary>
	/// Setting the camera also starts the gesture, so call this only once the handlers are ready.
	/// </summary>
	public void SetGestureCamera( Camera _cam )
	{
		gestureCamera = _cam;
		startGesture();
	}	
	
	void startGesture()
	{
		// If not multi gesture
		if( multiGestureCount == 0 )
		{
			gameObject.GetComponent<GestureHandler>().InitSetting(gestureCamera);
		}
		else
		{	// If multi gesture
			globalGestureCount = 0;
			successGestureCount = 0;
			// Sized by multiGestureCount, but the loop runs over childCount, so there must be no
			// more children than that.
			gestureGroup = new Transform[multiGestureCount];
			
			// Setting the gesture group and initialize each gesture handler.
			for( int i = 0 ; i < gameObject.transform.childCount; ++i  )
			{
				gestureGroup[i] = gameObject.transform.GetChild(i);		// Create gesture group.
				gestureGroup[i].GetComponent<GestureHandler>().InitSetting(gestureCamera);	// Initialize each child's gesture handler.
				// Assign the call back function to control next gesture call back.
				gestureGroup[i].GetComponent<GestureHandler>().SetDrawFinishCallback( new GestureCallback(drawCallback), new GestureCallback(successCallback) ); 
			}			
			// Turn on the first gesture input.
			gestureGroup[globalGestureCount].GetComponent<GestureHandler>().TriggerMultiGesture( comboType, globalGestureCount );
		}		
	}
}
