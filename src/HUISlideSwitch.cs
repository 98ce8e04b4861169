using UnityEngine;

[AddComponentMenu("HUI/HUI Slide Switch")]
public class HUISlideSwitch : MonoBehaviour {
	
	public TransformSwitch tip;
	public float width = 50f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
