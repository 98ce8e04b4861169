/*
 * Flickers a set of logo GUITextures and then leaves the first one fully shown. After a 0.3 s
 * delay, each frame hands every logo a random share of a total alpha of 1, for the time given by
 * Start. Then all logos are cleared and logos[0] is set to opaque.
 */
using UnityEngine;
using System.Collections;

public class LogoAnimator : MonoBehaviour {

	public GUITexture[] logos;
	
	public bool showing;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(UpdateLogo(2f));	//time delta
	}

	IEnumerator UpdateLogo(float time){
		
		yield return new WaitForSeconds(0.3f);
		
		int length = logos.Length;
		Color tmpColor = new Color(1f, 1f, 1f, 1f);
		showing = true;
		
		//clear all color
		tmpColor.a = 0f;
		for(int i = 0; i < length; i++){
			logos[i].color = tmpColor;
		}
		
		while(time > 0f){
			
			float alpha = 1f;
			for(int i = 0; i < length; i++){
				// The shares never add up to more than 1. If the first draw is 0.6, the second
				// logo draws from [0, 0.4], and so on.
				float phase = Random.Range(0f, alpha);
				alpha -= phase;
				
				tmpColor.a = phase;
				logos[i].color = tmpColor;
			}
			time -= Time.deltaTime;
			yield return null;
		}
		
		//clear all color
		tmpColor.a = 0f;
		for(int i = 0; i < length; i++){
			logos[i].color = tmpColor;
		}
		
		tmpColor.a = 1f;
		logos[0].color = tmpColor;
		
		
	}
	
}
