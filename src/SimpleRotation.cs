using UnityEngine;

public class SimpleRotation : MonoBehaviour {

	public Vector3	rotation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// rotation is in degrees per second per axis, applied in local space.
		transform.Rotate( rotation * Time.deltaTime );
	}
}
