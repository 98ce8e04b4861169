using UnityEngine;

public class SetActiveAfterAnimationPlaying : MonoBehaviour
{
	public string animationName = null;
	public float time = 0;
	public float length = 0; // length at Start()
	public GameObject activeTarget = null;
	public GameObject deactiveTarget = null;
	
	// Use this for initialization
	void Start()
	{
		// Requires an Animation component that has a default clip.
		animationName = animation.clip.name;
		length = animation.clip.length;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		// This also fires if the animation has not started yet. While a deactiveTarget is set, the
		// component stays enabled and reapplies every frame.
		if (!animation.isPlaying)
		{
			if (activeTarget != null)
				activeTarget.SetActive(true);
	
			if (deactiveTarget != null)
				deactiveTarget.SetActive(false);
			else
				enabled = false;
		}
	}
}
