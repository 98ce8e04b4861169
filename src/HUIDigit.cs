/*
 * Shows one decimal digit by flipping between objects, where number[d] is the object for digit d.
 * A change rotates the old object away and the new one into place about the x axis. Start shows
 * number[0] facing the same way as this object and parks the rest hidden, turned 180° about x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("HUI/HUI Digit")]
[RequireComponent(typeof(GUITexture))]

public class HUIDigit : MonoBehaviour
{
	public int digit;
	
	public GameObject[] number;
	
	public float speed;
	
	private int current;
	private int previous;
	
	private Quaternion flipped;
	
	void Start(){
		digit = 0;
		previous = 0;
		number[0].SetActive(true);
		number[0].transform.position = transform.position;
		number[0].transform.rotation = transform.rotation;
		
		flipped = Quaternion.Euler(transform.rotation.eulerAngles.x+180, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
		
		for(int i = 1; i < number.Length; i++){
			number[i].transform.position = transform.position;
			number[i].transform.rotation = flipped;
			number[i].SetActive(false);
		}
		
		enabled = false;
	}

	public float getWidth(){
	
		return guiTexture.texture.width;
	}
	
	public float getHeight(){
		return guiTexture.texture.height;
	}
	
	public void Show(int digit){
		
		
		// Anything outside 0 to 9 shows 0, so number needs at least ten entries.
		if(digit < 0 || digit > 9)
			digit = 0;
		
		// A call with the digit already shown does nothing.
		if(this.digit != digit){
		
			// A flip still running leaves its old digit shown; hide it before it is forgotten.
			if(previous != this.digit)
				number[previous].SetActive(false);
			previous = this.digit;
			this.digit = digit;
			
			number[digit].transform.rotation = flipped;
			number[digit].SetActive(true);
			
			StartCoroutine(Flip());
		}
	}
	
	public void hide(){
			guiTexture.texture = null;
	}
	
	public int getDigit(){
		return digit;
	}
	
	IEnumerator Flip(){
		float phase = 0f;
		
		// Phase grows by speed × deltaTime per fixed step, so speed 2 takes about half a second;
		// speed must be positive for the loop to end.
		while(phase <= 1f){
			
			number[previous].transform.rotation = Quaternion.Lerp(transform.rotation, flipped, phase);
			number[digit].transform.rotation = Quaternion.Lerp(flipped, transform.rotation, phase);
			
			phase +=speed* Time.deltaTime;
			
			yield return new WaitForFixedUpdate();
		}
		
		// Snaps the new digit fully face-on and hides the old one, since the last lerp can stop
		// short of phase 1.
		number[digit].transform.rotation = transform.rotation;
		number[previous].SetActive(false);
	}
}
