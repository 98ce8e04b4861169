/*
 * Fades the GUI texture from opaque to transparent and then disables it. The fade starts in Start
 * when fadeOutWhenAwake is set, or whenever StartFadeOut is called.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(GUITexture))]
public class GUITextureFadeOut : MonoBehaviour
{	
	private Color guiColor;
	public bool fadeOutWhenAwake = false;
	public float duration = 1f;
	
	// Use this for initialization
	void Start()
	{
		if (fadeOutWhenAwake)
			StartFadeOut();
	}

	public void StartFadeOut()
	{
		Debug.Log("StartFadeOut");
		guiColor = guiTexture.color;
		StartCoroutine(FadeOut());
	}
	
	IEnumerator FadeOut()
	{
		while (!guiTexture.enabled)
			yield return null;
		
		float time = 0;
		float phase = 0;
		
		while (time < duration)
		{
			while (!guiTexture.enabled)
				yield return null;
				
			guiColor.a = Mathf.Lerp(1f, 0, phase);
			guiTexture.color = guiColor;
			
			phase = time / duration;
			time += Time.deltaTime;
			
			yield return null;
		}
			
		guiTexture.enabled = false;
		// Alpha goes back to 1 after disabling, so re-enabling the texture shows it fully opaque.
		guiColor.a = 1f;
		guiTexture.color = guiColor;
	}
}
