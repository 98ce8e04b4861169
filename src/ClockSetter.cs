/*
 * Feeds the material's _Clock shader property the time since level load, scaled by speed, every
 * frame.
 */
using UnityEngine;

public class ClockSetter : MonoBehaviour {

	public float speed = 1.0f;
	private MeshFilter meshFilter;

	// Use this for initialization
	void Start () {

	}

	void Update()
	{
		renderer.material.SetFloat("_Clock", Time.timeSinceLevelLoad*speed );
	}
}
