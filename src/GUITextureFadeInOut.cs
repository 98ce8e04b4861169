/*
 * After an optional delay, fades the GUI texture in to maxAlpha, holds it for duration seconds,
 * fades it out and then disables it; both fades pause while the texture is disabled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
public class GUITextureFadeInOut : MonoBehaviour
{
	private Color guiColor;
	public float fadeInDuration = 0.5f;
	public float duration = 0.5f;
	public float fadeOutDuration = 0.5f;
	public float maxAlpha = 1f;
	public float delay = 0;
	
	// Use this for initialization
	void Start()
	{
		guiColor = guiTexture.color;
		guiColor.a = 0;
		guiTexture.color = guiColor;
		
		StartCoroutine(FadeInAndOut());
	}
	
	IEnumerator FadeInAndOut()
	{
		if (0<delay)
			yield return new WaitForSeconds(delay);
		
		while (!guiTexture.enabled)
			yield return null;
		
		float time = 0;
		float phase = 0;
		
		while (time < fadeInDuration)
		{
			while (!guiTexture.enabled)
				yield return null;
			
			guiColor.a = Mathf.Lerp(0f, maxAlpha, phase);
			// Squaring the alpha eases the fade: at phase 0.5 with maxAlpha 1, alpha is 0.25
			// rather than 0.5.
			guiColor.a *= guiColor.a;
			guiTexture.color = guiColor;
			
			phase = time / fadeInDuration;
			time += Time.deltaTime;
			
			yield return null;
		}
			
		guiColor.a = maxAlpha;
		guiTexture.color = guiColor;
		
		// The hold does not check whether the texture is enabled.
		yield return new WaitForSeconds(duration);
		
		time = 0;
		phase = 0;
		
		while (time < fadeOutDuration)
		{
			while (!guiTexture.enabled)
				yield return null;
			
			guiColor.a = Mathf.Lerp(maxAlpha, 0f, phase);
			guiColor.a *= guiColor.a;
			guiTexture.color = guiColor;
			
			phase = time / fadeOutDuration;
			time += Time.deltaTime;
			
			yield return null;
		}
			
		// Disabling the texture and zeroing alpha leave it hidden once the fade ends.
		guiTexture.enabled = false;
		guiColor.a = 0;
		guiTexture.color = guiColor;
	}
}
