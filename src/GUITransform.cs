using UnityEngine;

public class GUITransform : MonoBehaviour {

	public Transform		myParent;
	
	// Use this for initialization
	void Start () {
		// patch model
		transform.parent = myParent;
		// Runs once: it reparents, moves to the world origin, sets unit local scale, then disables
		// itself.
		transform.position = Vector3.zero;
		transform.localScale = new Vector3(1,1,1);
		
		enabled = false;
	}
}
