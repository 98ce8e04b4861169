/*
 * Holds joystick x, y and strength values, which Start resets to zero.
 */
using UnityEngine;

public class AnalogJoyStick : MonoBehaviour {
	
	public float x;
	public float y;
	public float strength;
	
	virtual protected void Start () {
		x = 0.0f;
		y = 0.0f;
		strength = 0.0f;
	}
}
