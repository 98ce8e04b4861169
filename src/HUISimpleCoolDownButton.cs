/*
 * Turns an HUIButton into a one-shot action. A press while the button is active sets
 * buttonPressed, deactivates the button and starts a cool-down that steps through the
 * coolUpAnimation frames. The button becomes active again at the end only if coolDownActive is
 * set; Activate sets it and Deactivate clears it.
 */
using UnityEngine;
using System.Collections;

[SelectionBase]
[AddComponentMenu("HUI/HUI Simple Cool Down Button")]
public class HUISimpleCoolDownButton : HUIButton
{
	public bool coolDownActive;
	public GameObject [] coolUpAnimation;
	
	public float coolTime = 1f;
	public float timeSlice;
	private int currentIndex;
	
	public bool buttonPressed;

	private void Awake(){
		coolDownActive = false;
		buttonPressed = false;
		isActive = true;
	}
	

	protected override void Start ()
	{
	
		base.Start();
		// For example, coolTime 1 with four frames shows each frame for 0.25 seconds.
		if(coolUpAnimation.Length > 0)
			timeSlice = coolTime/coolUpAnimation.Length;
		else
			timeSlice = coolTime;
		
		
		int animationCount = coolUpAnimation.Length;
		
		if(animationCount > 0)
			coolUpAnimation[0].SetActive(true);
		for(int i = 1; i < animationCount ; i++)
			coolUpAnimation[i].SetActive(false);
			

	}

	public override void PressButton ()
	{
		
		if( isActive ){
			base.PressButton();
			isActive = false;
		
			buttonPressed = true;
		
			StartCoroutine( CoolDownCheck() );
		}else{
			base.PressButton();	
		}
	}
	
	public IEnumerator CoolDownCheck(){

		yield return 0; // wait first frame until the button is completely released
		yield return new WaitForFixedUpdate();
		yield return 0;
		
		// Releasing after the short wait clears the pressed graphics before the cool-down frames
		// start.
		ReleaseButton();
		
		currentIndex = 0;
		int count = coolUpAnimation.Length;
		
		// Each pass shows only frame currentIndex and then waits one slice, so the whole cool-down
		// lasts about coolTime.
		for(int i = 0 ; i < count ; i++){
		
			for(int j = 0; j < count; j++){
				if(currentIndex == j)
					coolUpAnimation[j].SetActive(true);
				else
					coolUpAnimation[j].SetActive(false);
			}
			
			yield return new WaitForSeconds(timeSlice);
			currentIndex++;
		}

		if(count > 0)
			coolUpAnimation[0].SetActive(true);
		for(int j = 1; j < count; j++)
			coolUpAnimation[j].SetActive(false);

		
		ReleaseButton();
		
		// A Deactivate during the cool-down keeps the button inactive.
		if( coolDownActive ) isActive = true;
		
	}
	
	
	public override void Activate(){
		isActive = true;
		coolDownActive = true;
		buttonPressed = false;
		
		// ACTIONBUTTON_FIX
		if( pressed ) ReleaseButton();
	}
	
	public override void Deactivate(){
		coolDownActive = false;
		isActive = false;
		buttonPressed = false;
	}
	
	/// <summary>
	/// Consumes the flag: true once per accepted press, then false.
	/// </summary>
	public override bool IsPressed(){
		
		bool wasPressed = buttonPressed;
		buttonPressed = false;
		
		return wasPressed;
	}
	

}
