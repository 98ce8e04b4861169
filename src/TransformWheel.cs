using UnityEngine;

// this script is for the wheel option changer
public class TransformWheel : MonoBehaviour {
	public float sleepSpeed = 2f;
	public float phase;		//how many lerps need to do
	public Transform[] transforms; //all GOs to show
	public bool grab;
	public bool slip;
	public bool havingTarget;
	
	public int targetIndex;
	public int currentIndex;
	
	// cache away the position, rotation, and scale of the transforms
    Vector3[] position;
    Quaternion[] rotation;
    Vector3[] size;
	
	// for click sounds when element changed
	public float previousPhase;
	public float phaseSpeed;
    public AudioClip clickSound;
	public int previousIndex = 0;
	
	AudioSource mySFX;
	
	void Start() {
        // count the number of transforms we'll interpolate
        int n = transforms.Length;
		
		// cache away their initial positions, rotations, and scales
		position = new Vector3[n];
        rotation = new Quaternion[n];
        size = new Vector3[n];
        for (int i = 0; i < n; i++) {
			// cache away this transform's current position, rotation, and scale
            position[i] = transforms[i].position;
            rotation[i] = transforms[i].rotation;
            size[i] = transforms[i].localScale;
        }
		
		previousPhase = 0f;
		
		grab = false;
		slip = false;
		
		mySFX = GUIRoot.instance.GetUISFXAudio();
	}
	
	void FixedUpdate () {

		// figure out possible index
		currentIndex = Mathf.RoundToInt(phase);
		
		// for click sounds
		// for click sounds when element changed
		if (previousIndex != currentIndex){
			previousIndex = currentIndex;
			
			if (clickSound && mySFX){
				mySFX.PlayOneShot(clickSound);
			}
		}
		
		// this is for slow sleeping
		if (havingTarget)
		{
			// A target takes priority over grab and slip. Lerp by speed times delta time eases
			// ever closer to the target without landing exactly on it.
			phase = Mathf.Lerp(phase, targetIndex, sleepSpeed*Time.deltaTime);
		}
		else if(!grab && !slip)
		{
			// With no target and nothing holding the wheel, it settles onto the nearest slot.
			phase = Mathf.Lerp(phase, currentIndex, sleepSpeed*Time.deltaTime);
		}
		
		
		// for phase speed and click sound
		phaseSpeed = (phase - previousPhase)/Time.fixedDeltaTime;
		
        // if the "phase" has changed then we need to interpolate the positions,
        // rotations, and scale of the transforms between where they were at
        // the last "phase" and where they should be at the next "phase"
        if (previousPhase != phase) {
            UpdateTransforms();
            previousPhase = phase;
        }
	}
	
	public void SetIndex(int index) {
		phase = index;
		UpdateTransforms();
		// Keeping previousPhase in step stops FixedUpdate from reapplying the same pose.
		previousPhase = phase;
	}
	
	public void UpdateTransforms() {
		// get the transform count as a local variable
        int n = transforms.Length;
		
		// extract the integer part of our phase and get the fractional part
        float phaseInt = Mathf.FloorToInt(phase);
        float phaseFrac = phase - phaseInt;

        // update all transforms (this should be a nice iteration, depending
        // on your phase calculations you should not have to mod the phase with
        // the total number of transforms, or check to ensure the starting and
        // ending phases are positive and within the number of transforms)
        for (int i = 0; i < n; i++) {
            // Each transform moves from slot start toward slot end. E.g. n=5, phase=-1.3: floor
            // -2, so for i=0 start=-2%5=-2, which wraps to 3, and end=-1, which wraps to 4.
            int start = (i + (int)phaseInt) % n;
            int end = (i + (int)phaseInt + 1) % n;

            // % doesn't wrap negative numbers properly so we have to do some things
            if (start < 0) start += n;
            if (end < 0) end += n;

            // Slots are the poses cached in Start, so at phase 2.25 transform 0 sits a quarter of
            // the way from pose 2 to pose 3.
            transforms[i].position = Vector3.Lerp(position[start], position[end], phaseFrac);
            transforms[i].localScale = Vector3.Lerp(size[start], size[end], phaseFrac);
            transforms[i].rotation = Quaternion.Lerp(rotation[start], rotation[end], phaseFrac);
        }
	}
}
