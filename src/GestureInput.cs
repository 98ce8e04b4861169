/*
 * Turns mouse or touch presses into at most one discrete gesture per press, either a tap or a
 * slide in one of four directions. Update normalizes positions to fractions of the screen and
 * compares the current point with the press's start point. It latches one result per press by
 * comparing inputCount with touchingCount. GetInput maps the latched result to an InputState and
 * clears it, so each gesture is reported once. In spenSpecificMode, recognition runs only after
 * more than noFingerMin consecutive frames with no touch and no right button held.
 */
using UnityEngine;

public class GestureInput : InputManager
{
    /// <summary>
    /// These approximate pi, pi/2, pi/4 and 3pi/4; QuarterPI and NearPI bound the angle sectors
    /// used to classify slides.
    /// </summary>
    public static float PI = 3.1415925f;
    public static float HalfPI = 1.5707963f;
    public static float QuarterPI = 0.7853981f;
    public static float NearPI = 2.3561945f;


    public static GestureInput instance;

    public int screenWidth;
    public int screenHeight;
    public bool isTouching;
    public int touchingCount;
   
    public Vector2 current; //Position of first Touch
    public Vector2 start;
    public Vector2 end;
    public float travelingDistance;
    public float touchDistance;
    public float touchingTime;
    public float touchInterval; //interval from previous touch
    public bool isFingerTouch;
    public bool touch;
    public bool slideUp;
    public bool slideDown;
    public bool slideLeft;
    public bool slideRight;
    public float intervalFromLastTocuh;
    public bool spenSpecificMode = true;
    public INPUT input;
    public int inputCount;
    public float moveAngle;
    /// <summary>
    /// Counts consecutive frames with no touch and no right mouse button; either input resets it to
    /// 0.
    /// </summary>
    int noFingerCount = 0;

    //public for Smartphone
    public float slideMinX = 0.1f;
    public float slideMinY = 0.1f;
    public float slideMaxX = 0.05f;
    public float slideMaxY = 0.05f;
    /// <summary>
    /// Distance from the start point, as a fraction of screen size, beyond which a press counts as
    /// a slide instead of a tap.
    /// </summary>
    public float touchMaxRadius = 0.05f;
    public int noFingerMin = 2;
   



    public enum INPUT
    {
        NONE = 0,
        TOUCH_DOT,
        SLIDE_UP,
        SLIDE_DOWN,
        SLIDE_LEFT,
        SLIDE_RIGHT
    }

    void Awake()
    {
        instance = this;
        isTouching = false;
        isFingerTouch = false;
        touchingCount = 0;
        touchingTime = 0.0f;
        touchInterval = 0.0f;
        intervalFromLastTocuh = 0;
        travelingDistance = 0;
        



        inputCount = 0;
        isFingerTouch = false;
        noFingerCount = 0;
    }

    // Use this for initialization
    void Start()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

	// Update is called once per frame
	void Update () {

		// A left button, a right button or any touch all count as pressing.
		bool touching = false;
		if (Input.GetMouseButton (0) || Input.GetMouseButton (1) || Input.touchCount>0) {
			touching = true;
		}
		screenWidth = Screen.width;
		screenHeight = Screen.height;

        if (Input.touchCount==0 && Input.GetMouseButton(1)==false)
        {
            noFingerCount++;
        }
        else
        {
            noFingerCount = 0;
        }

       if(spenSpecificMode)
        {
            if(noFingerCount>noFingerMin)
            {
                isFingerTouch = false;
            }
            else
            {
                isFingerTouch = true;
            }
        }

		// Worked out before current is resampled at the end of the block, so it uses the position
		// stored on the previous frame.
		Vector2  dir= current - start;	

        if(isTouching==false)
        {
            // Grows only between presses; it is copied into touchInterval when a press begins and
            // reset to 0 on release.
            intervalFromLastTocuh += Time.deltaTime;
            if (touching)
            {
                inputCount = touchingCount;
                isTouching = true;
                touchingTime = 0;
                touchInterval = intervalFromLastTocuh;
                // Dividing by the screen size gives fractions. For example, on a 1000x500 screen
                // the point (500, 250) becomes (0.5, 0.5).
                start.x = Input.mousePosition.x / Screen.width;
                start.y = Input.mousePosition.y / Screen.height;
                current = start;
            }
        }
        else
        {
            touchingTime += Time.deltaTime;
            // This adds the whole start-to-current distance on each frame, not the per-frame step.
            travelingDistance += dir.magnitude;
            touchDistance = dir.magnitude;
          
            if (isFingerTouch==false || spenSpecificMode==false)
            {
                // The press start set inputCount equal to touchingCount, and each recognition
                // below increments it. As a result, only the first gesture of a press is recorded.
                if (inputCount == touchingCount)
                {

                    // For example, a move from (0.5, 0.5) to (0.58, 0.5) has distance 0.08, which
                    // is more than 0.05, so it is a slide. atan2(0, 0.08) gives 0, so the slide is
                    // right.
                    if (touchDistance > touchMaxRadius)
                    {
                        moveAngle = Mathf.Atan2(dir.y, dir.x);
                        float absV = Mathf.Abs(moveAngle);
                        // If the absolute angle is below pi/4 the slide is right; above 3pi/4 it
                        // is left; otherwise its sign picks up or down. For example, dir (0, 0.1)
                        // gives pi/2, which is up.
                        if (absV < QuarterPI)
                        {
                            slideRight = true;
                            input = INPUT.SLIDE_RIGHT;
                            inputCount++;
                        }
                        else if (absV > NearPI)
                        {
                            slideLeft = true;
                            input = INPUT.SLIDE_LEFT;
                            inputCount++;
                        }
                        else
                        {
                            if (moveAngle > 0.0f)
                            {
                                slideUp = true;
                                input = INPUT.SLIDE_UP;
                                inputCount++;
                            }
                            else
                            {
                                slideDown = true;
                                input = INPUT.SLIDE_DOWN;
                                inputCount++;
                            }
                        }
                    }
                    else
                    {
                        // Holding within the radius for over 0.1 s of press time counts as a tap.
                        // A press released sooner without moving far produces no gesture.
                        if (touchingTime > 0.1f)
                        {
                            touch = true;
                            input = INPUT.TOUCH_DOT;
                            if(spenSpecificMode==false)
                            {
                                isFingerTouch = true;
                            }
                            inputCount++;
                        }
                    }
                }
            }

			// On release, touchingCount advances, so the next press copies a fresh value into
			// inputCount and recognition is armed again.
			if(!touching)
			{
				isTouching = false;
				intervalFromLastTocuh = 0;
				end = current;
				dir = end - start;
                isFingerTouch = false;
                touchingCount++;
			}
			// Sampled after the checks, so the next frame's dir measures from here.
			current.x = Input.mousePosition.x / Screen.width;
			current.y = Input.mousePosition.y / Screen.height;
		}
	}

    public void ClearInputs()
    {
        touch = false;
        slideLeft = false;
        slideRight = false;
        slideUp = false;
        slideDown = false;
        input = INPUT.NONE;
    }

    /// <summary>
    /// SLIDE_LEFT and SLIDE_RIGHT fall to the default and report NONE. Because ClearInputs runs
    /// before returning, a second call without a new gesture also returns NONE.
    /// </summary>
    public override InputState GetInput()
    {
        switch (input)
        {
            case INPUT.SLIDE_UP:
                currentState = InputState.UP;
                break;

            case INPUT.SLIDE_DOWN:
                currentState = InputState.DOWN;
                break;

            case INPUT.TOUCH_DOT:
                currentState = InputState.TOUCH;
                break;
            default:
                currentState = InputState.NONE;
                break;
        }
        InputState state = currentState;
        ClearInputs();
        return state;
    }
}
