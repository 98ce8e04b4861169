/*
 * Spins the object about the direction of initialAngularVelocity at its magnitude in degrees per
 * second; for example, (0, 90, 0) gives a quarter turn per second about local Y.
 */
using UnityEngine;
using System.Collections;

public class SimpleRotator : MonoBehaviour
{
	public Vector3 initialAngularVelocity;
	private Vector3 axis;
	private float speed;
	
	// Use this for initialization
	void Start()
	{
		axis = initialAngularVelocity.normalized;
		speed = initialAngularVelocity.magnitude;
		enabled = false;
		StartCoroutine(RotationUpdate());
	}
	
	IEnumerator RotationUpdate()
	{
		while (true)
		{
			transform.Rotate(axis, speed * Time.deltaTime);
			yield return null;
		}
	}
}
