using UnityEngine;

public class DestroyOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes this object and its children at the end of the current frame.
		Destroy(gameObject);
	}
}
