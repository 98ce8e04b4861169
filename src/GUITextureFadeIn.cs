/*
 * Fades the GUI texture from transparent to opaque over duration seconds, pausing while the
 * texture is disabled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
public class GUITextureFadeIn : MonoBehaviour
{
	private Color guiColor;
	public float duration = 1f;
	
	// Use this for initialization
	void Start()
	{
		guiColor = guiTexture.color;
		
		StartCoroutine(FadeIn());
	}
	
	IEnumerator FadeIn()
	{
		while (!guiTexture.enabled)
			yield return null;
		
		float time = 0;
		float phase = 0;
		
		while (time < duration)
		{
			while (!guiTexture.enabled)
				yield return null;
			
			guiColor.a = Mathf.Lerp(0, 1f, phase);
			guiTexture.color = guiColor;
			
			// Phase uses the time from before this step, so alpha lags one frame: 0.25 s steps
			// over 1 s give 0, 0, 0.25, 0.5, then 1.
			phase = time / duration;
			time += Time.deltaTime;
			
			yield return null;
		}
			
		guiColor.a = 1f;
		guiTexture.color = guiColor;
	}
}
