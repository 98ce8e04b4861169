/*
 * Button driven by keyboard keys, the mouse or Android touches inside a pixel rectangle computed
 * from its GUI texture's placement. Each frame Update shows or hides the normal and pressed
 * images, then presses when a key is held or a pointer is inside the rect and releases otherwise.
 * pressCount and releaseCount go up by turns, so pressCount is one ahead while a press still waits
 * for its release.
 */
using UnityEngine;

public class TouchButton : Button {
	// images
	public GUITexture	buttonImg;
	public GUITexture	pressedImg;
	
	// properties
	public KeyCode		assignedKey;
	public KeyCode		secondaryKey;
		
	public float		buttonXInPixel;
	public float		buttonYInPixel;
	
	public float		buttonWidthInPixel;
	public float		buttonHeightInPixel;
	public Rect			buttonRect;
	
	// status
	public Vector2		inputPosition; // for debug

	public int			pressCount;
	public int			releaseCount;	

	virtual public void Start () {
		pressed = false;

		pressCount = 0;
		releaseCount = 0;

		// calculate buttonRect, buttonWidth true here, use the below
		buttonWidthInPixel = buttonImg.transform.localScale.x * Screen.width;
		buttonHeightInPixel = buttonImg.transform.localScale.y * Screen.height;

		// calculate buttonXInPixel, buttonYInPixel
		buttonXInPixel = (buttonImg.transform.localPosition.x * Screen.width) - (buttonWidthInPixel * 0.5f);
		buttonYInPixel = (buttonImg.transform.localPosition.y * Screen.height) - (buttonHeightInPixel * 0.5f);

		// calculate button rect
		buttonRect = new Rect(buttonXInPixel, buttonYInPixel, buttonWidthInPixel, buttonHeightInPixel);

		// release button
		ReleaseButton ();
	}
	
	virtual public void Update () {
		if (show) {
			buttonImg.gameObject.SetActive( true );
			pressedImg.gameObject.SetActive( true );
			buttonImg.enabled = true;
			pressedImg.enabled = true;
		} else {
			buttonImg.gameObject.SetActive( false );
			pressedImg.gameObject.SetActive( false );
			buttonImg.enabled = false;
			pressedImg.enabled = false;
			return;
		}

		if( (Input.GetKey (assignedKey) == true) || (Input.GetKey(secondaryKey) == true) ){
			PressButton ();
		}else{
			// Cleared first each frame, so the button stays pressed only while something inside
			// the rect holds it; it is released below when nothing does.
			pressed = false;
			
			if( Application.platform == RuntimePlatform.Android ){
				int touches	= Input.touchCount;
				if (touches == 0){
					ReleaseButton();
				}else{
					for( int i=0 ; i<touches ; i++ ){
						Touch t = Input.GetTouch(i);
						
						inputPosition = t.position; // for debug
						
						if(buttonRect.Contains(t.position)){
							PressButton();
						}
					}
				}
			}else{
				if(Input.GetMouseButton(0)){
					inputPosition = Input.mousePosition; // for debug
					
					if(buttonRect.Contains(Input.mousePosition)){
						PressButton();
					}	
				}
			}
			
			if( !pressed ){
				ReleaseButton();
			}
		}
	}
	
	public override void	PressButton(){
		pressed = true;

		if (show) {
			buttonImg.enabled = false;
			pressedImg.enabled = true;
			
			buttonImg.gameObject.SetActive (false);
			pressedImg.gameObject.SetActive (true);
		}
				
		// Counting only when the counts are equal means a held press adds to pressCount once, not
		// every frame.
		if( pressCount == releaseCount ){
			pressCount ++;
		}
	}
	
	public override void	ReleaseButton(){
		pressed = false;
		
		if (show) {
			buttonImg.enabled = true;
			pressedImg.enabled = false;
			
			buttonImg.gameObject.SetActive (true);
			pressedImg.gameObject.SetActive (false);
		}
		
		// releaseCount never passes pressCount, so repeated releases count once per press.
		if( releaseCount < pressCount ){
			releaseCount ++;
		}
	}

	public void ClearCount(){
		pressCount = 0;
		releaseCount = 0;
	}
	
	public override Rect	GetButtonRect(){
		return buttonRect;
	}
}
