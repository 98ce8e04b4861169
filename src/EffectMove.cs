/*
 * Slides its object along a screen axis at speed units per second, with the direction chosen by
 * SetMove from a combat direction.
 */
using UnityEngine;

public class EffectMove : MonoBehaviour 
{
	public float 			speed = 5f;
	private Move 			effectMove = null;
	private Vector3 		direction;
	private delegate void 	Move();
	void Start () 
	{
		effectMove = new Move(noMove);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Runs every frame, but direction stays zero, so nothing moves, until SetMove receives one
		// of the four handled directions.
		moveDirectly();
	}

	public void SetMove(int _direction)
	{
		// Reset first so only one axis is ever set; any unhandled value leaves the object still.
		direction = Vector3.zero;
		switch(_direction)
		{
			case (int)eCOMBAT_DIR.COMBAT_DIR_LEFT:
			direction.x = -1;
			effectMove = new Move(moveDirectly);
			break;

			case (int)eCOMBAT_DIR.COMBAT_DIR_RIGHT:
			direction.x = 1;
			effectMove = new Move(moveDirectly);
			break;

			case (int)eCOMBAT_DIR.COMBAT_DIR_BOTTOM:
			direction.y = -1;
			effectMove = new Move(moveDirectly);
			break;

			case (int)eCOMBAT_DIR.COMBAT_DIR_TOP:
			direction.y = 1;
			effectMove = new Move(moveDirectly);
			break;
		}
	}

	void noMove()
	{
		
	}

	void moveDirectly()
	{
		transform.Translate(direction * Time.deltaTime * speed);
	}
}
