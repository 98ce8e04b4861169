/*
 * Shows a fill level from 0 to 1 by sliding guageTarget's main texture sideways, using offset x =
 * 1 − guage, so 0.25 gives 0.75. An optional guageSmoothTarget trails behind using previousGuage.
 * A coroutine eases previousGuage toward guage every updatePeriod seconds, while SetAndUpdate
 * snaps both at once.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("HUI/HUI Guage Horizontal")]
public class HUIGuageHorizontal : MonoBehaviour
{	
	public Transform guageTarget;
	public Transform guageSmoothTarget;
	
	private float originalX;

	[Range(0.0f, 1.0f)]
	public float guage = 1; // 1 : Full, 0 : Empty

	public float speed = 5;
	public float updatePeriod = 0.05f;
	public float previousGuage;
	
	void Start(){
		guage = Mathf.Clamp(guage, 0f, 1f);
		previousGuage = guage;
		
		Vector2 guageOffset = new Vector2 (1-guage,0);
		guageTarget.renderer.material.SetTextureOffset("_MainTex", guageOffset);
		
		if(guageSmoothTarget){
			guageOffset.x = 1- previousGuage;			
			guageSmoothTarget.renderer.material.SetTextureOffset("_MainTex", guageOffset);
		}
		
		StartCoroutine(UpdateGuage());
	}
	
	public void SetAndUpdate(float value){
		guage = Mathf.Clamp(value, 0f, 1f);
		previousGuage = guage;
		
		Vector2 guageOffset = new Vector2 (1-guage,0);
		guageTarget.renderer.material.SetTextureOffset("_MainTex", guageOffset);
		
		if(guageSmoothTarget){
			guageOffset.x = 1- previousGuage;			
			guageSmoothTarget.renderer.material.SetTextureOffset("_MainTex", guageOffset);
		}
		
	}
	
	// The loop outlives a disable, so the gauge follows its value again once re-enabled.
	IEnumerator UpdateGuage(){
		while(true){
			// Does no work while disabled or once the trailing value has caught up.
			if(enabled && guage != previousGuage){
				guage = Mathf.Clamp(guage, 0f ,1f);
				
				// Each step closes updatePeriod × speed of the gap, 0.05 × 5 = 0.25 by default; a
				// product of 1 or more snaps straight to guage.
				previousGuage = Mathf.Lerp(previousGuage, guage, updatePeriod*speed);
		
				Vector2 guageOffset = new Vector2 (1-guage,0);
				guageTarget.renderer.material.SetTextureOffset("_MainTex", guageOffset);
		
				if(guageSmoothTarget){
					guageOffset.x = 1- previousGuage;			
					guageSmoothTarget.renderer.material.SetTextureOffset("_MainTex", guageOffset);
				}

			}
			
			yield return new WaitForSeconds(updatePeriod);
		}
	}
}
