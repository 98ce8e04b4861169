/*
 * Turns the object toward a fixed world point, or straight away from it when sign is false. In
 * play mode it aims once in Start; in edit mode it aims every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtPosition : MonoBehaviour
{
	public Vector3 target;
	public Vector3 tmpTarget;
	public bool sign = true;
	
	// Use this for initialization
	void Start()
	{
		Vector3 diff = transform.position - target;
		tmpTarget = target;
		if (!sign)
			tmpTarget = transform.position + diff;
		
		transform.LookAt(tmpTarget, Vector3.up);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!Application.isPlaying)
		{
			Vector3 diff = transform.position - target;
			tmpTarget = target;
			if (!sign)
				tmpTarget = transform.position + diff;
			
			transform.LookAt(tmpTarget, Vector3.up);
		}
		else
		{
			enabled = false;
		}
	}
}
