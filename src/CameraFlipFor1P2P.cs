/*
 * Mirrors the object across its parent's YZ plane by negating its local X position and its local
 * yaw, either when Flip is called or once the flipNow inspector flag is ticked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraFlipFor1P2P : MonoBehaviour
{
	public bool flipNow;
	
	// Use this for initialization
	void Start()
	{
		flipNow = false;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (flipNow)
		{
			flipNow = false;
			Flip();
		}
	}
	
	
	public void Flip()
	{
		Vector3 position = transform.localPosition;
		position.x = -position.x;
		transform.localPosition = position;
		
		Vector3 eulerAngle = transform.localRotation.eulerAngles;
		transform.localRotation = Quaternion.Euler(eulerAngle.x, -eulerAngle.y, eulerAngle.z);
	}
}
