/*
 * Drives an on-screen analog stick from a touch, the left mouse button, or the Horizontal and
 * Vertical axes. Each frame it writes the combined offset into x, y and strength. A press that
 * starts inside touchAreaOnScreen sets the origin, and later frames measure the offset from it in
 * units of touchScaleInPixel. Touch input is checked before the mouse, and the first touch found
 * in the area is then followed by its finger id. The anchor and knob textures are moved to match,
 * and they are hidden when nothing is pressed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TouchJoystick : AnalogJoyStick
{
    public float radius;
    public Rect touchArea;//This is touch area vector, please put the value between 0 and 1.
    public bool isAnchorMovable;
    public float defaultAnchorX;
    public float defaultAnchorY;
    public float anchorWidth;
    public float anchorHeight;

    public GUITexture joyStick;
    public GUITexture anchor;

    float touchScaleInPixel;
    float inverseTouchScaleInPixel;
    /// <summary>
    /// Full deflection is this fraction of the screen width. For example, 0.2 on a 1080-pixel-wide
    /// screen is 216 pixels.
    /// </summary>
    public float touchScale = 0.2f;

    public Rect touchAreaOnScreen;//Show the touch area on the device.

    public float anchorX;
    public float anchorY;

    float originX;
    float originY;
    public bool isTouching = false;
    int touchID = -1;

    Vector3 tmpPos;
    Vector2 joyCoord;

    protected override void Start()
    {
        base.Start();
        // Computed once in Start, so the scale stays tied to the screen width at that moment.
        touchScaleInPixel = Screen.width * touchScale;
        inverseTouchScaleInPixel = 1 / touchScaleInPixel;
        // Converts the 0-to-1 touchArea to pixels. For example, (0, 0, 0.5, 0.5) on a 1920x1080
        // screen becomes (0, 0, 960, 540), the lower-left quarter.
        touchAreaOnScreen = new Rect(Screen.width * touchArea.x, Screen.height * touchArea.y,
         Screen.width * touchArea.width, Screen.height * touchArea.height);
        isTouching = false;
        touchID = -1;
        tmpPos = new Vector3(0, 0, 0);
        anchorX = defaultAnchorX;
        anchorY = defaultAnchorY;
        joyCoord = new Vector2(0, 0);

        // A movable anchor stays hidden until a press places it.
        if (isAnchorMovable == true)
        {
            anchor.enabled = false;
            joyStick.enabled = false;
        }
    }

    void Update()
    {
        // Reset every frame, so frames with no press carry only the keyboard axes.
        joyCoord.x = 0;
        joyCoord.y = 0;

        int c = Input.touchCount;

        Touch touch = default(Touch);

        if (c > 0)
        {
            anchor.enabled = true;
            joyStick.enabled = true;

            if (isTouching == true)
            {
                bool isIdSame = false;

                // On break, touch holds the tracked finger's data; if no id matches, isIdSame ends
                // false.
                for (int i = 0; i < c; i++)
                {
                    touch = Input.GetTouch(i);

                    if (touch.fingerId == touchID)
                    {
                        isIdSame = true;
                        break;
                    }

                    isIdSame = false;
                }

                if (isIdSame == true)
                {
                    // For example, with touchScaleInPixel at 216, a finger 108 pixels right of the
                    // origin gives 0.5.
                    joyCoord.x = (touch.position.x - originX) * inverseTouchScaleInPixel;
                    joyCoord.y = (touch.position.y - originY) * inverseTouchScaleInPixel;
                }
                else
                {
                    // The tracked finger has lifted, so the block below searches for a new touch
                    // in this same frame.
                    isTouching = false;
                }
            }

            if (isTouching == false)
            {
                isTouching = false;
                for (int i = 0; i < c; i++)
                {
                    Touch touch1 = Input.GetTouch(i);
                    if (touchAreaOnScreen.Contains(touch1.position))
                    {
                        isTouching = true;
                        touchID = touch1.fingerId;
                        originX = touch1.position.x;
                        originY = touch1.position.y;
                        // The movable anchor jumps to the press point, stored as a 0-to-1 screen
                        // fraction.
                        if (isAnchorMovable == true)
                        {
                            anchorX = originX / Screen.width;
                            anchorY = originY / Screen.height;
                        }
                        
                        break;
                    }
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            anchor.enabled = true;
            joyStick.enabled = true;

            if (isTouching == true)
            {
                joyCoord.x = (Input.mousePosition.x - originX) * inverseTouchScaleInPixel;
                joyCoord.y = (Input.mousePosition.y - originY) * inverseTouchScaleInPixel;

                float inverseLength = 1.0f / Mathf.Sqrt(x * x + y * y);
                if (inverseLength < 1.0f)
                {
                    x = x * inverseLength;
                    y = y * inverseLength;
                  
                }

                

            }

            if (isTouching == false)
            {
                isTouching = false;
                if (touchAreaOnScreen.Contains(Input.mousePosition))
                {
                    isTouching = true;
                    // Marks a mouse-driven press with a value distinct from the -1 set in Start.
                    touchID = -2;
                    originX = Input.mousePosition.x;
                    originY = Input.mousePosition.y;
                    if (isAnchorMovable == true)
                    {
                        anchorX = originX / Screen.width;
                        anchorY = originY / Screen.height;
                    }
                }
            }
        }
        else
        {
            isTouching = false;
            anchorX = defaultAnchorX;
            anchorY = defaultAnchorY;
            anchor.enabled = false;
            joyStick.enabled = false;
        }

        // Axis input is added on top of touch or mouse input, so both can combine in one frame.
        joyCoord.x += Input.GetAxis("Horizontal");
        joyCoord.y += Input.GetAxis("Vertical");
        // Clamps to unit length. For example, (0.8, 0.8) has magnitude 1.13 and becomes about
        // (0.707, 0.707).
        if (joyCoord.magnitude > 1)
        {
            joyCoord.Normalize();
        }

        x = joyCoord.x;
        y = joyCoord.y;
        // Stays between 0 and 1 because of the clamp above.
        strength = joyCoord.magnitude;

        if (anchor != null)
        {
            // The anchor sits at z -1 and the knob at -0.5, so the knob is drawn over the anchor.
            tmpPos.x = anchorX;
            tmpPos.y = anchorY;
            tmpPos.z = -1;
            anchor.transform.position = tmpPos;
        }

        if (joyStick != null)
        {
            // The knob is offset by half the anchor size times the stick value. For example, with
            // anchorWidth 0.2 and x at 1, it moves 0.1 right, onto the anchor's edge.
            tmpPos.x = anchorX + x * anchorWidth * 0.5f;
            tmpPos.y = anchorY + y * anchorHeight * 0.5f;
            tmpPos.z = -0.5f;
            joyStick.transform.position = tmpPos;
        }
    }
}
