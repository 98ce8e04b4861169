using UnityEngine;

/// Cut movement of specified axis
public class PositionFixer : MonoBehaviour
{
	public bool x = true;
	public bool y = true;
	public bool z = true;
	
	Vector3 originalPosition;
	
	// Use this for initialization
	void Start()
	{
		originalPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Axes set true are locked to the local position from Start, and false axes move freely.
		// Running in LateUpdate catches moves made in other scripts' Update.
		Vector3 v = originalPosition;
		
		if (!x)
			v.x = transform.localPosition.x;
		if (!y)
			v.y = transform.localPosition.y;
		if (!z)
			v.z = transform.localPosition.z;
		
		transform.localPosition = v;
	}
}
