using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Opening scene: phase 1 keeps morphing random pieces into champions and back, and a tap moves to
/// phase 2, which shows the champions for a set time and then stops.
/// </summary>
public class OpeningController : MonoBehaviour {

	private delegate void InputController();
	private delegate void PhaseController();
	private delegate void TransformDelegate();
	
	private const int TOTAL_PHASE_NUM = 2;
	private const float MAX_MORPH_TIME = 1.5f;
	private const float MAX_PHASE2_TIME = 3.0f;
	
	private PhaseController phaseController;
	private InputController inputController;
	public  GameObject	whiteGroup;		// White group of chess champions or pieces.
	public  GameObject	blackGroup;		// Black group of chess champions or pieces.	
	private Transform[] whiteChamp;		// Contains reference of white selected champion.  Array size is 2.
	private Transform[] blackChamp;		// Contains reference of black selected champion.  Array size is 2.
	/// <summary>
	/// Phases run in list order; gotoNextPhase takes the next one from currentPhase.
	/// </summary>
	private List<PhaseController> phaseGroup;
	
	// Between each phase, we need a tap action to enter the next phase.
	private int	currentPhase;			// Current phase number.
	private Transform tapButton;		// The tap button reference.
	private int previousTouchCount;		// The counter to know how many number of user had been touched on screen.
	private bool		inputMade;		// For the tap action detection, if the user's action should be made once only.
	private float morphStartTime;		
	private int whiteRanVal1;
	private int whiteRanVal2;
	private int blackRanVal1;
	private int blackRanVal2;
	private TransformDelegate transformDelegate;
	private float phase2StartTime;

	// Use this for initialization
	void Start () {
		whiteChamp = new Transform[2];
		blackChamp = new Transform[2];
		previousTouchCount = 0;
		currentPhase =  0;

		phaseGroup = new List<PhaseController>();
		phaseGroup.Add( new PhaseController(phase1) );
		phaseGroup.Add( new PhaseController(phase2) );

		// The integer Range leaves out its upper bound: picks are 0 to 6 and 8 to 14, so each
		// group needs at least 15 children.
		whiteRanVal1 = Random.Range(0,7);
		whiteRanVal2 = Random.Range(8,15);
		blackRanVal1 = Random.Range(0,7);
		blackRanVal2 = Random.Range(8,15);
		transformDelegate = transformToChampion;
		inputController = inputHandler;
		morphStartTime = Time.time;

		// Selects phase 1 right away; phase 1's morph timer starts from the same moment.
		gotoNextPhase();
	}
	
	// Update is called once per frame
	void Update () {
		inputController();
		phaseController();
	}

	// Setting the tap input behavior.
	void inputHandler()
	{
		// A touch ends when the count goes from nonzero to zero, because touches need no mouse-up
		// event.
		if( Input.GetMouseButtonUp(0) ||
			(previousTouchCount!=0 && Input.touchCount==0) )
		{
			inputMade = true;
			gotoNextPhase();
		}
		previousTouchCount = Input.touchCount;
	}

	void gotoNextPhase()
	{
		// If current phase created under all phase numbers.
		if( currentPhase < TOTAL_PHASE_NUM )
		{
			Debug.Log( "GameDev@Unity currentPhase : " + currentPhase );
			// Post-increment: phaseGroup[0] is phase1, and currentPhase then points to the next
			// phase.
			phaseController = phaseGroup[currentPhase++];
		}
		else
		{	// Disable all things.
			inputController = inputNothing;
			phaseController = endOfPhase;
		}
	}
	
	void inputNothing()
	{
		return;
	}
	
	// The context of last phase.
	void endOfPhase()
	{	// Do nothing.
	}
	
	void holdPhase()
	{
	}
	
	void phase1()
	{	
		// Every 1.5 s the next morph step runs: champion, hold, piece, then again.
		if( (Time.time - morphStartTime) >= MAX_MORPH_TIME )
		{
			transformDelegate();
			morphStartTime = Time.time;
		}
	}
	
	void transformToChampion()
	{
		_transformToChampion();
		transformDelegate = transformToHold;
	}
	void _transformToChampion()
	{
		whiteRanVal1 = Random.Range(0,7);
		whiteRanVal2 = Random.Range(8,15);
		// White samples.
		whiteChamp[0] = whiteGroup.transform.GetChild(whiteRanVal1);
		whiteChamp[0].GetComponent<ChessMorph>().SetChessChampion();
		whiteChamp[1] = whiteGroup.transform.GetChild(whiteRanVal2);
		whiteChamp[1].GetComponent<ChessMorph>().SetChessChampion();
		
		blackRanVal1 = Random.Range(0,7);
		blackRanVal2 = Random.Range(8,15);
		// Black samples.
		blackChamp[0] = blackGroup.transform.GetChild(blackRanVal1);
		blackChamp[0].GetComponent<ChessMorph>().SetChessChampion();
		blackChamp[1] = blackGroup.transform.GetChild(blackRanVal2);
		blackChamp[1].GetComponent<ChessMorph>().SetChessChampion();
	}
	/// <summary>
	/// An empty step, so champions stay for two intervals (3 s) before going back to pieces.
	/// </summary>
	void transformToHold()
	{
		transformDelegate = transformToPiece;
	}
	void transformToPiece()
	{
		whiteChamp[0].GetComponent<ChessMorph>().SetChessPiece();
		whiteChamp[1].GetComponent<ChessMorph>().SetChessPiece();
		blackChamp[0].GetComponent<ChessMorph>().SetChessPiece();
		blackChamp[1].GetComponent<ChessMorph>().SetChessPiece();
		transformDelegate = transformToChampion;
	}
	
	// The end of this phase is depends on time.
	void phase2(){
		
		whiteChamp[0] = whiteGroup.transform.GetChild(whiteRanVal1);
		whiteChamp[0].GetComponent<ChessMorph>().SetChessChampion();
		whiteChamp[1] = whiteGroup.transform.GetChild(whiteRanVal2);
		whiteChamp[1].GetComponent<ChessMorph>().SetChessChampion();
		
		blackChamp[0] = blackGroup.transform.GetChild(blackRanVal1);
		blackChamp[0].GetComponent<ChessMorph>().SetChessChampion();
		blackChamp[1] = blackGroup.transform.GetChild(blackRanVal2);
		blackChamp[1].GetComponent<ChessMorph>().SetChessChampion();
		phase2StartTime = Time.time;

		phaseController = phase2_ToPiece;
	}
	
	void phase2_ToPiece(){
		
		// After 3 s all input and phases end; the scene stays in endOfPhase.
		if( (Time.time - phase2StartTime) >= MAX_PHASE2_TIME )
		{
			inputController = inputNothing;
			phaseController = endOfPhase;
		}
	}
	
	IEnumerator delayLoadNextLevel(float delay)
	{
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
