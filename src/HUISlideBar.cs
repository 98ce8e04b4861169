/*
 * Handles dragging a horizontal slider. A drag counts only if its first contact lands within
 * radius of the end tip. After that, the horizontal movement since that contact, divided by the
 * fill width, changes value. UpdateSlide clamps value, passes it to guage, and moves both the
 * guage and the end tip left of their full positions by fullWidth × (1 − value). iPhone builds
 * read the first touch and other platforms the left mouse button, and only the mouse branch plays
 * grabOffSound when a grab ends.
 */
using UnityEngine;

[AddComponentMenu("HUI/HUI Slide Bar")]
public class HUISlideBar : MonoBehaviour
{
	public HUISetUV endTip;
	public HUISetUV guageFill;
	public HUIGuageHorizontal guage;
	
	private float fullWidth;
	
	[Range (0f,1f)]
	public float value;
	
	public float radius = 30; 
	
	private Vector3 endTipPosition;
	private Vector3 endTipFullPosition;
	
	private bool touch;
	private bool grab;
	
	private Vector2 tipCenter;
	private Vector2 touchPosition;
	private Vector2 touchStartPosition;
	
	private float touchStartValue;
	
	private float distanceFromTip;
	
	private bool isInitialized;
	private AudioSource mySFX;
	public AudioClip grabOffSound;
	
	private Vector3 guagePosition;		// X position will be invariant
	
	void Awake(){
	
		if(!endTip)
			Debug.LogError(gameObject + " : HUISlideBar : endTip is null.");
		
		if(!guageFill)		
			Debug.LogError(gameObject + " : HUISlideBar : guageFill is null.");
			
		if(!guage)
			Debug.LogError(gameObject + " : HUISlideBar : guage is null.");
			
		touch = false;
		grab = false;
		isInitialized = false;
		// Taken in Awake, before any UpdateSlide moves the guage, as its full-value position.
		guagePosition = guage.transform.position;
	}
	// Use this for initialization
	void Start ()
	{	
		// The fill's world width is how far the tip travels between value 1 and 0; the tip's
		// starting position stands for value 1.
		fullWidth = guageFill.transform.lossyScale.x;
		endTipFullPosition = endTip.transform.position;
		Debug.Log ("endTipFullPosition = " + endTipFullPosition);
		endTipPosition = endTipFullPosition;
		
		tipCenter = new Vector2();
		tipCenter.x = endTipPosition.x;
		tipCenter.y = endTipPosition.y;
	
		distanceFromTip = 0;
		
		isInitialized = true;
		
		mySFX = GUIRoot.instance.GetUISFXAudio();
		
		UpdateSlide();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Application.platform  == RuntimePlatform.IPhonePlayer){
	
			if ( Input.touchCount > 0 ) {
			
				Touch firstTouch = Input.GetTouch(0);
			
				touchPosition = firstTouch.position;
				touchPosition.x += GUIRoot.instance.guiViewXOffset;
				touchPosition.y += GUIRoot.instance.guiViewYOffset;
			
				if(!touch){
					touch = true;
					touchStartPosition = touchPosition;
					touchStartValue = value;
					
					// Both Vector2 values widen to Vector3 with z 0, so this is the plain 2D
					// distance.
					distanceFromTip = Vector3.Distance(touchPosition, tipCenter);
					
					if(distanceFromTip < radius) grab = true;
					else grab = false;
				
				}else if(grab){
					
					float delta = touchStartPosition.x-touchPosition.x;
				
					// Example: fullWidth 200, starting value 1, dragged 50 units left gives delta
					// 50 and value 0.75.
					value = touchStartValue - delta/fullWidth;
					UpdateSlide();
				}

			}else{
				
				touch = false;
				grab = false;
			}
		}else{
			if(Input.GetMouseButton(0)){
			
				touchPosition = Input.mousePosition;
				touchPosition.x += GUIRoot.instance.guiViewXOffset;
				touchPosition.y += GUIRoot.instance.guiViewYOffset;
				
				if(!touch){
					touch = true;
					touchStartPosition = touchPosition;
					touchStartValue = value;
					
					distanceFromTip = Vector3.Distance(touchPosition, tipCenter);
					
					if(distanceFromTip < radius) grab = true;
					else grab = false;

				}else if(grab){
					float delta = touchStartPosition.x-touchPosition.x;
				
					value = touchStartValue - delta/fullWidth;
					UpdateSlide();
				}
			}else{
				if(grab && grabOffSound && mySFX){
					mySFX.PlayOneShot( grabOffSound );
				}
				
				touch = false;
				grab = false;
			}
		
		}
		
	}
	
	public void UpdateSlide(){
		
		// Calls made before Start would use an unset fullWidth, so they are ignored.
		if(!isInitialized)
			return;
			
		value = Mathf.Clamp(value, 0f, 1f);
	
		
		guage.SetAndUpdate(value);
		
		
		Vector3 guagePosition = this.guagePosition;
		float delta = 1f-value;
		
		// With value 0.75 and fullWidth 200, the guage and the tip both sit 50 units left of their
		// full positions.
		guagePosition.x -= fullWidth*delta;
		
		guage.transform.position = guagePosition;
		
		endTipPosition.x = endTipFullPosition.x - fullWidth*delta;
		
		endTip.transform.position = endTipPosition;
		
		// Keeps the grab circle centred on the tip's new position.
		tipCenter.x = endTipPosition.x;
		tipCenter.y = endTipPosition.y;
			
	}
}
