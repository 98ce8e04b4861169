/*
 * Spawns a trail effect under the pointer while a mouse button is held and moves it with the
 * pointer each frame. On release it leaves the effect to fade before destroying it.
 */
using UnityEngine;

public class DragTrail : MonoBehaviour 
{
	public Camera orthoCamera;
    public GameObject trailEffet;
	public GameObject trail;
    public ParticleSystem trailParticle;
    public TrailRenderer trailRenderer;
	public Vector3 screenPosition;
	public bool isTouch;

	public float size = 0.05f;
	void Start () 
	{
		isTouch = false;
	}
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButton(0) || Input.GetMouseButton(1))//for mouse 
		{
			screenPosition = orthoCamera.ScreenToWorldPoint(GroundInput.inputPosition);
			// z is forced to 1 so every trail point lies on one plane.
			screenPosition.z=1;
			// Only the first frame of a press creates the effect; later frames just reposition it.
			if(isTouch==false) // only first drag
			{
				isTouch=true;
				trail = (MonoBehaviour.Instantiate(trailEffet, screenPosition, Quaternion.identity) as GameObject);
				trail.transform.parent = transform;

                trailParticle = trail.GetComponent<ParticleSystem>();
                trailRenderer = trail.GetComponent<TrailRenderer>();
                if(trailParticle)
                    trailParticle.enableEmission = true;
                
            }
            else
            {
				trail.transform.position = screenPosition;
            }
		}
		else if(isTouch)
		{
			isTouch=false;
            if(trail)
            {
                // The delay equals the particles' start lifetime so particles already emitted can
                // finish; without a particle system the trail is removed at once.
                Destroy(trail, trailParticle ? trailParticle.startLifetime : 0f);
                trail=null;
            }
		}
	}
}
