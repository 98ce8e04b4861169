using UnityEngine;

public class DestroyAfter : MonoBehaviour
{
	public float timeToLive = 0.5f;

	// Use this for initialization
	void Start ()
	{
		Destroy(gameObject, timeToLive);
		// Destruction is already scheduled, so the component needs no further updates.
		enabled = false;
	}
}
