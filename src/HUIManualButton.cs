/*
 * Runs the same key and pointer polling, press and release counters and click detection as
 * HUIButton. Its graphics follow the isSelected flag from SelectButton rather than the pressed
 * state. ProcessSelection shows selectedImg when the button is selected and buttonImg otherwise.
 * It runs at Start, on re-enable, on disable and on every loop frame while the button is active,
 * and a deactivated button hides both images. Pressing or clicking here never changes the
 * selection.
 */
using UnityEngine;
using System.Collections;

[SelectionBase]
[AddComponentMenu("HUI/HUI Manual Button")]


public class HUIManualButton : SelectButton {

	public GameObject buttonImg;
	public GameObject selectedImg;	
	public KeyCode assignedKey;
	public KeyCode secondaryKey;
	public bool activeWhenStart = true;
	public float scaleFactor = 1f;
	
	public Rect buttonRect;
	public int pressCount;
	public int releaseCount;
	public Vector2 inputPosition;
	public bool debugRect;

	public int pressVibrationTimeMilli = 50;
	public int releaseVibrationTimeMilli = 10;
	
	public AudioClip clickOnSound;
	public AudioClip clickOffSound;
	public AudioClip clickSound;
	public int clickCount;
	
	
	protected bool isActive = true;
	protected bool isToggle = false;
	private DisplayManager displayManager;
	public bool isRunning = true;
	private bool isTouch;
	private bool touchKeepInside;
	private bool isClicked;
	
	private AudioSource mySFX;
	
	private void Awake(){
	
		pressCount = 0; 
		releaseCount = 0;
		isRunning = true;
		isTouch = false;
		touchKeepInside = false;
		isClicked = false;
			

	}

	/// <summary>
	/// Both buttonImg and selectedImg must be assigned here.
	/// </summary>
	private void ProcessSelection(){
		if(isSelected){
			buttonImg.SetActive( false );
			selectedImg.SetActive( true );
		}else{
			buttonImg.SetActive( true );
			selectedImg.SetActive( false );
		}
	}
	
	protected virtual void Start(){
		
		// An active button starts by showing its selection state; an inactive one hides both
		// images.
		if(activeWhenStart){
			Activate();
			ProcessSelection();
		}else{	
			Deactivate();
			buttonImg.SetActive( false );
			selectedImg.SetActive( false );
		}
		
		// The rotated scale lets a 90° turn about z swap width and height before Abs drops the
		// sign.
		Vector3 realScale = buttonImg.transform.rotation*buttonImg.transform.lossyScale;
		Vector3 realPosition = buttonImg.transform.position - GUIRoot.instance.guiView.transform.position;
		float width = Mathf.Abs(realScale.x*scaleFactor);
		float height = Mathf.Abs(realScale.y*scaleFactor);
		float justX = realPosition.x-width*0.5f- GUIRoot.instance.guiViewXOffset;
		// Adding half the height and subtracting the whole leaves y at the centre minus half the
		// height: centre 100, height 40, factor 1, offset 0 gives 80.
		float justY = (realPosition.y)*GUIRoot.instance.heightFactor+height*0.5f-height- GUIRoot.instance.guiViewYOffset;

		buttonRect = new Rect(justX, justY, width, height);
		
		mySFX = GUIRoot.instance.GetUISFXAudio();
		StartCoroutine( CheckLoop() );
	
	}
	
	private void OnEnable(){
		
		// Restarts the loop only after OnDisable cleared isRunning; the first enable comes before
		// Start, which launches the loop itself.
		if(isRunning == false && GUIRoot.instance){
			Vector3 realScale = buttonImg.transform.rotation*buttonImg.transform.lossyScale;
			
			float width = Mathf.Abs(realScale.x*scaleFactor);
			float height = Mathf.Abs(realScale.y*scaleFactor);	
			
			height *= GUIRoot.instance.heightFactor;
			
			float justX = buttonImg.transform.position.x-width*0.5f - GUIRoot.instance.guiViewXOffset;
			float justY = buttonImg.transform.position.y*GUIRoot.instance.heightFactor+height*0.5f-height - GUIRoot.instance.guiViewYOffset;

			buttonRect = new Rect(justX, justY, width, height);
			
			ProcessSelection();
				
			mySFX = GUIRoot.instance.GetUISFXAudio();			
			
			StartCoroutine( CheckLoop() );
		}
	}
	
	private void OnDisable(){
		isRunning = false;
		// Refreshes the images once more so they match the selection after the loop stops.
		ProcessSelection();
	}
	
	IEnumerator CheckLoop(){
		
		// Evens the counters so a press left unreleased at disable does not block the next
		// PressButton.
		pressCount = releaseCount;
		isTouch = false;
		touchKeepInside = false;
		isClicked = false;
		pressed = false;
		isRunning = true;
			
		// Runs until OnDisable, rebuilding buttonRect each frame from the image's current scale
		// and position.
		while( isRunning ){
			Vector3 scale = (buttonImg.transform.rotation)*buttonImg.transform.lossyScale;
			
			buttonRect.width = Mathf.Abs(scale.x*scaleFactor);
			buttonRect.height = Mathf.Abs(scale.y*scaleFactor);
			
			buttonRect.x = buttonImg.transform.position.x - buttonRect.width*0.5f - GUIRoot.instance.guiViewXOffset;
			buttonRect.y = buttonImg.transform.position.y - buttonRect.height*0.5f - GUIRoot.instance.guiViewYOffset;
			
			CheckPress();
						
			// While the button is active, the selection state rather than pressed decides which
			// image is visible.
			if(isActive){
				ProcessSelection();
			}else{
				buttonImg.SetActive( false );
				
				if(selectedImg != null)
					selectedImg.SetActive( false );
			}
				
			yield return null;
		}
	}
	
	public override Rect GetButtonRect(){

		return buttonRect;
	}
	
	public override void PressButton (){
		pressed = true;

		// Only the first press after a release counts and plays a sound: counts 0/0 become 1/0,
		// and repeats leave them there.
		if(pressCount == releaseCount){
			pressCount++;
			
			
			if(clickOnSound && mySFX){
				mySFX.PlayOneShot( clickOnSound );
			}
		}
	}
	
	public override void ReleaseButton (){
		pressed = false;
		if(releaseCount < pressCount){
			releaseCount++;

			if(clickOffSound && mySFX){
				mySFX.PlayOneShot( clickOffSound );
			}
		}
	}
	
	private void CheckPress(){
		
		if(Input.GetKey(assignedKey) || Input.GetKey(secondaryKey)){

			if(!pressed) PressButton();
			
		}else if(Input.GetMouseButton(0)){

			// Viewport coordinates from 0 to 1 are scaled by GUIRoot's width and screenHeight into
			// buttonRect's units.
			inputPosition = GUIRoot.instance.guiView.ScreenToViewportPoint(GroundInput.inputPosition);
			inputPosition.x *= GUIRoot.instance.width; 
			inputPosition.y *= GUIRoot.instance.screenHeight; 


			if(buttonRect.Contains( inputPosition )){
				
				// Set only on a contact's first frame, so a drag that slides in from outside never
				// clicks.
				if(isTouch == false ) touchKeepInside = true;
				
				if(isToggle == false && !pressed) PressButton();
				
			}else{
				touchKeepInside = false;
				
				if(isToggle == false && pressed) ReleaseButton();
			}
					
			isTouch = true;

		}else{
			isTouch = false;
			// The contact began inside and never left, so its release counts as a click.
			if( touchKeepInside ) {
				isClicked = true;
				clickCount++;
				if(clickSound && mySFX){
						mySFX.PlayOneShot( clickSound );
				}
				
				if(isToggle == true){
					if(pressed) ReleaseButton();
					else PressButton();
				}
			}
			
			touchKeepInside = false;
			
			if(isToggle == false && pressed) ReleaseButton();
		}

	}

	
	
	public virtual void Activate(){
		isActive = true;
	}
	
	public virtual void Deactivate(){
		isActive = false;
	}
	
	/// <summary>
	/// Returns true once per click and then clears the flag.
	/// </summary>
	public override bool IsClicked(){
		
		if( isClicked ){
			isClicked = false;
			return true;
		}
			
		return false;
	}
	
	public override bool IsPressed(){
		// False while deactivated, even if pressed is set.
		return isActive && pressed;
	}
	
	public virtual bool IsActive(){
		return isActive;
	}
}
