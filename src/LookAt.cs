using UnityEngine;

public class LookAt : MonoBehaviour
{
	public Transform target = null;
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		if (target != null)
		{
			// Uses world up; with no target, the rotation is left unchanged.
			transform.LookAt(target.position);
		}
	}
}
