/*
 * Keeps one camera copying another every frame, and offers static helpers that blend two cameras'
 * pose, field of view, depth and viewport into a third.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class CameraSynch : MonoBehaviour
{
	public Camera targetCamera;	
	
	// Use this for initialization
	void Start()
	{
		StartCoroutine( SynchLoop() );
	}

	IEnumerator SynchLoop()
	{
		while (true)
		{
			// Yielding first means the copy starts on the frame after Start and then repeats once
			// per frame.
			yield return null;
			
			if (targetCamera)
			{
				camera.fieldOfView = targetCamera.fieldOfView;
				camera.rect = targetCamera.rect;
				transform.rotation = targetCamera.transform.rotation;
				transform.position = targetCamera.transform.position;
				camera.enabled = targetCamera.enabled; // auto disable when target camera turns off
			}
		}
	}
}

public class CameraWork : MonoBehaviour
{
	// Original camera setting value will be lost!
	static public void Lerp(Camera source, Camera from, Camera to, float phase)
	{		
		// Vector3, Quaternion and Mathf Lerp all clamp phase to 0..1, so a phase outside that
		// range never extrapolates.
		source.transform.position = Vector3.Lerp(from.transform.position, to.transform.position, phase);
		source.transform.rotation = Quaternion.Lerp(from.transform.rotation, to.transform.rotation, phase);
		source.fieldOfView = Mathf.Lerp(from.fieldOfView, to.fieldOfView, phase);
		source.depth = Mathf.Lerp(from.depth, to.depth, phase);
		source.rect = RectLerp(from.rect, to.rect, phase);
	}
	
	/// <summary>
	/// Each viewport component is interpolated and clamped to 0..1, then width and height are cut
	/// so the rect ends inside the screen: x 0.8 with width 0.6 becomes width 0.2.
	/// </summary>
	static public Rect RectLerp(Rect from, Rect to, float phase)
	{
		Rect rect = from;
		phase = Mathf.Clamp(phase, 0f, 1f);
		
		float delta = to.x - from.x;
		rect.x = Mathf.Clamp(from.x + delta * phase, 0f, 1f);
		delta = to.y - from.y;
		rect.y = Mathf.Clamp(from.y + delta * phase, 0f, 1f);
		delta = to.width - from.width;
		rect.width = Mathf.Clamp(from.width + delta * phase, 0f, 1f);
		delta = to.height - from.height;
		rect.height = Mathf.Clamp(from.height + delta * phase, 0f, 1f);
		
		if (rect.x + rect.width > 1f)
			rect.width = 1f - rect.x;
		if (rect.y + rect.height > 1f)
			rect.height = 1f - rect.y;

		return rect;
	}
}
