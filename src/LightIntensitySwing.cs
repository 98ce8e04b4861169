using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightIntensitySwing : MonoBehaviour
{
	public float speed = 1f;
	public float amplitude = 1f;
	private float originalIntensity;
		
	// Use this for initialization
	void Start()
	{
		originalIntensity = light.intensity;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Intensity swings between original minus and plus amplitude with a period of 2π/speed
		// seconds, about 6.28 s for speed 1. Using time since level load keeps all lights in step.
		light.intensity = originalIntensity + Mathf.Sin(Time.timeSinceLevelLoad*speed) * amplitude;
	}
}
