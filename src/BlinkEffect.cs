using UnityEngine;
using System.Collections;

/// <summary>
/// Toggles the renderer forever: hidden 0.35 s, shown 0.6 s, a 0.95 s cycle.
/// </summary>
public class BlinkEffect : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		StartCoroutine("Blink");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	IEnumerator Blink()
	{
		while(true)
		{
			renderer.enabled = false;
			yield return new WaitForSeconds(0.35f);
			renderer.enabled = true;
			yield return new WaitForSeconds(0.6f);
		}
	}
}
