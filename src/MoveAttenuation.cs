using UnityEngine;

/// Cut movement of specified axis
/// Moves attenuationSpeed*original moves
public class MoveAttenuation : MonoBehaviour
{
	public bool x = true;
	public bool y = true;
	public bool z = true;
	public float attenuation = 0.5f;
	
	Vector3 originalPosition;
	
	// Use this for initialization
	void Start()
	{
		originalPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// Axes flagged true are pinned to the start position, while the others keep only
		// attenuation times their movement since Start. With attenuation 0.5, a move of +4 leaves
		// +2, and because the scaled result feeds the next frame, the scaling repeats every frame.
		Vector3 v = originalPosition;
		
		if (!x)
			v.x = originalPosition.x + (transform.localPosition.x - originalPosition.x) * attenuation;
		if (!y)
			v.y = originalPosition.y + (transform.localPosition.y - originalPosition.y) * attenuation;
		if (!z)
			v.z = originalPosition.z + (transform.localPosition.z - originalPosition.z) * attenuation;
		
		transform.localPosition = v;
	}
}
