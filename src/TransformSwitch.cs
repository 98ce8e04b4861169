/*
 * Moves, rotates and scales the object between an on pose and an off pose, either instantly or
 * through an eased coroutine. On the first Update it records both poses from the on and off
 * transforms, with on defaulting to itself. It then places the object at the pose that onStarted
 * picks, starts a switch if isOn disagrees, and disables itself.
 */
using UnityEngine;
using System.Collections;

public class TransformSwitch : MonoBehaviour
{
	public Transform on = null;
	public Transform off = null;
	
	public bool onStarted = false;
	
	public float speed = 1f;
	public float acceleration = 2f;
	
	public bool isSwitching = false;
	public bool isOn = true;
	
	public bool debugOnOff = false;
	
	/// <summary>
	/// Each On or Off call bumps this id; a running switch whose captured id no longer matches
	/// stops, so the newest switch wins.
	/// </summary>
	private int switchingId = 0;
	
	private Vector3 onPosition;
	private Quaternion onRotation;
	private Vector3 offPosition;
	private Quaternion offRotation;
	private Vector3 offSize;
	private Vector3 onSize;
		
	private bool onOffFlag = false;
	
	bool isFirst = true;
	
	// Use this for initialization
	void Start()
	{
		isFirst = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (isFirst)
		{
			isSwitching = false;
			onOffFlag = false;
			
			if (on == null)
				on = transform;
		
			// With a parent, positions are stored as offsets from the parent in its rotated frame,
			// rotations relative to it, and scale comes from localScale; without one, world values
			// are used. Either way, they are later applied as local values.
			if (transform.parent != null)
			{
				Quaternion toParent = Quaternion.Inverse(transform.parent.rotation);
				onPosition = toParent * (on.position - transform.parent.position);
				onRotation = toParent * on.rotation;
				offPosition = toParent * (off.position - transform.parent.position);
				offRotation = toParent * off.rotation;
				
				onSize = on.localScale;
				offSize = off.localScale;
			}
			else // no parent
			{
				onPosition = on.position;
				onRotation = on.rotation;
				offPosition = off.position;
				offRotation = off.rotation;
				
				onSize = on.lossyScale;
				offSize = off.lossyScale;
			}
						
			if (!onStarted)
			{
				onOffFlag = false;
				transform.localPosition = offPosition;
				transform.localRotation = offRotation;
				transform.localScale = offSize;
				if (isOn)
					StartCoroutine( SwitchTransform(true));
			}
			else
			{
				onOffFlag = true;
				transform.localPosition = onPosition;
				transform.localRotation = onRotation;
				transform.localScale = onSize;
				if (!isOn)
					StartCoroutine( SwitchTransform(false));
			}
		
			switchingId = 0;
			
			// Update does not run again unless the component is re-enabled; after that, toggling
			// debugOnOff in the inspector calls On or Off.
			enabled = false;
			
			debugOnOff = onOffFlag;
			
			isFirst = false;
		}
		
		if (debugOnOff != onOffFlag)
		{
			if (debugOnOff)
			{
				On();
			}
			else
			{
				Off();
			}
			debugOnOff = onOffFlag;
		}
	}
	
	public void Show()
	{
		onOffFlag = true;
		transform.localPosition = onPosition;
		transform.localRotation = onRotation;
		transform.localScale = onSize;
		isOn = true;
	}
	
	public void Hide()
	{
		onOffFlag = false;
		transform.localPosition = offPosition;
		transform.localRotation = offRotation;
		transform.localScale = offSize;
		isOn = false;
	}

	public void On()
	{
		// Does nothing when already on or heading on, because each switch coroutine sets onOffFlag
		// to its target one frame after it starts.
		if (!onOffFlag)
		{
			switchingId++;
			isSwitching = true;		
			StartCoroutine( SwitchTransform(true));
		}
	}
	
	public void Off()
	{
		if (onOffFlag)
		{
			switchingId++;
			isSwitching = true;		
			StartCoroutine( SwitchTransform(false));
		}
	}
	
	public void Set(float phase)
	{
		// Does nothing before the first Update, because the poses are not yet recorded.
		if (!isFirst)
		{
			transform.localPosition = Vector3.Lerp(offPosition, onPosition, phase);
			transform.localScale = Vector3.Lerp(offSize, onSize, phase);
			transform.localRotation = Quaternion.Lerp(offRotation, onRotation, phase);
		}
	}
	
	IEnumerator SwitchTransform(bool onOff)
	{
		// The id is read after one frame's wait, so it matches whatever switchingId holds at that
		// moment.
		yield return null;
		
		int myID = switchingId;
		
		float phase = 0f;

		onOffFlag = onOff;

		// The switch starts from the current pose, so an interrupted switch continues from
		// wherever the previous one stopped.
		Vector3 originalPosition = transform.localPosition;
		Vector3 originalSize = transform.localScale;
		Quaternion originalRotation = transform.localRotation;

		Vector3 targetPosition;
		Quaternion targetRotation;
		Vector3 targetSize;

		if (onOff)
		{
			targetPosition = onPosition;	
			targetRotation = onRotation;
			targetSize = onSize;
		}
		else
		{
			targetPosition = offPosition;	
			targetRotation = offRotation;
			targetSize = offSize;
		}

		while (true)
		{
			if (myID != switchingId) // Other switching-task is started.
			{
				break;
			}
			isSwitching = true;		
			// Raising phase to the power acceleration eases the motion in: with acceleration 2,
			// phase 0.5 covers a quarter of the way. Phase can pass 1 on the last step, but these
			// Lerps clamp it, so the pose ends exactly on the target.
			transform.localPosition = Vector3.Lerp(originalPosition, targetPosition, Mathf.Pow(phase, acceleration));
			transform.localScale = Vector3.Lerp(originalSize, targetSize, Mathf.Pow(phase, acceleration));
			transform.localRotation = Quaternion.Lerp(originalRotation, targetRotation, Mathf.Pow(phase, acceleration));

			// With speed 1, a switch takes about one second regardless of frame rate.
			if (phase < 1f)
				phase += speed * Time.deltaTime;
			else
				break;
			
			yield return null;
		}
			
		isOn = onOff;	
		isSwitching = false;
	}
}
