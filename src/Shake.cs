/*
 * Shakes the object's local rotation or local position along the chosen axes with a decaying sine,
 * run as a coroutine. Every public entry point ends in the five-argument ShakeIt, which will not
 * start a shake while isShaking is set, so only one runs at a time.
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour
{
	public bool shakeNow = false;
	public float amplitude = 2f;
	public float attenuationSpeed = 35f;
	public float phaseSpeed = 65f; // PI is resolution 180 degree
	public float phaseOffset = 0; // In case of y, z axis shake, it's x axis shake.
	public float duration = 0.3f;
	public float period = 0.02f;
	
	public bool rotationWay = true; // or transform.position
	
	public bool x_axis = true;
	public bool y_axis = false;
	public bool z_axis = false;
	
	private bool isShaking = false;
	
	// Use this for initialization
	void Start ()
	{
		isShaking = false;
		// The component starts disabled, so Update only polls shakeNow after something enables it;
		// shake coroutines run either way.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (shakeNow)
		{
			ShakeIt(amplitude, attenuationSpeed, phaseSpeed, phaseOffset, duration);
			shakeNow = false;
		}
	}
	
	public void ShakeIt()
	{
		if (!isShaking)
			ShakeIt(amplitude, attenuationSpeed, phaseSpeed, phaseOffset, duration);
	}
	
	public void ShakeX()
	{
		if (!isShaking)
		{
			// This axis choice stays set after the shake, so later ShakeIt calls use it too.
			x_axis = true; y_axis = false; z_axis = false;
			ShakeIt(amplitude, attenuationSpeed, phaseSpeed, phaseOffset, duration);
		}
	}

	public void ShakeY()
	{
		if (!isShaking)
		{
			x_axis = false; y_axis = true; z_axis = false;
			ShakeIt(amplitude, attenuationSpeed, phaseSpeed, phaseOffset, duration);
		}
	}	
	
	public void ShakeZ()
	{
		if (!isShaking)
		{
			x_axis = false; y_axis = false; z_axis = true;
			ShakeIt(amplitude, attenuationSpeed, phaseSpeed, phaseOffset, duration);
		}
	}	
	
	public void ShakeIt(float maxAmplitude, float attenuationSpeed, float phaseSpeed, float phaseOffset, float duration)
	{
		if (!isShaking)
			StartCoroutine( ShakeItNow(maxAmplitude, attenuationSpeed, phaseSpeed, phaseOffset, duration));
	}

	IEnumerator ShakeItNow(float maxAmplitude, float attenuationSpeed, float phaseSpeed, float phaseOffset, float duration)
	{
		// StartCoroutine runs this up to the first yield before it returns, so the flag is set
		// before the caller's next ShakeIt check.
		isShaking = true;

		if (rotationWay)
		{
			// Rotation mode always shakes around the identity rotation and returns to it,
			// discarding any earlier local rotation.
			transform.localRotation = Quaternion.identity;
			
			Vector3 originalRotation = transform.localRotation.eulerAngles;
			Vector3 delta = new Vector3(0, 0, 0); // hope it works

			float phase = 0f;
			while (phase < duration)
			{
				// The sine is divided by a growing term: with the defaults at phase 0.02, 2 *
				// sin(1.3) / (0.7 + 1) is about 1.13 degrees.
				if (x_axis) delta.x = maxAmplitude * Mathf.Sin(phaseSpeed * phase + phaseOffset) / (attenuationSpeed * phase + 1f);
				if (y_axis) delta.y = maxAmplitude * Mathf.Sin(phaseSpeed * phase + phaseOffset) / (attenuationSpeed * phase + 1f);
				if (z_axis) delta.z = maxAmplitude * Mathf.Sin(phaseSpeed * phase + phaseOffset) / (attenuationSpeed * phase + 1f);

				transform.localRotation = Quaternion.Euler(originalRotation + delta);
				yield return new WaitForSeconds(period);
				// Phase advances by period rather than by real elapsed time, so the defaults give
				// about 15 steps of 0.02 s.
				phase += period;
			}
			
			transform.localRotation = Quaternion.identity;
		}
		else
		{
			
			Vector3 originalPosition = transform.localPosition;
			Vector3 delta = new Vector3(0, 0, 0); // hope it works

			float phase = 0f;
			while (phase < duration)
			{
				if (x_axis) delta.x = maxAmplitude * Mathf.Sin(phaseSpeed * phase + phaseOffset) / (attenuationSpeed * phase + 1f);
				if (y_axis) delta.y = maxAmplitude * Mathf.Sin(phaseSpeed * phase + phaseOffset) / (attenuationSpeed * phase + 1f);
				if (z_axis) delta.z = maxAmplitude * Mathf.Sin(phaseSpeed * phase + phaseOffset) / (attenuationSpeed * phase + 1f);

				transform.localPosition = originalPosition + delta;
				yield return new WaitForSeconds(period);
				phase += period;
			}
			
			transform.localPosition = originalPosition;
		}
			
		isShaking = false;
	}
}
