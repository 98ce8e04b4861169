/*
 * Builds a gesture the player must trace, animates drawing it, then checks pointer input against
 * it. InitSetting measures the orthographic view and lays out vertices for gestureType as
 * fractions of that view around the object; combo strokes are laid out by TriggerMultiGesture
 * instead. Update runs two swappable delegates: drawGesture grows two line renderers vertex by
 * vertex, dropping a trigger box at each, and inputDelegate, once drawing ends, advances through
 * the vertices in order as the pointer nears each. Finishing runs successHandler, which either
 * flashes and destroys the object or, for combos, replays the path with a lasting trail.
 */
using UnityEngine;

/// <summary>
/// Combo layouts used by TriggerMultiGesture; TYPE_NONE marks a standalone gesture, whose boxes
/// stay active and whose input starts as soon as drawing ends.
/// </summary>
public enum MELEE_COMBO
{
	TYPE_NONE = -1,
	TYPE0,
	TYPE1,
	TYPE2,
	TYPE3,
	MAX
}

public class GestureHandler : MonoBehaviour 
{
    private delegate void DrawGesture();
    private delegate void SuccessHandler();
    private delegate void InputHandler();
	/// <summary>
	/// These delegates form the state machine: Update calls drawGesture then inputDelegate each
	/// frame, and methods replace them to move to the next phase.
	/// </summary>
	private SuccessHandler 		successHandler;
	private DrawGesture			drawGesture;
	private InputHandler 		inputDelegate;
	private GestureCallback 	endCallback;
	private GestureCallback 	successCallback;
	private Camera 				gestureCamera;
	
	public GESTURE_TYPE 		gestureType;
	private int 				vertexCount;
	[SerializeField]
	private LineRenderer 		lineRenderer;
	private LineRenderer 		lineRenderer2;
	private Transform 			backGround;
	private Vector3 			targetScale;
	private Vector3 			currentPos;
	private Vector3 			targetPos;
	public  Material 			lineMaterial;
	public  Material 			trailerMaterial;
	/// <summary>
	/// renderTerminalIdx is the vertex being drawn to, while currentGestureOrder is the next vertex
	/// the player must reach; both start at 0 and only increase.
	/// </summary>
	private int					renderTerminalIdx = 0;
	private float				max_ray_distance;
	/// <summary>
	/// Allocated only by the combo layouts; holds that stroke's hidden trigger boxes until
	/// TurnOnInput shows them.
	/// </summary>
	private BoxCollider[] 		colliderSet;
	private Vector3[]			renderTerminal;
	private int					currentGestureOrder = 0;
	private MELEE_COMBO			comboType = MELEE_COMBO.TYPE_NONE;
	private Vector3				colliderSizeVector;
	private float 				horizontalSize;
	private float 				verticalSize;
	public GameObject 			colliderIndicator;

	private float 				inputRadius;
	private GameObject 			trailer;
	private GameObject 			gestureTrailer;

	//Oneshot Indicator
	private bool 				oneShot;
	//EffectScript
	private GlowEffect 			effectScript;
	
	void Awake()
	{
		currentGestureOrder = 0;
		renderTerminalIdx = 0;
		colliderSizeVector.x = 200;
		colliderSizeVector.y = 200;
		colliderSizeVector.z = 200;
		drawGesture = new DrawGesture(drawNothing);
		inputDelegate = new InputHandler(inputNothing);
		endCallback = new GestureCallback(callBackNothing);
		successHandler = new SuccessHandler(successEffect_StandAlone);
		// Hit radius in pixels, 7% of screen width: 134.4 px on a 1920-wide screen.
		inputRadius = Screen.width*0.07f;
	}
	
	void Start () 
	{
	}

	/// <summary>
	/// Must run before any layout. The sizes are the full view in world units, e.g.
	/// orthographicSize 540 and aspect 16:9 give 1080 by 1920; TriggerMultiGesture depends on them
	/// too.
	/// </summary>
	public void InitSetting(Camera _cam)
	{
		gestureCamera = _cam;
		max_ray_distance = gestureCamera.farClipPlane;
		verticalSize = gestureCamera.orthographicSize*2;
		horizontalSize = verticalSize*gestureCamera.aspect;
		initVariable();
	}

	// Update is called once per frame
	void Update () 
	{
		drawGesture();
		inputDelegate();
	}

	void drawNothing(){}
	void callBackNothing(){}

	/// <summary>
	/// Runs for a single frame: sets the background to the full view size, then hands over to line
	/// drawing.
	/// </summary>
	void scaleUp()
	{
		backGround.localScale = targetScale;
		drawGesture = new DrawGesture(moveTerminal);
	}

	void moveTerminal()
	{
		// A lerp factor of 14 times deltaTime closes most of the gap within a few frames; writing
		// this point at the current index is what makes the line appear to extend.
		currentPos = Vector3.Lerp(currentPos, targetPos, Time.deltaTime*14);
		lineRenderer.SetPosition(renderTerminalIdx,currentPos);
		lineRenderer2.SetPosition(renderTerminalIdx,currentPos);

		// Within 1 world unit the vertex counts as reached; makeCollider then snaps to it exactly.
		if((currentPos - targetPos).sqrMagnitude<1)
			makeCollider();
	}

	void moveSuccessGestureTerminal()
	{
		// Replays the stroke by easing the lasting trail from the first vertex toward the last; on
		// arrival it marks the end with an indicator and stops drawing.
		gestureTrailer.transform.localPosition = Vector3.Lerp(gestureTrailer.transform.localPosition, renderTerminal[vertexCount-1],Time.deltaTime*14);
		if((gestureTrailer.transform.localPosition - renderTerminal[vertexCount-1]).sqrMagnitude<1)
		{
			makeColliderIndicator(renderTerminal[vertexCount-1]);
			drawGesture = new DrawGesture(drawNothing);
		}
	}

	void makeCollider()
	{
		
		// Also called by initLineRender for vertex 0, so every vertex gets a box, including the
		// starting one.
		currentPos = renderTerminal[renderTerminalIdx];
		GameObject _c = new GameObject("InvisibleButton");
		_c.transform.position = currentPos;
		_c.transform.parent = transform;
		// A trigger box 200 units per side, tagged with its vertex index through GestureOrderCtrl.
		BoxCollider _box = _c.AddComponent<BoxCollider>();
		_box.isTrigger = true;
		_box.size = colliderSizeVector;
		
		// Combo boxes start inactive and are recorded so TurnOnInput can reveal them together
		// later.
		if(comboType != MELEE_COMBO.TYPE_NONE)
		{
			_box.gameObject.SetActive(false);
			colliderSet[renderTerminalIdx] = _box;
		}

		GestureOrderCtrl _ctrl = _c.AddComponent<GestureOrderCtrl>();
		_ctrl.SetGestureOrder(renderTerminalIdx);

		// Advance to the next vertex; after the last one, report drawing finished, create the
		// input trail and stop drawing. Only standalone gestures start listening to input here.
		if(++renderTerminalIdx < vertexCount)
		{
			targetPos = renderTerminal[renderTerminalIdx];
		}

		else 
		{
			endCallback();
			makeTrailer();
			drawGesture = new DrawGesture(drawNothing);
			if(comboType==MELEE_COMBO.TYPE_NONE)
				inputDelegate = new InputHandler(inputHandler);
		}
	}

	void makeTrailer()
	{
		// Short-lived trail (0.35 s) that follows the pointer while the player traces.
		trailer = new GameObject("InputTrailer");
		trailer.layer = GlobalDictionary.LAYER_UI;

		TrailRenderer _render = trailer.AddComponent<TrailRenderer>();
		_render.startWidth = 100;
		_render.endWidth = 100;
		_render.time = 0.35f;
		_render.sharedMaterial = trailerMaterial;
		trailer.transform.parent = transform;
		trailer.transform.localPosition = transform.position;
	}

	void makeGestureTrailer()
	{
		gestureTrailer = new GameObject("GestureTrailer");
		gestureTrailer.layer = GlobalDictionary.LAYER_UI;

		TrailRenderer _render = gestureTrailer.AddComponent<TrailRenderer>();
		_render.startWidth = 100;
		_render.endWidth = 100;
		// Infinite time keeps every point of this trail visible, so the whole replayed stroke
		// stays on screen.
		_render.time = float.PositiveInfinity;
		_render.sharedMaterial = trailerMaterial;
		gestureTrailer.transform.parent = transform;
		gestureTrailer.transform.localPosition = renderTerminal[0];
	}

	void moveTrailer(Vector3 _pos)
	{
		Vector3 _input = gestureCamera.ScreenToWorldPoint(_pos);
		_input.z = 1;
		trailer.transform.localPosition = _input;
	}

	void makeColliderIndicator(Vector3 _pos)
	{
		GameObject _c = MonoBehaviour.Instantiate(colliderIndicator, _pos, Quaternion.Euler(90.0f,0.0f,0.0f)) as GameObject;
		_c.transform.parent = transform;
	}

	void inputNothing()
	{
	}

	void inputHandler()
	{
		sPenInputHandler();
	}

	void sPenInputHandler()
	{
		// Only while the left mouse button is held does the pointer move the trailer and count
		// toward the gesture.
		if(Input.GetMouseButton(0))
		{
			moveTrailer(GroundInput.inputPosition);
			confirmCollision(GroundInput.inputPosition);
		}
	}

	void touchInputHandler()
	{
		// Uses the first touch only, and only in its Moved phase; the trailer follows
		// GroundInput.inputPosition while hit testing uses the touch position.
		if(Input.touchCount <= 0)
			return;
		if(Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			moveTrailer(GroundInput.inputPosition);
			confirmCollision(Input.GetTouch(0).position);
		}
	}

	void confirmCollision(Vector3 _pos)
	{
		// Tests only the next expected vertex, projected to screen space, so vertices must be hit
		// in order; passing near a later one first counts for nothing.
		if(Vector3.Distance(_pos, gestureCamera.WorldToScreenPoint(renderTerminal[currentGestureOrder])) < inputRadius) 
		//need input around the collider. can move some way from its center
		{
			currentGestureOrder++;
			// Both success handlers switch input off, since currentGestureOrder now equals
			// vertexCount and another check would read past the end of renderTerminal.
			if(currentGestureOrder == vertexCount)
			{
				successHandler();
			}
		}	
	}

	void successEffect_MultiGesture()
	{
		inputDelegate = new InputHandler(inputNothing);
		makeGestureTrailer();
		makeColliderIndicator(renderTerminal[0]);
		drawGesture = new DrawGesture(moveSuccessGestureTerminal);
		// successCallback is set only by SetDrawFinishCallback, so that must have been called
		// before a combo is completed.
		successCallback();
	}

	/// <summary>
	/// Replaces whatever drawGesture is running, including the replay; oneShot lets the flash fire
	/// once while the delegate keeps being called each frame.
	/// </summary>
	public void TriggerGlowUp()
	{
		drawGesture = new DrawGesture(doGlowUp_MultiGesture);
		oneShot = true;
	}

	void successEffect_StandAlone()
	{
		// Reports success to the MultiGestureHandler on the same object; the flash and the
		// object's destruction happen on the next Update through drawGesture.
		GetComponent<MultiGestureHandler>().SetGestureSuccess();
		inputDelegate = new InputHandler(inputNothing);
		drawGesture = new DrawGesture(doGlowUp_StandAlone);
	}

	void doGlowUp_StandAlone()
	{
		if(GlobalDictionary.instance.whiteFlash)
			Instantiate(GlobalDictionary.instance.whiteFlash);
		 Debug.Log("whiteFlash made!!");
        Destroy(effectScript);
        Destroy(gameObject);
    }
    
    void doGlowUp_MultiGesture()
    {
		if(oneShot==false)
			return; 
		if(GlobalDictionary.instance.whiteFlash)
			Instantiate(GlobalDictionary.instance.whiteFlash);
		 Debug.Log("whiteFlash made!!");
       		Destroy(effectScript);
		oneShot = false;
    }
	
	void initVariable()
	{
		// MELEE_MULTI lays out nothing here, since its vertices come from TriggerMultiGesture.
		// Ranger layouts begin with scaleUp; melee ones draw at once.
		switch(gestureType)
		{
			case GESTURE_TYPE.RANGER_STAR :
				initRangerStar();
				break;
			case GESTURE_TYPE.RANGER_SQUARE :
				initRangerCross();
				break;
			case GESTURE_TYPE.RANGER_RIBBON :
				initRangerRibbon();
	            break;
	        case GESTURE_TYPE.MELEE_LEFT :
				initMeleeLeft();
				break;
			case GESTURE_TYPE.MELEE_RIGHT :
				initMeleeRight();
				break;
			case GESTURE_TYPE.MELEE_MULTI :
				break;
		}	
	}
	
	void initRangerStar()
	{
		backGround = transform.Find ("BackGround");
		targetScale.x = horizontalSize;
		targetScale.y = verticalSize;
		targetScale.z = 0;
		
		// Six vertices with the first and last equal, so the traced path closes. With a 1080 by
		// 1920 view, vertex 0 sits 324 units above the centre.
		vertexCount = 6;
		renderTerminal = new Vector3[vertexCount];
		renderTerminal[0] = transform.position;
		renderTerminal[0].y += verticalSize*0.3f;
		renderTerminal[1] = transform.position;
		renderTerminal[1].x -= horizontalSize*0.1f;
		renderTerminal[1].y -= verticalSize*0.2f;
		renderTerminal[2] = transform.position;
		renderTerminal[2].x += horizontalSize*0.15f;
		renderTerminal[2].y += verticalSize*0.1f;
		renderTerminal[3] = transform.position;
		renderTerminal[3].x -= horizontalSize*0.15f;
		renderTerminal[3].y += verticalSize*0.1f;
		renderTerminal[4] = transform.position;
		renderTerminal[4].x += horizontalSize*0.1f;
		renderTerminal[4].y -= verticalSize*0.2f;
		renderTerminal[5] = transform.position;
		renderTerminal[5].y += verticalSize*0.3f;

		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		renderTerminal[2].z = 1;
		renderTerminal[3].z = 1;
		renderTerminal[4].z = 1;
		renderTerminal[5].z = 1;

		drawGesture = new DrawGesture(scaleUp);
		initLineRender();
	}
	
	void initRangerCross()
	{
		backGround = transform.Find ("BackGround");
		targetScale.x = horizontalSize;
		targetScale.y = verticalSize;
		targetScale.z = 0;
		
		// Five vertices, 0.2 of the height above and below the centre and 0.15 of the width to
		// each side, closing at the top.
		vertexCount = 5;
		renderTerminal = new Vector3[vertexCount];
		renderTerminal[0] = transform.position;
		renderTerminal[0].y += verticalSize*0.2f;
		renderTerminal[1] = transform.position;
		renderTerminal[1].x -= horizontalSize*0.15f;
		renderTerminal[2] = transform.position;
		renderTerminal[2].y -= verticalSize*0.2f;
		renderTerminal[3] = transform.position;
		renderTerminal[3].x += horizontalSize*0.15f;
		renderTerminal[4] = transform.position;
		renderTerminal[4].y += verticalSize*0.2f;
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		renderTerminal[2].z = 1;
		renderTerminal[3].z = 1;
		renderTerminal[4].z = 1;
		
		drawGesture = new DrawGesture(scaleUp);
		initLineRender();
	}
	
	void initRangerRibbon()
	{
		backGround = transform.Find ("BackGround");
		targetScale.x = horizontalSize;
		targetScale.y = verticalSize;
		targetScale.z = 0;
		
		// Five vertices that start and end low on opposite sides, passing through the top.
		vertexCount = 5;
		renderTerminal = new Vector3[vertexCount];
		renderTerminal[0] = transform.position;
		renderTerminal[0].x += horizontalSize*0.15f;
		renderTerminal[0].y -= verticalSize*0.2f;
		renderTerminal[1] = transform.position;
		renderTerminal[1].x -= horizontalSize*0.15f;
		renderTerminal[1].y += verticalSize*0.1f;
		renderTerminal[2] = transform.position;
		renderTerminal[2].y += verticalSize*0.2f;
		renderTerminal[3] = transform.position;
		renderTerminal[3].x += horizontalSize*0.15f;
		renderTerminal[3].y += verticalSize*0.1f;
		renderTerminal[4] = transform.position;
		renderTerminal[4].x -= horizontalSize*0.15f;
		renderTerminal[4].y -= verticalSize*0.2f;
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		renderTerminal[2].z = 1;
		renderTerminal[3].z = 1;
		renderTerminal[4].z = 1;
		drawGesture = new DrawGesture(scaleUp);
		initLineRender();
	}

	void initMeleeLeft()
	{
		// Three vertices from upper right through the centre to lower left, at 0.3 of the width
		// and 0.2 of the height, with no background scaling.
		vertexCount = 3;
		renderTerminal = new Vector3[vertexCount];
		renderTerminal[0] = transform.position;
		renderTerminal[0].x += horizontalSize*0.3f;
		renderTerminal[0].y += verticalSize*0.2f;
		renderTerminal[1] = transform.position;
		renderTerminal[2] = transform.position;
		renderTerminal[2].x -= horizontalSize*0.3f;
		renderTerminal[2].y -= verticalSize*0.2f;
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		renderTerminal[2].z = 1;
		drawGesture = new DrawGesture(moveTerminal);
		initLineRender();
	}

	void initMeleeRight()
	{
		// Mirror of initMeleeLeft: upper left through the centre to lower right.
		vertexCount = 3;
		renderTerminal = new Vector3[vertexCount];
		renderTerminal[0] = transform.position;
		renderTerminal[0].x -= horizontalSize*0.3f;
		renderTerminal[0].y += verticalSize*0.2f;
		renderTerminal[1] = transform.position;
		renderTerminal[2] = transform.position;
		renderTerminal[2].x += horizontalSize*0.3f;
		renderTerminal[2].y -= verticalSize*0.2f;
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		renderTerminal[2].z = 1;
		drawGesture = new DrawGesture(moveTerminal);
		initLineRender();
	}


	void initMeleeType0(int _idx)
	{
		// Each combo stroke has two vertices picked by _idx; an index the switch does not handle
		// leaves both at the world origin with z set to 1.
		vertexCount = 2;
		colliderSet = new BoxCollider[vertexCount];
		renderTerminal = new Vector3[vertexCount];
		switch(_idx)
		{
		case 0:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x += horizontalSize*0.15f;
			renderTerminal[0].y += verticalSize*0.25f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x -= horizontalSize*0.2f;
			renderTerminal[1].y += verticalSize*0.1f;
			break;
		case 1:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x -= horizontalSize*0.15f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x += horizontalSize*0.2f;
			renderTerminal[1].y -= verticalSize*0.15f;
			break;
		case 2:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x += horizontalSize*0.1f;
			renderTerminal[0].y -= verticalSize*0.2f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x -= horizontalSize*0.2f;
			renderTerminal[1].y -= verticalSize*0.3f;
			break;
		}
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		// Combos switch success to the replay effect instead of destroying the object.
		successHandler = new SuccessHandler(successEffect_MultiGesture);
		drawGesture = new DrawGesture(moveTerminal);
	}

	void initMeleeType1(int _idx)
	{
		vertexCount = 2;
		colliderSet = new BoxCollider[vertexCount];
		renderTerminal = new Vector3[vertexCount];
		// Only indices 0 and 1 are laid out for this type.
		switch(_idx)
		{
			case 0:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x += horizontalSize*0.2f;
			renderTerminal[0].y += verticalSize*0.25f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x -= horizontalSize*0.25f;
			renderTerminal[1].y -= verticalSize*0.25f;
			break;
			case 1:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x -= horizontalSize*0.2f;
			renderTerminal[0].y += verticalSize*0.25f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x += horizontalSize*0.25f;
			renderTerminal[1].y -= verticalSize*0.25f;
			break;
		}
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		successHandler = new SuccessHandler(successEffect_MultiGesture);
		drawGesture = new DrawGesture(moveTerminal);
	}

	void initMeleeType2(int _idx)
	{
		vertexCount = 2;
		colliderSet = new BoxCollider[vertexCount];
		renderTerminal = new Vector3[vertexCount];
		switch(_idx)
		{
			case 0:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x -= horizontalSize*0.25f;
			renderTerminal[0].y += verticalSize*0.25f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x -= horizontalSize*0.225f;
			renderTerminal[1].y -= verticalSize*0.25f;
			break;
			case 1:
			renderTerminal[0] = transform.position;
			renderTerminal[0].y += verticalSize*0.2f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x -= horizontalSize*0.05f;
			renderTerminal[1].y -= verticalSize*0.3f;
			break;
			case 2:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x += horizontalSize*0.2f;
			renderTerminal[0].y += verticalSize*0.25f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x += horizontalSize*0.15f;
			renderTerminal[1].y -= verticalSize*0.25f;
			break;
		}
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		successHandler = new SuccessHandler(successEffect_MultiGesture);
		drawGesture = new DrawGesture(moveTerminal);
	}

	void initMeleeType3(int _idx)
	{
		vertexCount = 2;
		colliderSet = new BoxCollider[vertexCount];
		renderTerminal = new Vector3[vertexCount];
		switch(_idx)
		{
			case 0:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x -= horizontalSize*0.2f;
			renderTerminal[0].y += verticalSize*0.25f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x += horizontalSize*0.2f;
			renderTerminal[1].y += verticalSize*0.225f;
			break;
			case 1:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x += horizontalSize*0.175f;
			renderTerminal[0].y += verticalSize*0.175f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x -= horizontalSize*0.175f;
			renderTerminal[1].y -= verticalSize*0.175f;
			break;
			case 2:
			renderTerminal[0] = transform.position;
			renderTerminal[0].x -= horizontalSize*0.25f;
			renderTerminal[0].y -= verticalSize*0.2f;
			renderTerminal[1] = transform.position;
			renderTerminal[1].x += horizontalSize*0.25f;
			renderTerminal[1].y -= verticalSize*0.2f;
			break;
		}
		
		renderTerminal[0].z = 1;
		renderTerminal[1].z = 1;
		successHandler = new SuccessHandler(successEffect_MultiGesture);
		drawGesture = new DrawGesture(moveTerminal);
	}

	void initLineRender()
	{
		// Adds the main line (width 40) and a second one on the UI layer tapering from 10 to 40.
		// Both start with only the current vertex set, and the closing makeCollider call places
		// vertex 0's box and sets the first target.
		lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.sharedMaterial = lineMaterial;
		lineRenderer.SetVertexCount(vertexCount);
		lineRenderer.SetWidth(40,40);
		lineRenderer.SetPosition(renderTerminalIdx,renderTerminal[renderTerminalIdx]);

		GameObject _lineGo = new GameObject();
		_lineGo.transform.parent = gameObject.transform;
		_lineGo.transform.localPosition = Vector3.zero;
		_lineGo.transform.localRotation = Quaternion.identity;
		_lineGo.transform.localScale = new Vector3(1,1,1);
		_lineGo.layer = GlobalDictionary.LAYER_UI;
		lineRenderer2 = _lineGo.AddComponent<LineRenderer>();
		lineRenderer2.sharedMaterial = lineMaterial;
		lineRenderer2.SetVertexCount(vertexCount);
		lineRenderer2.SetWidth(10,40);
		lineRenderer2.SetPosition(renderTerminalIdx,renderTerminal[renderTerminalIdx]);
		// Reading material rather than sharedMaterial gives this renderer its own copy, so the
		// offset does not alter lineMaterial for the other line.
		lineRenderer2.material.SetTextureOffset("_MainTex",new Vector2(0.5f,0.0f));
		makeCollider();
	}

	public void SetDrawFinishCallback(GestureCallback _endCallback, GestureCallback _successCallback)
	{
		endCallback = _endCallback;
		successCallback = _successCallback;
	}

	/// <summary>
	/// For combo gestures only: it walks colliderSet, which standalone layouts never allocate, and
	/// expects every slot filled, that is, drawing has finished.
	/// </summary>
	public void TurnOnInput()
	{
		inputDelegate = new InputHandler(inputHandler);
		for(int i=0; i<vertexCount; ++i)
		{
			colliderSet[i].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Call after InitSetting. comboType is stored before layout so makeCollider hides and records
	/// the boxes; _idx picks which stroke of the combo to lay out.
	/// </summary>
	public void TriggerMultiGesture(MELEE_COMBO _comboType, int _idx)
	{
		comboType = _comboType;
		switch(_comboType)
		{
			case MELEE_COMBO.TYPE0:
				initMeleeType0(_idx);
				break;
			case MELEE_COMBO.TYPE1:
				initMeleeType1(_idx);
				break;
			case MELEE_COMBO.TYPE2:
				initMeleeType2(_idx);
				break;
			case MELEE_COMBO.TYPE3:
				initMeleeType3(_idx);
				break;
		}
		initLineRender();
	}


}
