using UnityEngine;

public class RotationSynch : MonoBehaviour
{
	public Transform target;
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (target)
		{
			transform.rotation = target.rotation;
		}
		else
		{
			// Once the target is lost, the component disables itself and must be re-enabled after
			// a new target is assigned.
			this.enabled = false;
		}
	}
}
