using UnityEngine;

public class DeactiveOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The object stays active through Awake and hides itself at its first Start.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
