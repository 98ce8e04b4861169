using UnityEngine;

/// <summary>
/// The main camera's battle shot: while isBattle it takes the camera to view with field of view fov,
/// looking between attacker and defender at targetHeight; otherwise ChessCameraControl moves it.
/// </summary>
public class BattleCameraControl : MonoBehaviour {
	public Vector3 view;
	public float fov = 45f;
	public float targetHeight = 1f;
	public Transform attacker;
	public Transform defender;
	public bool isBattle;
	
	void LateUpdate()
	{
		if(!isBattle)
			return;
		
		transform.position = view;
		camera.fieldOfView = fov;
		if(attacker && defender)
			transform.LookAt((attacker.position + defender.position) * 0.5f + Vector3.up * targetHeight);
	}
}
