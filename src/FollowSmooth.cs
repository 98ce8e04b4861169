using UnityEngine;

public class FollowSmooth : MonoBehaviour
{
	public Transform target;
	public float damp = 5f;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Covers a damp*deltaTime fraction of the remaining distance each frame, so a fraction of
		// 1 or more snaps straight onto the target.
		transform.position = Vector3.Lerp(transform.position, target.position, damp * Time.deltaTime);
	}
}
