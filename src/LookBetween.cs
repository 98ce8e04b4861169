using UnityEngine;

public class LookBetween : MonoBehaviour
{
	public Transform target1;
	public Transform target2;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (target1 && target2)
		{
			// Aims at the midpoint of both targets, in LateUpdate so their moves made this frame
			// are included.
			transform.LookAt(.5f * (target1.transform.position + target2.transform.position));
		}
	}
}
