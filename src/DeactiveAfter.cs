/*
 * Deactivates its game object time seconds after each activation, and restarts the countdown every
 * time it is enabled.
 */
using UnityEngine;
using System.Collections;

public class DeactiveAfter : MonoBehaviour
{
	
	public float time = 0.0f;

	void OnEnable()
	{
		StartCoroutine( DeactiveMeAfter(time));
	}
	
	IEnumerator DeactiveMeAfter(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.SetActive(false);
	}
}
