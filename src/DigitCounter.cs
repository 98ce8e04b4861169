/*
 * Builds a row of copies of digit prefabs showing an integer, all under a fresh Anchor child. In
 * the editor, Update redraws when countForDebug changes and ten prefabs are set; in play mode it
 * disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DigitCounter : MonoBehaviour {

	public int			countForDebug;
	public GameObject[]	digit;
	public float		space = 1.0f;
	public bool			leftAlign = true;
	public GameObject	anchor;
	private int			previousCount;

	// Use this for initialization
	void Awake () {
		countForDebug = 0;
		// -1 makes the first SetNumber call with any non-negative value redraw.
		previousCount = -1;
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.isPlaying) {
			enabled = false;
			return;
		}

		if ( ( digit.Length == 10 ) && ( countForDebug != previousCount ) ){
			SetNumber (countForDebug);
		}
	}

	public void SetNumber(int value){
		if (previousCount == value)
			return;

		countForDebug = value;
		previousCount = value;

		string	source;
		char[]	array;
		int		index;
		int		length;

		Vector3		position;

		source = value + "";
		array = source.ToCharArray ();

		position = transform.position;

		// The old digits go with their shared anchor; edit mode needs DestroyImmediate.
		if( anchor != null ){
			if( !Application.isPlaying ){
				DestroyImmediate(anchor);
			}else{
				Destroy(anchor);
			}
		}

		anchor = new GameObject ("Anchor");
		anchor.transform.parent = transform;

		float	move = 0.0f;
		
		for(length = array.Length, index = 0; index < length; index ++){
			// A minus sign gives a negative num and is skipped.
			int num = array[index] - '0';

			if( (num >= 0) &&  (num < digit.Length) ){
				float	delta;

				// Half a width before and after each digit: with scale x 2 and space 1, the digit
				// is centered 1 along and the next starts 2 along.
				delta = digit[num].transform.localScale.x * 0.5f * space;
				position.x += delta;
				move += delta;
				// make digit 1 at center position

				GameObject	ins;
					
				ins = (GameObject)Instantiate(digit[num], position, transform.rotation);

				delta = ins.transform.localScale.x * 0.5f * space;
				position.x += delta;
				move += delta;

				ins.transform.parent = anchor.transform;
			}
		}

		// move is the total row width, so this shift right-aligns the row.
		if (!leftAlign) {
			Vector3 p = anchor.transform.position;
			p.x -= move;
			anchor.transform.position = p;
		}
	}
}
