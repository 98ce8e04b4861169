/*
 * Runs a chess match on a grid of BoardBlock components. It builds blocks and pieces, polls touch
 * or AI input each frame in the WAIT phase, and turns a chosen move into a coroutine (move,
 * capture, castling or battle) that ends in TurnOver. TurnOver flips the turn, rescores the board
 * and detects the end of the game. The AI tries each move by moving pieces virtually, flipping
 * turn, rerunning UpdateAIValues and restoring blockOwner links with SetPiece, so blocks, turn,
 * focusedPiece and the attack points are mutable shared state during a search. Each move is
 * appended to a save file that LoadFile replays through the AI input path.
 */
using UnityEngine;
using System.Collections;
using System.IO;

using System.Collections.Generic;

/// <summary>
/// GroundInput supplies the touch position and touchCount that ProcessInput turns into a board
/// square; Awake fetches it with GetComponent, and the attribute keeps that lookup from coming back
/// empty.
/// </summary>
[RequireComponent(typeof(GroundInput))]
public class Board : MonoBehaviour {
	/// <summary>
	/// Blocks are placed at (column + xOffset, 0, row + yOffset), so on an 8x8 board the square
	/// centres run from -3.5 to 3.5 and the board is centred on the object's origin; ProcessInput
	/// subtracts the same offsets to map a touch back to a square.
	/// </summary>
	private const float xOffset = -3.5f;
	private const float yOffset = -3.5f;
	
	/// <summary>
	/// Taken from GoogleMobileAdsManager.instance in Awake; GameOver shows an interstitial through
	/// it only when it is not null.
	/// </summary>
	public GoogleMobileAdsManager adManagher;
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the live board only while one exists.
	/// </summary>
	public static Board instance;
	
	// For Debug
	public string loadFileName;
	/// <summary>
	/// Both names are relative to Application.persistentDataPath; an empty saveFileName turns
	/// recording off and an empty loadFileName turns replay off.
	/// </summary>
	public string saveFileName;
	
	// Phases
	public GlobalDictionary.Phase phase;
	/// <summary>
	/// Side whose move it is; changed only by TurnChange, which the AI search calls in pairs so the
	/// value is back to the real side after each simulated move.
	/// </summary>
	public GlobalDictionary.Kingdom turn;
	
	// Game Pieces Lists
	public Piece focusedPiece;
	/// <summary>
	/// pieces holds whites followed by blacks, so indices 0 to 15 are white and 16 to 31 are black;
	/// the AI loops over it to restore every living piece's blockOwner link after a simulation.
	/// </summary>
	public Piece[] pieces;
	public Piece[] whites; // 0~15
	public Piece[] blacks; // 0~15
	/// <summary>
	/// Direct references into whites and blacks, so king checks and castling need no search; the
	/// left and right rooks are the pieces built with index 0 and 1.
	/// </summary>
	public Piece whiteKing;
	public Piece whiteRookLeft;
	public Piece whiteRookRight;
	public Piece blackKing;
	public Piece blackRookLeft;
	public Piece blackRookRight;
	/// <summary>
	/// Indexed [row][column]; each block knows its own row and column and holds its blockOwner plus
	/// the attackable flags and value that BoardBlock.EvaluateValue recomputes.
	/// </summary>
	public BoardBlock[][] blocks;
	public GameObject blackMovableEffect;
	public GameObject whiteMovableEffect;
	
	// Game Play Parameters
	public int turnCount;
	/// <summary>
	/// Number of living pieces per side that have at least one movable block, refreshed by
	/// CheckMovablePieces in TurnOver; zero means that side cannot move at all.
	/// </summary>
	public int movableWhites;
	public int movableBlacks;
	
	// Inputs
	private GroundInput groundInput;
	/// <summary>
	/// Last touchCount that ProcessInput acted on; starting at -2 makes the first real touch count
	/// differ from it.
	/// </summary>
	private int previousTouchCount = -2;
	
	// Turn Indicator Arrow
	private GameObject blackTurnIndicator;
	private GameObject whiteTurnIndicator;
	
	// AI Variables
	public float blackAttackPoint;
	/// <summary>
	/// Evaluation scores rebuilt from zero by every UpdateAIValues call; a higher value is better
	/// for that side, and the search reads them right after each simulated move.
	/// </summary>
	public float whiteAttackPoint;
	
	// Choice The Move
	private Piece mostAttackPiece;
	/// <summary>
	/// Best moves found by FindMaximumAttackPointChoice (raising the mover's own score) and
	/// FindMinimumAttackPointChoice (lowering the opponent's); each pair stays null when no move
	/// passes the king check.
	/// </summary>
	private BoardBlock mostAttackBlock;
	private Piece mostDefensePiece;
	private BoardBlock mostDefenseBlock;
	/// <summary>
	/// touchCount at the moment a piece was selected; ProcessChessInput ignores input carrying the
	/// same count, so the selecting touch is not also read as the destination.
	/// </summary>
	private int selectTouchCount;
	/// <summary>
	/// Set by UpdateAIValues when that king stands on a block the side to move can attack; after a
	/// simulated move with the turn flipped, they tell the search that the mover left its own king
	/// exposed.
	/// </summary>
	private bool whiteKingShallDie;
	private bool blackKingShallDie;
	
	// Achivement
	public int whiteCheckCount;
	/// <summary>
	/// whiteCheckCount grows when the black king is in check after a turn, blackCheckCount when the
	/// white king is.
	/// </summary>
	public int blackCheckCount;
	
	// Load file
	private bool loadFile;
	
	// AI setup
	private bool isBlackAI;
	/// <summary>
	/// Copied from GlobalDictionary in Start and read only when a capture is played, to choose the
	/// instant KillAndMovePiece over a battle.
	/// </summary>
	private bool isWhiteAI;
	
	// Save To File
	private StreamWriter fileWrite;
	
	// GA
	public string chessMode;
	
	// GUI
	public GUIRoot guiRoot;
	/// <summary>
	/// True while the promotion popup is open; it stops a second popup and gates
	/// PostProcessPromotion.
	/// </summary>
	private bool isPromotionSelectShowing;
	
	/// <summary>
	/// Builds the board and pieces before any Start runs, resets the game to white to move in the
	/// WAIT phase, and builds chessMode as the label for events sent through GAManager; classic
	/// mode with black AI at aiLevel 2, for example, gives "Classic 1P_2".
	/// </summary>
	void Awake() {
		adManagher = GoogleMobileAdsManager.instance;
		
		instance = this;
		
		groundInput = GetComponent<GroundInput>();
		SetUp();
		
		turn = GlobalDictionary.Kingdom.WHITE;
		phase = GlobalDictionary.Phase.WAIT;
		turnCount = 0;
		mostAttackPiece = null;
		mostAttackBlock = null;
		movableWhites = 0;
		movableBlacks = 0;
		selectTouchCount = 0;
		whiteKingShallDie = false;
		blackKingShallDie = false;
		whiteCheckCount = 0;
		blackCheckCount = 0;
		
		if(GlobalDictionary.classicMode)
		{
			if(GlobalDictionary.blackAIMode)
				chessMode = "Classic 1P_" + GlobalDictionary.aiLevel;
			else
				chessMode = "Classic 2P_" + GlobalDictionary.aiLevel;
		}
		else
		{
			chessMode = "Battle Mode_" + GlobalDictionary.aiLevel;
		}
		
		Debug.Log("CHESS LEVEL = " + chessMode);
		GAManager.SendScreenMessage(chessMode);
	}
	
	/// <summary>
	/// Copies the AI flags, spawns the two turn indicators as children at the board origin, starts
	/// the music and scores the opening position through UpdateTurn. Replay happens only when the
	/// global loadLastChess flag is set and a load file name is given; otherwise a fresh save file
	/// replaces any earlier one.
	/// </summary>
	void Start() {
		isBlackAI = GlobalDictionary.blackAIMode;
		isWhiteAI = GlobalDictionary.whiteAIMode;
		
		if(GlobalDictionary.instance.blackTurnIndicator)
		{
			blackTurnIndicator = (GameObject)Instantiate(GlobalDictionary.instance.blackTurnIndicator);
			blackTurnIndicator.transform.parent = transform;
			blackTurnIndicator.transform.localPosition = Vector3.zero;
			blackTurnIndicator.transform.localRotation = Quaternion.identity;
		}
		
		if(GlobalDictionary.instance.whiteTurnIndicator)
		{
			whiteTurnIndicator = (GameObject)Instantiate(GlobalDictionary.instance.whiteTurnIndicator);
			whiteTurnIndicator.transform.parent = transform;
			whiteTurnIndicator.transform.localPosition = Vector3.zero;
			whiteTurnIndicator.transform.localRotation = Quaternion.identity;
		}
		
		GlobalDictionary.instance.jukeBox.PlayChessBGM();
		
		UpdateTurn();
		
		loadFile = GlobalDictionary.instance.loadLastChess && loadFileName.Length > 0;
		if(loadFile)
			StartCoroutine(LoadFile());
		else
			CreateSaveFile();
	}
	
	/// <summary>
	/// Flushes and closes the save stream so the last recorded moves reach disk when the board goes
	/// away.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
		
		if(fileWrite != null)
		{
			fileWrite.Flush();
			fileWrite.Close();
		}
	}
	
	/// <summary>
	/// With isLoaded true the existing file is opened for appending, so moves after a replay go
	/// behind the recorded ones; otherwise any old file is deleted and an empty one created.
	/// Without a save file name fileWrite becomes null and ProcessChessInput skips recording.
	/// </summary>
	void CreateSaveFile(bool isLoaded=false)
	{
		if(saveFileName.Length > 0)
		{
			if(isLoaded)
			{
				fileWrite = new StreamWriter(Application.persistentDataPath + "/" + saveFileName, true);
			}
			else
			{
				if(File.Exists(Application.persistentDataPath + "/" + saveFileName))
					System.IO.File.Delete (Application.persistentDataPath + "/" + saveFileName);
				
				fileWrite = File.CreateText(Application.persistentDataPath + "/" + saveFileName);
			}
			Debug.Log("SAVE FILE CREATED : " + Application.persistentDataPath + "/" + saveFileName);
		}
		else
			fileWrite = null;
	}
	
	// LOAD FILE
	IEnumerator LoadFile()
	{
		// Replays a recorded game: each line is split on spaces and its first two tokens are read
		// as the from and to squares in the form RowFromString accepts. The piece on the from
		// square is played through ProcessAIInput exactly like an AI move, and the coroutine waits
		// for turnCount to change before reading the next line. Lines with fewer than two tokens
		// are skipped, and a missing file goes straight to CreateSaveFile(true).
		if(File.Exists(Application.persistentDataPath + "/" + loadFileName))
		{
			StreamReader sr =  File.OpenText(Application.persistentDataPath + "/" + loadFileName);
			if(sr != null)
			{
				string input = sr.ReadLine ();
				int loadingTurnCount = turnCount;
				
				Debug.LogWarning("LINE : " + input);
				while (input != null) 
				{	
					char[] separator = {' '};
					string[] phrase = input.Split(separator);
					Debug.LogWarning("LOAD FILE : " + loadFileName);
					Debug.LogWarning("phrase = " + phrase + " : " + phrase.Length);
					if(phrase.Length > 1)
					{
						Debug.LogWarning("FROM " + phrase[0] + " TO " + phrase[1]);
						int row = RowFromString(phrase[0]);
						int column = ColumnFromString(phrase[0]);
						// The mover is found by its square, so each recorded line depends on the
						// board matching the game after all earlier lines.
						Piece piece = blocks[row][column].blockOwner;
						row = RowFromString(phrase[1]);
						column = ColumnFromString(phrase[1]);
						ProcessAIInput(row, column, piece);
						// This waits until the move finishes, or until a game-ending move disables
						// the board, since that move never advances turnCount.
						while(turnCount == loadingTurnCount && enabled)
							yield return null;
						loadingTurnCount = turnCount;
					}
					input = sr.ReadLine ();
				}
				sr.Close();
			}
		}
		Debug.Log ("LOAD COMPLETED");
		// Clearing loadFile lets Update resume input and AI. The save stream is opened only now,
		// so while replaying fileWrite was null and the replayed moves were not written a second
		// time.
		loadFile = false;
		CreateSaveFile(true);
	}
	
	/// <summary>
	/// Drives play only in the WAIT phase, so nothing is read while a move, battle or promotion
	/// choice is running. The global turnAI flag makes DoAI play the current side once even in a
	/// human seat, and DoAI clears it; human input is handled only on frames where GroundInput
	/// reports a touch.
	/// </summary>
	void Update() {
		if(GUIRoot.instance.isQuitShowing)
			return;
		if(loadFile)
			return;
		
		if(phase == GlobalDictionary.Phase.WAIT)
		{
			switch(turn) {
			
			case GlobalDictionary.Kingdom.WHITE:
				if(GlobalDictionary.whiteAIMode || GlobalDictionary.instance.turnAI)
				{
					DoAI();
				}
				else
				{
					if(groundInput.isTouch)
						ProcessInput();
				}
				break;
				
			case GlobalDictionary.Kingdom.BLACK:
				if(GlobalDictionary.blackAIMode || GlobalDictionary.instance.turnAI)
				{
					DoAI();
				}
				else
				{
					if(groundInput.isTouch)
						ProcessInput();
				}
				break;
			}
		}
	}
	
	// Called by Piece
	public void ProcessPromotion(Piece piece)
	{
		// Opens the promotion popup for the piece while both kings live and no popup is open, and
		// switches to PROMOTION_SELECT, which makes TurnOver return at once until
		// PostProcessPromotion resets the phase to WAIT and calls TurnOver itself.
		if(whiteKing.isAlive && blackKing.isAlive && !isPromotionSelectShowing)
		{
			isPromotionSelectShowing = true;
			if(GlobalDictionary.instance.promotionPopUp)
			{
				GameObject newPopUpObject = (GameObject)Instantiate(GlobalDictionary.instance.promotionPopUp);
				PromotionSelectPopUp newPopUp = newPopUpObject.GetComponent<PromotionSelectPopUp>();
				newPopUp.SetUp(this, piece);
				GUIRoot.instance.SetPopUp(0, newPopUpObject);
				phase = GlobalDictionary.Phase.PROMOTION_SELECT;
			}
		}
	}
	
	// Called by PromotionSelectPopUp
	public void PostProcessPromotion()
	{
		// Acts only while a popup is open, so a repeated call cannot end the turn twice; TurnOver
		// then runs in the WAIT phase and skips its battle branch.
		if(isPromotionSelectShowing)
		{
			isPromotionSelectShowing = false;
			phase = GlobalDictionary.Phase.WAIT;
			TurnOver();
		}
	}
	
	// Artificial Intelligence
	// Called by Update();
	private void DoAI()
	{
		// Plays one AI move per call. The current position is scored first; if the enemy king can
		// be captured, the least valuable attacker takes it and the search is skipped. Otherwise
		// both searches run and aiLevel picks: 0 always plays the defensive move, 1 always the
		// offensive one, and higher levels play offense when its gain is at least the defense
		// gain, so offense 4 against defense 6 plays defense. TestMoving only logs a rerun of the
		// chosen move when showAIDebug is set.
		GlobalDictionary.instance.turnAI = false;
		UpdateAIValues(false);
		
		// Check the game fineshing condition.
		if(turn == GlobalDictionary.Kingdom.WHITE)
		{
			BoardBlock blackKingBlock = blackKing.GetBlock();
			if(blackKingBlock.isWhiteAttackable)
			{
				// determine the least valuable piece.
				Piece hunter = blackKingBlock.GetLeastValuableAttacker(GlobalDictionary.Kingdom.WHITE);
				Debug.Log("GAME FINISHER = " + hunter);
				
				ProcessAIInput(blackKingBlock.row, blackKingBlock.column, hunter);
				return;
			}
		}
		else if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			BoardBlock whiteKingBlock = whiteKing.GetBlock();
			if(whiteKingBlock.isBlackAttackable)
			{
				Piece hunter = whiteKingBlock.GetLeastValuableAttacker(GlobalDictionary.Kingdom.BLACK);
				Debug.Log("GAME FINISHER = " + hunter);
				ProcessAIInput(whiteKingBlock.row, whiteKingBlock.column, hunter);
				
				return;
			}
		}
		
		float diffAttack = FindMaximumAttackPointChoice();
		float diffDefense = FindMinimumAttackPointChoice();
		
		Debug.LogWarning("AI : OFFENSE : " + mostAttackPiece + " at " + mostAttackPiece.position + " => " + mostAttackBlock.GetPosition());
		Debug.LogWarning("AI : Defense : " + mostDefensePiece + " at " + mostDefensePiece.position + " => " + mostDefenseBlock.GetPosition());
		if(GlobalDictionary.aiLevel == 0)
		{
			Debug.LogWarning("AI : DEFENSE : Offense = " + diffAttack + ", Deffense = " + diffDefense + ", piece = " + mostDefensePiece);
			if(GlobalDictionary.instance.showAIDebug)
				TestMoving(mostDefensePiece, mostDefenseBlock);
			ProcessAIInput(mostDefenseBlock.row, mostDefenseBlock.column, mostDefensePiece);
		}
		else if(GlobalDictionary.aiLevel == 1)
		{
			Debug.LogWarning("AI : OFFENSE : Offense = " + diffAttack + ", Deffense = " + diffDefense + ", piece = " + mostAttackPiece);
			if(GlobalDictionary.instance.showAIDebug)
				TestMoving(mostAttackPiece, mostAttackBlock);
			ProcessAIInput(mostAttackBlock.row, mostAttackBlock.column, mostAttackPiece);
		}
		else if(diffAttack >= diffDefense)
		{
			Debug.LogWarning("AI : OFFENSE : Offense = " + diffAttack + ", Deffense = " + diffDefense + ", piece = " + mostAttackPiece);
			if(GlobalDictionary.instance.showAIDebug)
				TestMoving (mostAttackPiece, mostAttackBlock);
			ProcessAIInput (mostAttackBlock.row, mostAttackBlock.column, mostAttackPiece);
		}
		
		else
		{
			Debug.LogWarning("AI : DEFENSE : Offense = " + diffAttack + ", Deffense = " + diffDefense + ", piece = " + mostDefensePiece);
			if(GlobalDictionary.instance.showAIDebug)
				TestMoving (mostDefensePiece, mostDefenseBlock);
			ProcessAIInput (mostDefenseBlock.row, mostDefenseBlock.column, mostDefensePiece);
		}
	}
	
	/// <summary>
	/// Before a melee battle every living piece except the two fighters is deactivated;
	/// TurnOnModelAfterBattle reactivates only pieces still alive, so a defender killed in the
	/// battle stays hidden.
	/// </summary>
	private void TurnOffModelForBattle(Piece attacker, Piece defender)
	{
		for(int i=0;i<pieces.Length;i++)
		{
			if(pieces[i].isAlive && pieces[i] != attacker && pieces[i] != defender)
			{
				pieces[i].gameObject.SetActive(false);
			}
		}
	}
	
	private void TurnOnModelAfterBattle()
	{
		for(int i=0;i<pieces.Length;i++)
		{
			if(pieces[i].isAlive)
			{
				pieces[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Flips the side to move and nothing else; the AI search calls it in pairs around
	/// UpdateAIValues so a simulated position is scored with the opponent to move.
	/// </summary>
	private void TurnChange()
	{
		if(turn == GlobalDictionary.Kingdom.WHITE)	turn = GlobalDictionary.Kingdom.BLACK;
		else if(turn == GlobalDictionary.Kingdom.BLACK)	turn = GlobalDictionary.Kingdom.WHITE;
	}
	
	/// <summary>
	/// Running totals of the exchange traced by TestExchange, reset at level 0 and shared by its
	/// recursive calls; UpdateAIValues adds them to the attack points when TestExchange returns
	/// true.
	/// </summary>
	float exchangeBlackEarn = 0f;
	float exchangeWhiteEarn = 0f;
	
	/// <summary>
	/// Judges a capture on a block both sides attack, from the side testTurn. aiLevel 0 always
	/// answers true and aiLevel 1 always false without looking at the board. A king on the block
	/// counts as a gain of KING_VALUE. Otherwise, if testTurn's cheapest attacker is worth less
	/// than the enemy piece, the capture pays and the answer is true; else the capture is played
	/// virtually and, if the block is still contested, the reply is tested recursively before the
	/// board is restored.
	/// </summary>
	private bool TestExchange(BoardBlock block, GlobalDictionary.Kingdom testTurn, int level=0, bool debug=false)
	{
		// process exchange...
		if(GlobalDictionary.aiLevel == 0)	// lv1
			return true;
		if(GlobalDictionary.aiLevel == 1)	// lv4
			return false;
		bool isExchange = false;
		
		if(level == 0)
		{
			if(debug)	Debug.Log("== TestExchange =======================================");
			exchangeBlackEarn = 0f;
			exchangeWhiteEarn = 0f;
		}
		
		// nothing exchanged yet
		float exBlack = 0f;
		float exWhite = 0f;
			
		GlobalDictionary.Kingdom t;
		GlobalDictionary.Kingdom o;
		float ex1 = 0f;
		float ex2 = 0f;
		if(testTurn == GlobalDictionary.Kingdom.WHITE)
		{
			t = GlobalDictionary.Kingdom.WHITE;
			o = GlobalDictionary.Kingdom.BLACK;
			ex1+=exchangeWhiteEarn;
			ex2+=exchangeBlackEarn;
		}
		else if(testTurn == GlobalDictionary.Kingdom.BLACK)
		{
			t = GlobalDictionary.Kingdom.BLACK;
			o = GlobalDictionary.Kingdom.WHITE;
			ex1+=exchangeBlackEarn;
			ex2+=exchangeWhiteEarn;
		}
		else
		{
			Debug.LogError("TestExchange Error : Invalid testTurn = " + testTurn);
			return false;
		}
		
		if(block.blockOwner && block.blockOwner.type == GlobalDictionary.PieceType.KING)
		{
			exWhite+=GlobalDictionary.KING_VALUE;
			exBlack-=GlobalDictionary.KING_VALUE;
			isExchange = true;
		}
		else if(block && block.isWhiteAttackable && block.isBlackAttackable && block.blockOwner.kingdom == o)
		{
			// Exchange beginning
			float blockStat = 0f;
			Piece attacker;
			
			attacker = block.GetLeastValuableAttacker(t);
			if(attacker)
			{
				blockStat = attacker.value;
			}
			else
			{
				Debug.LogError("TestExchange Error : Failed to find an attacker on the attackable block.");
			}
			
			exBlack -= block.blockOwner.value;
			exWhite += block.blockOwner.value;
			
			// Example: testTurn WHITE, an attacker worth 1 against a black piece worth 3; 1 < 3,
			// so at level 0 exWhite is 3 and exBlack -3, stored as exchangeWhiteEarn 3 and
			// exchangeBlackEarn -3, and the method returns true.
			if(blockStat < block.blockOwner.value)
			{
				if(debug)	Debug.Log("TestExchange : " + level + " : OCCUR between " + block.blockOwner + "(" + block.blockOwner.value + ") and " + attacker + "(" + attacker.value + ") at level = " + level);
				isExchange = true;
			}
			else
			{
				// The capture is played virtually: the victim is marked dead and removed from its
				// block and the attacker placed on the block, so EvaluateValue sees who still
				// covers the square afterwards.
				Piece victim = block.blockOwner;
				victim.isAlive = false;
				ClearPiece (victim);
				int prevRow = attacker.Row();
				int prevColumn = attacker.Column();
				attacker.SetPositionVirtual(block.row, block.column);
				
				if(debug)	Debug.Log("victim = " + victim + ", new owner = " + attacker + " on " + block + " / " + block.blockOwner);
				block.EvaluateValue();
				if(block.isWhiteAttackable && block.isBlackAttackable)
				{
					// Exchange continue
					ex1+=exWhite;
					ex2+=exBlack;
					// The opponent's recapture is tested one level deeper; if it would happen,
					// this side's trade counts only when its earnings still exceed the other
					// side's after losing the attacker, otherwise the exchange is dropped.
					if(TestExchange(block, o, level+1, debug))	// Opposite
					{
						if(ex1-attacker.value > ex2+attacker.value)
						{
							exWhite-=attacker.value;
							exBlack+=attacker.value;
							isExchange = true;
							
							if(debug)	Debug.Log("TestExchange : " + level + " : OCCUR between " + block.blockOwner + "(" + block.blockOwner.value + ") and " + attacker + "(" + attacker.value + ") at level = " + level);
							if(debug)	Debug.Log("TestExchange : " + level + " : " + attacker + "(" + attacker.value + ") WILL BE KILLED at level = " + level);
						}
						else
						{
							isExchange = false;
						}
					}
					else
					{
						isExchange = true;
						if(debug)	Debug.Log("TestExchange : " + level + " : OCCUR between " + block.blockOwner + "(" + block.blockOwner.value + ") and " + attacker + "(" + attacker.value + ") at level = " + level);
					}
				}
				else if(ex1-attacker.value > ex2+attacker.value)
				{
					exWhite-=attacker.value;
					exBlack+=attacker.value;
					isExchange = true;
					
					if(debug)	Debug.Log("TestExchange : " + level + " : OCCUR between " + victim + "(" + victim.value + ") and " + attacker + "(" + attacker.value + ") at level = " + level);
					if(debug)	Debug.Log("TestExchange : " + level + " : " + attacker + "(" + attacker.value + ") WILL BE KILLED at level = " + level);
				}
				else
				{
					isExchange = false;
				}
				// Undone in reverse order: attacker back to its square, victim revived and
				// re-registered, then the block's flags recomputed for the real position.
				attacker.SetPositionVirtual(prevRow, prevColumn);
				victim.isAlive = true;
				SetPiece(victim);
				
				// return evaluation value.
				block.EvaluateValue();
			}
		}
		
		
		// Return earn
		ex1+=exWhite;
		ex2+=exBlack;
		if(testTurn == GlobalDictionary.Kingdom.WHITE)
		{
			exchangeWhiteEarn = ex1;
			exchangeBlackEarn = ex2;
		}
		else if(testTurn == GlobalDictionary.Kingdom.BLACK)
		{
			exchangeBlackEarn = ex1;
			exchangeWhiteEarn = ex2;
		}
		if(debug)	Debug.Log("TEST CHANGE : " + level + " : " + isExchange + " : exchangeWhiteEarn / exchangeBlackEarn = " + exchangeWhiteEarn + " / " + exchangeBlackEarn);
		return isExchange;
	}
	
	/// <summary>
	/// Rebuilds both attack points from zero for the board as it stands with turn as the side to
	/// move: ten king values for a capturable enemy king, the value of each enemy piece the mover
	/// can take undefended (a king counted twice), exchange earnings for contested enemy pieces,
	/// each block's own value, both sides' material, and one point per king neighbour square the
	/// enemy attacks. It re-evaluates every block, so it must run after any change of positions or
	/// turn.
	/// </summary>
	private void UpdateAIValues(bool debug=false)
	{
		blackAttackPoint = 0f;
		whiteAttackPoint = 0f;
		
		whiteKingShallDie = false;
		blackKingShallDie = false;
		
		if(debug)	Debug.Log("AI : UpdateAIValues : START : " + turn + " : B&W = " + blackAttackPoint + " / " + whiteAttackPoint);
		
		// checking kings
		if(turn == GlobalDictionary.Kingdom.WHITE)
		{
			BoardBlock blackKingBlock = blackKing.GetBlock();
			blackKingBlock.EvaluateValue();
			if(blackKingBlock.isWhiteAttackable)
			{
				// ADVANTEAGE FOR BOTH POINT
				
				if(debug)	Debug.Log("AI : WHITE KING will be KILLED. GAME END CONDITION.");
				// Example: a king value of 100 moves the scores by +1000 and -1000.
				whiteAttackPoint += blackKing.value * 10f;
				blackAttackPoint -= blackKing.value * 10f;
				blackKingShallDie = true;
			}
		}
		else if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			BoardBlock whiteKingBlock = whiteKing.GetBlock();
			whiteKingBlock.EvaluateValue();
			if(whiteKingBlock.isBlackAttackable)
			{
				// ADVANTEAGE FOR BOTH POINT
				
				if(debug)	Debug.Log("AI : BLACK KING will be KILLED. GAME END CONDITION.");
				whiteAttackPoint -= whiteKing.value * 10f;
				blackAttackPoint += whiteKing.value * 10f;
				whiteKingShallDie = true;
			}
		}
		
		// updating blackAttackPoint & whiteAttackPoint
		for(int i = 0; i < GlobalDictionary.MAX_ROW; i++)
		{
			for(int j = 0; j < GlobalDictionary.MAX_COLUMN; j++)
			{
				blocks[i][j].EvaluateValue();
				
				// Block Score
				if(blocks[i][j].blockOwner != null && blocks[i][j].blockOwner.isAlive)
				{
					if(turn == GlobalDictionary.Kingdom.WHITE)
					{
						if(blocks[i][j].blockOwner.kingdom == GlobalDictionary.Kingdom.BLACK && blocks[i][j].isWhiteAttackable)
						{
							// Undefended target: the capture is sure, so its full value swings
							// both scores; a black piece worth 5 that white attacks and black does
							// not cover gives white +5 and black -5.
							if(!blocks[i][j].isBlackAttackable)
							{
								whiteAttackPoint += blocks[i][j].blockOwner.value;
								blackAttackPoint -= blocks[i][j].blockOwner.value;
								
								if(blocks[i][j].blockOwner.type == GlobalDictionary.PieceType.KING)
								{
									blackAttackPoint -= blocks[i][j].blockOwner.value;
									whiteAttackPoint += blocks[i][j].blockOwner.value;
									Debug.Log("AI : KING WILL BE DEAD : " + blocks[i][j].blockOwner + "(" + blocks[i][j].blockOwner.value + ") at " + blocks[i][j].blockOwner.GetChessPosition());
									blackKingShallDie = true;
								}
								if(debug)	Debug.Log("AI : IT WILL BE DEAD : " + blocks[i][j].blockOwner + "(" + blocks[i][j].blockOwner.value + ") at " + blocks[i][j].blockOwner.GetChessPosition());
							}
							else
							{
								// Defended target: counted only when TestExchange reports the
								// trade happens, by adding the earnings it stored.
								if(TestExchange(blocks[i][j], turn, 0, debug))
								{
									whiteAttackPoint += exchangeWhiteEarn;
									blackAttackPoint += exchangeBlackEarn;
									if(debug)	Debug.Log("AI : TestExchange : exchangeWhiteEarn = " + exchangeWhiteEarn + ", exchangeBlackEarn = " + exchangeBlackEarn + ", " + blocks[i][j].blockOwner + " at " + blocks[i][j].blockOwner.GetChessPosition());
								}
							}
						}
					}
					else
					{
						if(blocks[i][j].blockOwner.kingdom == GlobalDictionary.Kingdom.WHITE && blocks[i][j].isBlackAttackable)
						{
							if(!blocks[i][j].isWhiteAttackable)
							{
								blackAttackPoint += blocks[i][j].blockOwner.value;
								whiteAttackPoint -= blocks[i][j].blockOwner.value;
								
								if(blocks[i][j].blockOwner.type == GlobalDictionary.PieceType.KING)
								{
									whiteAttackPoint -= blocks[i][j].blockOwner.value;
									blackAttackPoint += blocks[i][j].blockOwner.value;
									Debug.Log("AI : KING WILL BE DEAD : " + blocks[i][j].blockOwner + "(" + blocks[i][j].blockOwner.value + ") at " + blocks[i][j].blockOwner.GetChessPosition());
									whiteKingShallDie = true;
								}
								if(debug)	Debug.Log("AI : IT WILL BE DEAD : " + blocks[i][j].blockOwner + "(" + blocks[i][j].blockOwner.value + ") at " + blocks[i][j].blockOwner.GetChessPosition());
							}
							else
							{
								if(TestExchange(blocks[i][j], turn, 0, debug))
								{
									whiteAttackPoint += exchangeWhiteEarn;
									blackAttackPoint += exchangeBlackEarn;
									if(debug)	Debug.Log("AI : TestExchange : exchangeWhiteEarn = " + exchangeWhiteEarn + ", exchangeBlackEarn = " + exchangeBlackEarn + ", " + blocks[i][j].blockOwner + " at " + blocks[i][j].blockOwner.GetChessPosition());
								}
							}
						}
					}
				}
				
				// Block value plus
				if (blocks[i][j].value < 0)
				{
					blackAttackPoint -= blocks[i][j].value;
				}
				else if (blocks[i][j].value > 0)
				{
					whiteAttackPoint += blocks[i][j].value;
				}
			}
		}
		
		// Living material is added last, so a capture lowers the loser's score even when nothing
		// is left under attack.
		for(int i = 0; i < pieces.Length; i++)
		{
			if(pieces[i].isAlive)
			{
				if(pieces[i].kingdom == GlobalDictionary.Kingdom.WHITE)
				{
					whiteAttackPoint += pieces[i].value;
				}
				else if(pieces[i].kingdom == GlobalDictionary.Kingdom.BLACK)
				{
					blackAttackPoint += pieces[i].value;
				}
			}
		}
		
		// Advantage if enemy surround the King
		BoardBlock[] neighbor;
		// Each square next to the white king that black attacks moves one point from white to
		// black, and the reverse for the black king; a king in a corner has only three such
		// squares.
		neighbor = GetKingNeighborBlocks(GlobalDictionary.Kingdom.WHITE);
		for(int i = 0; i < neighbor.Length; i++)
		{
			if(neighbor[i].isBlackAttackable)
			{
				blackAttackPoint+=1;
				whiteAttackPoint-=1;
			}
		}
		
		neighbor = GetKingNeighborBlocks(GlobalDictionary.Kingdom.BLACK);
		for(int i = 0; i < neighbor.Length; i++)
		{
			if(neighbor[i].isWhiteAttackable)
			{
				blackAttackPoint-=1;
				whiteAttackPoint+=1;
			}
		}
	}
	
	/// <summary>
	/// Returns the blocks whose row and column each differ from the king's by at most one, without
	/// the king's own block: the test accepts offsets (1,0), (0,1) and (1,1) and rejects (0,0). At
	/// most eight match, so the buffer of eight is copied into an array of the exact count.
	/// </summary>
	private BoardBlock[] GetKingNeighborBlocks(GlobalDictionary.Kingdom kingdom)
	{
		int count = 0;
		BoardBlock[] preNeighbors = new BoardBlock[8];
		if(kingdom == GlobalDictionary.Kingdom.WHITE)
		{
			for(int i = 0; i < GlobalDictionary.MAX_ROW; i++)
			{
				for(int j = 0; j < GlobalDictionary.MAX_COLUMN; j++)
				{
					int dr = Mathf.Abs(whiteKing.Row() - blocks[i][j].row);
					int dc = Mathf.Abs(whiteKing.Column() - blocks[i][j].column);
					if(dr == 1 && dc <= 1 || dr <= 1 && dc == 1)
					{
						preNeighbors[count++] = blocks[i][j];
					}
				}
			}
		}
		else
		{
			for(int i = 0; i < GlobalDictionary.MAX_ROW; i++)
			{
				for(int j = 0; j < GlobalDictionary.MAX_COLUMN; j++)
				{
					int dr = Mathf.Abs(blackKing.Row() - blocks[i][j].row);
					int dc = Mathf.Abs(blackKing.Column() - blocks[i][j].column);
					if(dr == 1 && dc <= 1 || dr <= 1 && dc == 1)
					{
						preNeighbors[count++] = blocks[i][j];
					}
				}
			}
		}
		
		BoardBlock[] neighbors = new BoardBlock[count];
		for(int i = 0; i < count; i++)
		{
			neighbors[i] = preNeighbors[i];
		}
		
		return neighbors;
	}
	
	/// <summary>
	/// Debug rerun of a chosen move: it plays the move virtually, scores it with the turn flipped
	/// and logs an error line when the mover's own king would be capturable, then revives any
	/// victim, returns the piece and re-registers every living piece with SetPiece.
	/// </summary>
	private void TestMoving(Piece piece, BoardBlock target)
	{
		Debug.Log("TestMoving : BEFORE : b&w = " + blackAttackPoint + " / " + whiteAttackPoint);
		
		BoardBlock originalBlock = blocks[piece.Row()][piece.Column()];
		// Process Touch
		Piece victim = null;
		if(target.blockOwner && target.blockOwner.kingdom != turn)
		{
			victim = target.blockOwner;
			victim.isAlive = false;
		}
		// On an en passant block the victim is the piece GetEnPassantTarget returns, replacing any
		// blockOwner victim found above.
		if(target.isEnPassant)
		{
			victim = target.GetEnPassantTarget();
			victim.isAlive = false;
		}
		if(victim)	ClearPiece(victim);
		
		piece.SetPositionVirtual(target.row, target.column);
		
		// Change Turn
		TurnChange();
		
		UpdateAIValues(true);
		
		// Revert
		TurnChange();
		
		bool isNotDead = true;
		if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			if(blackKingShallDie)
			{
				isNotDead = false;
			}
		}
		else if(turn == GlobalDictionary.Kingdom.WHITE)
		{
			if(whiteKingShallDie)
			{
				isNotDead = false;
			}
		}
		
		if(!isNotDead)
			Debug.LogWarning("TestMoving : Invalid Choice Error");
		
		// rollback touch
		if(victim)
		{
			victim.isAlive = true;
			victim = null;
		}
		piece.SetPositionVirtual(originalBlock.row, originalBlock.column);
		
		// rollback block evaluation value...
		for(int i=0;i<pieces.Length;i++) {
			if(!pieces[i].isAlive)
				continue;
			
			SetPiece(pieces[i]);
		}
		
		Debug.Log("TestMoving : AFTER : b&w = " + blackAttackPoint + " / " + whiteAttackPoint);
	}
	
	/// <summary>
	/// Tries every move of every living piece of the side to move and counts how many leave that
	/// side's king capturable, read from its ShallDie flag after scoring with the turn flipped. The
	/// king is dead when all tried moves do, which TurnOver treats as a loss; with no moves at all
	/// both counts are 0 and the result is also true. Each trial is undone and rescored so the next
	/// starts from the real position, and focusedPiece is cleared at the end.
	/// </summary>
	private bool IsDeadKing()
	{
		Piece[] sidePieces = null;
		if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			sidePieces = blacks;
		}
		else
		{
			sidePieces = whites;
		}
		
		int moveCount = 0;
		int moveSuccessCount = 0;
		
		for(int k = 0; k < sidePieces.Length; k++)
		{
			Piece piece = sidePieces[k];
			if(!piece.isAlive)
				continue;
			
			BoardBlock originalBlock = blocks[piece.Row()][piece.Column()];
			
			focusedPiece = piece;
			BoardBlock[] moveCandidates = GetMovableBlocks(piece);
			if(moveCandidates != null)
			{
				for(int i = 0, iend = moveCandidates.Length; i < iend; i++)
				{
					// batch update
					// Process Touch
					Piece victim = null;
					if(moveCandidates[i].blockOwner && moveCandidates[i].blockOwner.kingdom != turn)
					{
						victim = moveCandidates[i].blockOwner;
						victim.isAlive = false;
					}
					if(moveCandidates[i].isEnPassant)
					{
						if(victim)	Debug.LogError("Board : IsDeadKing : Victim is not Null : " + victim);
						victim = moveCandidates[i].GetEnPassantTarget();
						victim.isAlive = false;
					}
					if(victim)	ClearPiece(victim);
					piece.SetPositionVirtual(moveCandidates[i].row, moveCandidates[i].column);
					
					TurnChange();
					UpdateAIValues();
					
					moveCount++;
					
					TurnChange();
					if(turn == GlobalDictionary.Kingdom.BLACK)
					{
						if(blackKingShallDie)
						{
							moveSuccessCount++;
						}
					}
					else if(turn == GlobalDictionary.Kingdom.WHITE)
					{
						if(whiteKingShallDie)
						{
							moveSuccessCount++;
						}
					}
					
					// rollback
					if(victim)
					{
						victim.isAlive = true;
						victim = null;
					}
					piece.SetPositionVirtual(originalBlock.row, originalBlock.column);
					
					for(int l = 0; l < pieces.Length; l++)
					{
						if(!pieces[l].isAlive)	continue;
						SetPiece(pieces[l]);
					}
					UpdateAIValues();
				}
			}
		}
		
		bool isDeadKing = (moveCount == moveSuccessCount);
		Debug.LogWarning("Board : IsDeadKing : " + moveCount + " / " + moveSuccessCount + ", Dead King? " + isDeadKing);
		focusedPiece = null;
		return isDeadKing;
	}
	
	/// <summary>
	/// Searches the mover's moves for the one that leaves the mover's own attack point highest
	/// after rescoring with the opponent to move. Moves that leave the mover's king capturable, or
	/// whose victim is the mover's king, are passed over. Equal scores replace the current best on
	/// a coin flip from Random.Range(0, 2), which returns 0 or 1. The result is the best score
	/// minus the score before the search, so 12 against 9 gives 3; with no qualifying move the best
	/// stays -9999.
	/// </summary>
	private float FindMaximumAttackPointChoice()
	{
		float prevAttackPoint;
		float currAttackPoint;
		Piece[] sidePieces = null;
		if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			sidePieces = blacks;
			currAttackPoint = blackAttackPoint;
		}
		else
		{
			sidePieces = whites;
			currAttackPoint = whiteAttackPoint;
		}
		prevAttackPoint = currAttackPoint;
		
		currAttackPoint = -9999f;
		mostAttackPiece = null;
		mostAttackBlock = null;
		
		for(int k = 0; k < sidePieces.Length; k++)
		{
			Piece attackerPiece = sidePieces[k];
			if(!attackerPiece.isAlive)
				continue;
			
			BoardBlock originalBlock = blocks[attackerPiece.Row()][attackerPiece.Column()];
			
			focusedPiece = attackerPiece;
			
			// Candidates are gathered into a buffer the size of the whole board and only the first
			// count entries are used, the same set GetMovableBlocks returns.
			BoardBlock[] moveCandidates = new BoardBlock[GlobalDictionary.MAX_ROW * GlobalDictionary.MAX_COLUMN];
			int count = 0;
			for(int i = 0; i < GlobalDictionary.MAX_ROW; i++) {
				for(int j = 0; j < GlobalDictionary.MAX_COLUMN; j++) {
					if(blocks[i][j].IsMovable(attackerPiece)) {
						moveCandidates[count++] = blocks[i][j];
					}
				}
			}
			
			for(int i = 0; i < count; i++)
			{
				float result = 0;
				
				// batch update
				// Process Touch
				Piece victim = null;
				if(moveCandidates[i].blockOwner && moveCandidates[i].blockOwner.kingdom != turn)
				{
					victim = moveCandidates[i].blockOwner;
					victim.isAlive = false;
				}
				if(moveCandidates[i].isEnPassant)
				{
					victim = moveCandidates[i].GetEnPassantTarget();
					victim.isAlive = false;
				}
				if(victim)	ClearPiece(victim);
				attackerPiece.SetPositionVirtual(moveCandidates[i].row, moveCandidates[i].column);
				
				// Flipping the turn scores the position with the opponent to move, so the mover's
				// ShallDie flag now tells whether its king is exposed; flipping back restores turn
				// before the checks below.
				TurnChange();
				UpdateAIValues();
				TurnChange();

				if(turn == GlobalDictionary.Kingdom.BLACK)
				{
					result += blackAttackPoint;
				}
				else
				{
					result += whiteAttackPoint;
				}
				if(GlobalDictionary.instance.showAIDebug)	Debug.Log("AI : " + attackerPiece + " at " + attackerPiece.position + " => " + moveCandidates[i].GetPosition() + " then victim = " + victim + ", result = " + result);
				
				// determine balance
				bool isSafeMove = true;
				if(turn == GlobalDictionary.Kingdom.BLACK)
				{
					if(blackKingShallDie || victim == blackKing)
					{
						isSafeMove = false;
					}
				}
				else if(turn == GlobalDictionary.Kingdom.WHITE)
				{
					if(whiteKingShallDie || victim == whiteKing)
					{
						isSafeMove = false;
					}
				}
				
				if(isSafeMove)
				{
					if(result > currAttackPoint)
					{
						currAttackPoint = result;
						mostAttackPiece = attackerPiece;
						mostAttackBlock = moveCandidates[i];
					}
					else if(result == currAttackPoint)
					{
						int chance = Random.Range(0, 2);
						if(chance > 0)
						{
							currAttackPoint = result;
							mostAttackPiece = attackerPiece;
							mostAttackBlock = moveCandidates[i];
						}
					}
				}
				
				// rollback
				if(victim)
				{
					victim.isAlive = true;
					victim = null;
				}
				attackerPiece.SetPositionVirtual(originalBlock.row, originalBlock.column);
				
				// Re-registering every living piece restores the blockOwner links the virtual move
				// changed, and the following UpdateAIValues restores the flags and scores of the
				// real position for the next candidate.
				for(int l = 0; l < pieces.Length; l++)
				{
					if(!pieces[l].isAlive)	continue;
					SetPiece(pieces[l]);
				}
				UpdateAIValues();
			}
		}
		
		focusedPiece = null;
		return (currAttackPoint - prevAttackPoint);
	}
	
	/// <summary>
	/// Same search as FindMaximumAttackPointChoice, but it keeps the move that leaves the
	/// opponent's attack point lowest, starting from 99999, and returns how far that lies below the
	/// opponent's score before the search; 10 down to 7 gives 3. The candidates come from
	/// GetMovableBlocks.
	/// </summary>
	private float FindMinimumAttackPointChoice()
	{
		float prevAttackPoint;
		float currAttackPoint;
		Piece[] sidePieces = null;
		if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			sidePieces = blacks;
			currAttackPoint = whiteAttackPoint;
		}
		else
		{
			sidePieces = whites;
			currAttackPoint = blackAttackPoint;
		}
		prevAttackPoint = currAttackPoint;
		currAttackPoint = 99999f;
		mostDefensePiece = null;
		mostDefenseBlock = null;
		
		for(int k = 0; k < sidePieces.Length; k++)
		{
			Piece attackerPiece = sidePieces[k];
			if(!attackerPiece.isAlive)
				continue;
			
			BoardBlock originalBlock = blocks[attackerPiece.Row()][attackerPiece.Column()];
			
			focusedPiece = attackerPiece;
			
			BoardBlock[] moveCandidates = GetMovableBlocks(attackerPiece);
			
			for(int i = 0, iend = moveCandidates.Length; i < iend; i++)
			{
				float result = 0;
				
				// batch update
				// Process Touch
				Piece victim = null;
				if(moveCandidates[i].blockOwner && moveCandidates[i].blockOwner.kingdom != turn)
				{
					victim = moveCandidates[i].blockOwner;
					victim.isAlive = false;
				}
				if(moveCandidates[i].isEnPassant)
				{
					victim = moveCandidates[i].GetEnPassantTarget();
					victim.isAlive = false;
				}
				if(victim)	ClearPiece(victim);
				attackerPiece.SetPositionVirtual(moveCandidates[i].row, moveCandidates[i].column);
				
				TurnChange();
				UpdateAIValues();
				TurnChange();

				if(turn == GlobalDictionary.Kingdom.BLACK)
				{
					result += whiteAttackPoint;
				}
				else
				{
					result += blackAttackPoint;
				}
				if(GlobalDictionary.instance.showAIDebug)	Debug.Log("AI : " + attackerPiece + " at " + attackerPiece.position + " => " + moveCandidates[i].GetPosition() + " then victim = " + victim + ", result = " + result);
				
				// determine balance
				bool isSafeMove = true;
				if(turn == GlobalDictionary.Kingdom.BLACK)
				{
					if(blackKingShallDie || victim == blackKing)
					{
						isSafeMove = false;
					}
				}
				else if(turn == GlobalDictionary.Kingdom.WHITE)
				{
					if(whiteKingShallDie || victim == whiteKing)
					{
						isSafeMove = false;
					}
				}
				
				if(isSafeMove)
				{
					if(result < currAttackPoint)
					{
						currAttackPoint = result;
						mostDefensePiece = attackerPiece;
						mostDefenseBlock = moveCandidates[i];
					}
					else if(result == currAttackPoint)
					{
						int chance = Random.Range(0, 2);
						if(chance > 0)
						{
							currAttackPoint = result;
							mostDefensePiece = attackerPiece;
							mostDefenseBlock = moveCandidates[i];
						}
					}
				}
				
				// rollback
				if(victim)
				{
					victim.isAlive = true;
					victim = null;
				}
				attackerPiece.SetPositionVirtual(originalBlock.row, originalBlock.column);
				
				for(int l = 0; l < pieces.Length; l++)
				{
					if(!pieces[l].isAlive)	continue;
					SetPiece(pieces[l]);
				}
				UpdateAIValues();
			}
		}
		
		focusedPiece = null;
		return (prevAttackPoint - currAttackPoint);
	}
	
	/// <summary>
	/// Rescores the position for the new side to move, then puts that side's indicator at the board
	/// origin and parks the other 100 units along the board's down direction.
	/// </summary>
	private void UpdateTurn()
	{
		UpdateAIValues();
		
		// Show turn indicator
		if(turn == GlobalDictionary.Kingdom.WHITE)
		{
			if(whiteTurnIndicator)
			{
				whiteTurnIndicator.transform.localPosition = Vector3.zero;
			}
			if(blackTurnIndicator)
			{
				blackTurnIndicator.transform.localPosition = transform.up * -100;
			}
		}
		else if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			if(GlobalDictionary.instance.whiteTurnIndicator)
			{
				whiteTurnIndicator.transform.localPosition = transform.up * -100;
			}
			if(GlobalDictionary.instance.blackTurnIndicator)
			{
				blackTurnIndicator.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	// Called By Piece
	public void Kill(Piece victim, Piece killer, bool playDeath=true) {
		// Records the kill, increments the killer's killCount and frees the victim's block before
		// marking it dead. With playDeath the death animation runs in ProcessDeath; otherwise the
		// object is hidden at once, as after a battle. A null victim only logs an error.
		if(victim)
		{
			GAManager.SendEvent(chessMode, "Killed", victim.kingdom.ToString() + "_" + victim.type.ToString(), 1);
			GAManager.SendEvent(chessMode, "Kill", killer.kingdom.ToString() + "_" + killer.type.ToString(), 1);
			killer.killCount++;
			
			ClearPiece(victim);
			victim.isAlive = false;
			if(playDeath)
			{	
				StartCoroutine(ProcessDeath(victim));
			}
			else
			{
				victim.gameObject.SetActive(false);
			}
		}
		else
			Debug.LogError("Kill Nobody");
	}
	
	/// <summary>
	/// Acts only on a piece already marked dead. It forces the champion form, plays the death
	/// animation with the side's death effect half a unit above the piece, waits for the clip but
	/// at most 2 seconds (a 3.5 second clip waits 2), then deactivates the piece.
	/// </summary>
	private IEnumerator ProcessDeath(Piece piece)
	{
		if(!piece.isAlive)
		{
			while(piece.morphControl.state != ChessMorph.MorphState.CHAMPION)
			{
				piece.morphControl.SetChessChampion();
				yield return null;
			}
			
			Debug.Log("Process Death : piece = " + piece);
			piece.animationControl.PlayDie();
			if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
			{
				if(GlobalDictionary.instance.whiteDieEffect)
				{
					Instantiate(GlobalDictionary.instance.whiteDieEffect, piece.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				}
			}
			else if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
			{
				if(GlobalDictionary.instance.blackDieEffect)
				{
					Instantiate(GlobalDictionary.instance.blackDieEffect, piece.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				}
			}
			if(piece.animationControl.die)
			{
				Debug.Log("Process Death : Wait = " + piece.animationControl.die.length);
				yield return new WaitForSeconds(Mathf.Min(piece.animationControl.die.length, 2f));
			}
			
			piece.gameObject.SetActive(false);
			
		}
		yield return null;
	}
	
	// Called by Piece
	public void TurnOver() {
		
		// Ends a move, and does nothing during a promotion choice. After a battle the hidden
		// pieces and disabled blocks are restored; if the defender died it is removed and the
		// attacker walks onto its square with MovePiece, whose own TurnOver call finishes the
		// turn, so this call returns early. Otherwise the turn flips, the board is rescored, and
		// the end checks run in order: check with no movable piece, stalemate, a dead king, then
		// IsDeadKing. turnCount grows only when the game goes on.
		if(phase == GlobalDictionary.Phase.PROMOTION_SELECT)	return;
		
		if(phase == GlobalDictionary.Phase.BATTLE)
		{
			TurnOnModelAfterBattle();
			
			for(int i=0;i<GlobalDictionary.MAX_ROW;i++)
			{
				for(int j=0;j<GlobalDictionary.MAX_COLUMN;j++)
				{
					blocks[i][j].enabled = true;
				}
			}
			
			// ClearPiece frees the attacker's old square before the walk; MovePiece ends with
			// SetPosition on the defender's square.
			if(!battleDefender.isAlive)
			{
				Kill(battleDefender, battleAttacker, false);
				ClearPiece(battleAttacker);
				phase = GlobalDictionary.Phase.MOVE;
				
				StartCoroutine(MovePiece(battleDefender.Row(), battleDefender.Column(), battleAttacker));
				return;
			}
			else
			{
				// The defender survived and the attacker never left, so the attacker's blockOwner
				// link is restored and both return to idle.
				SetPiece(battleAttacker);
				battleAttacker.animationControl.PlayIdle();
				battleDefender.animationControl.PlayIdle();
			}
			battleAttacker = null;
			battleDefender = null;
		}
		
		// Change phase
		TurnChange();
		UpdateTurn();
		phase = GlobalDictionary.Phase.WAIT;
		
		CheckMovablePieces();
		
		// Check and mate are detected here only when the checked-effect prefab is assigned; with
		// it, a side in check with no movable piece loses at once.
		if(whiteKing.isAlive && whiteKing.GetBlock().isBlackAttackable)
		{
			if(GlobalDictionary.instance.whiteKingCheckedEffect)
			{
				if(movableWhites == 0)
				{
					GameOver(GlobalDictionary.GameResult.BLACK_WIN);
					return;
				}
				Debug.Log("White king is in check.");
				Instantiate(GlobalDictionary.instance.whiteKingCheckedEffect);
				blackCheckCount++;
			}
		}
		
		if(blackKing.isAlive && blackKing.GetBlock().isWhiteAttackable)
		{
			if(GlobalDictionary.instance.blackKingCheckedEffect)
			{
				if(movableBlacks == 0)
				{
					GameOver(GlobalDictionary.GameResult.WHITE_WIN);
					return;
				}
				Debug.Log("Black king is in check.");
				Instantiate(GlobalDictionary.instance.blackKingCheckedEffect);
				whiteCheckCount++;
			}
		}
		
		// A side to move with no movable piece that the checks above did not end is a stalemate
		// draw, again only when the stalemate effect prefab is set.
		if(turn == GlobalDictionary.Kingdom.WHITE)
		{
			if(movableWhites == 0)
			{
				if(GlobalDictionary.instance.staleMateEffect)
				{
					Debug.LogWarning("CHESS : DRAW : Stalemate");
					Instantiate(GlobalDictionary.instance.staleMateEffect);
					GameOver(GlobalDictionary.GameResult.DRAW);
					return;
				}
			}
		}
		else if(turn == GlobalDictionary.Kingdom.BLACK)
		{
			if(movableBlacks == 0)
			{
				if(GlobalDictionary.instance.staleMateEffect)
				{
					Debug.LogWarning("CHESS : DRAW : Stalemate");
					Instantiate(GlobalDictionary.instance.staleMateEffect);
					GameOver(GlobalDictionary.GameResult.DRAW);
					return;
				}
			}
		}
		
		if(!whiteKing.isAlive)
		{
			GameOver(GlobalDictionary.GameResult.BLACK_WIN);
			return;
		}
		else if(!blackKing.isAlive) 
		{
			GameOver(GlobalDictionary.GameResult.WHITE_WIN);
			return;
		}
		else if(IsDeadKing())
		{
			if(turn == GlobalDictionary.Kingdom.BLACK)
			{
				GameOver(GlobalDictionary.GameResult.WHITE_WIN);
				return;
			}
			else if(turn == GlobalDictionary.Kingdom.WHITE)
			{
				GameOver(GlobalDictionary.GameResult.BLACK_WIN);
				return;
			}
			else
			{
				Debug.LogError("Board : TurnOver : Unexpected Turn " + turn);
			}
		}
		
		Debug.LogWarning("Turn Over : " + turnCount + ", turn = " + turn + ", white/black = " + whiteAttackPoint + " / " + blackAttackPoint);
		turnCount++;
	}
	
	/// <summary>
	/// Counts pieces, not moves: a side whose only mobile piece has three moves gives 1.
	/// GetMovableBlocks returns an empty array when a piece has no move.
	/// </summary>
	private void CheckMovablePieces()
	{
		movableWhites = 0;
		movableBlacks = 0;
		
		for(int i = 0; i < whites.Length; i++)
		{
			if(whites[i].isAlive)
			{
				BoardBlock[] movableBlocks = GetMovableBlocks(whites[i]);
				if(movableBlocks != null && movableBlocks.Length > 0)
				{
					movableWhites++;
				}
			}
		}
		
		for(int i = 0; i < blacks.Length; i++)
		{
			if(blacks[i].isAlive)
			{
				BoardBlock[] movableBlocks = GetMovableBlocks(blacks[i]);
				if(movableBlocks != null && movableBlocks.Length > 0)
				{
					movableBlacks++;
				}
			}
		}
	}
	
	/// <summary>
	/// Disabling the component stops Update, so no further input or AI move runs. The result popup
	/// for the outcome is spawned only when its prefab is set, and it receives this board as its
	/// board.
	/// </summary>
	private void GameOver(GlobalDictionary.GameResult result)
	{	
		if(adManagher != null)
		{
			adManagher.ShowInterstitialAd();
		}
		
		// Log Game Analysis.
		GAManager.SendEvent(chessMode, "GameResult", result.ToString(), 1); 
			
		enabled = false;
		Debug.LogWarning("GameOver");
		switch(result)
		{
		case GlobalDictionary.GameResult.BLACK_WIN:
			if(GlobalDictionary.instance.blackWin)
			{
				Debug.Log("Black Wins");
				GameObject newResult = (GameObject)Instantiate(GlobalDictionary.instance.blackWin);
				ResultPopUp newGameState = newResult.GetComponent<ResultPopUp>();
				newGameState.board = this;
			}
			break;
		case GlobalDictionary.GameResult.WHITE_WIN:
			if(GlobalDictionary.instance.whiteWin)
			{
				Debug.Log("White Wins");
				GameObject newResult = (GameObject)Instantiate(GlobalDictionary.instance.whiteWin);
				ResultPopUp newGameState = newResult.GetComponent<ResultPopUp>();
				newGameState.board = this;
			}
			break;
		case GlobalDictionary.GameResult.DRAW:
			if(GlobalDictionary.instance.draw)
			{
				Debug.Log("Draw");
				GameObject newResult = (GameObject)Instantiate(GlobalDictionary.instance.draw);
				ResultPopUp newGameState = newResult.GetComponent<ResultPopUp>();
				newGameState.board = this;
			}
			break;
		}
	}
	
	/// <summary>
	/// Sends a give-up event, waits the given seconds and reloads the current scene, which discards
	/// the whole board.
	/// </summary>
	private IEnumerator RestartAfter(float time)
	{
		GAManager.SendEvent(chessMode, "GameResult", "GiveUpAndRestart", 1);	
		yield return new WaitForSeconds(time);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	//==================================================================
	// Chess Notation
	//==================================================================
	public static string ChessIndexToString(int row, int column)
	{
		// Writes the row as a digit counted from '1' and the column as a letter counted from 'a',
		// row first: row 0, column 4 gives "1e". RowFromString and ColumnFromString read the same
		// order back.
		char rowChar = (char)('1' + row);
		char columnChar = (char)('a' + column);
		return rowChar.ToString() + columnChar;
	}
	
	public static int RowFromString(string position)
	{
		// Accepts exactly two characters, a digit '1' to '8' then a letter 'a' to 'h', and returns
		// the digit minus '1', so "1e" gives 0. Any other input logs an error and returns 0.
		char[] chars = position.ToCharArray();
		if(chars.Length != 2)
		{
			Debug.LogError("RowFromString : Invalid Argument : " + position);
			return 0;
		}
		if(chars[0] < '1' || chars[0] > '8')
		{
			Debug.LogError("RowFromString : Invalid Argument : " + position);
			return 0;
		}
		if(chars[1] < 'a' || chars[1] > 'h')
		{
			Debug.LogError("RowFromString : Invalid Argument : " + position);
			return 0;
		}
		return chars[0] - '1';
	}
	
	public static int ColumnFromString(string position)
	{
		// Same validation as RowFromString, returning the letter minus 'a', so "1e" gives 4.
		char[] chars = position.ToCharArray();
		if(chars.Length != 2)
		{
			Debug.LogError("RowFromString : Invalid Argument : " + position);
			return 0;
		}
		if(chars[0] < '1' || chars[0] > '8')
		{
			Debug.LogError("RowFromString : Invalid Argument : " + position);
			return 0;
		}
		if(chars[1] < 'a' || chars[1] > 'h')
		{
			Debug.LogError("RowFromString : Invalid Argument : " + position);
			return 0;
		}
		return chars[1] - 'a';
	}
	
	//==================================================================
	// Process Inputs
	//==================================================================
	private void ProcessInput() {
		// Converts the touch on the ground plane to a square by undoing the block offsets and
		// rounding: y = 0.2 gives floor(0.2 + 3.5 + 0.5) = 4, the row whose centre sits at 0.5.
		// The chess input runs only when touchCount has changed since the last handled touch, so
		// each touch is acted on once.
		int row = Mathf.FloorToInt(groundInput.y - yOffset + 0.5f);
		int column = Mathf.FloorToInt(groundInput.x - xOffset + 0.5f);
		if(groundInput.touchCount != previousTouchCount) {
			previousTouchCount = groundInput.touchCount;
			ProcessChessInput(row, column);
		}
	}
	
	/// <summary>
	/// Feeds an AI or replayed move through the human input path: the piece is focused and
	/// touchCount raised, so ProcessChessInput sees a touch different from the selection and treats
	/// the square as a destination. CheckMoveable is run on the target with the piece before the
	/// move branch reads the block's isMovable flag.
	/// </summary>
	private void ProcessAIInput(int row, int column, Piece piece) {
		// Controll Focused Piece
		focusedPiece = piece;
		
		groundInput.touchCount++;
		blocks[row][column].CheckMoveable(piece);
		
		// Real Input
		ProcessChessInput(row, column);
	}
	
	/// <summary>
	/// Handles one touched square; squares off the board are ignored. Without a selection, a touch
	/// on a piece selects it. With a selection, a touch from a new touchCount cancels it when it
	/// hits the same piece, plays a move when the block is movable and the piece belongs to the
	/// side to move, or else switches the selection to the touched block's owner.
	/// </summary>
	private void ProcessChessInput(int row, int column)
	{
		Debug.Log("ProcessChessInput : " + row + ", " + column);
		// Do not touch out of range them.
		if(row >= 0 && row < GlobalDictionary.MAX_ROW && column >= 0 && column < GlobalDictionary.MAX_COLUMN) {	// check range touch
			
			// If there's focused chess piece
			if(focusedPiece) {
				// Check valid corp
				if(groundInput.touchCount != selectTouchCount) {		// wrong touch
					
					Debug.Log("ProcessChessInput : " + focusedPiece + ", " + blocks[row][column].blockOwner);
					
					if(focusedPiece != blocks[row][column].blockOwner)
					{
						if(GlobalDictionary.instance.showAIDebug)
							blocks[row][column].CheckAttackable();
					}
					else
					{
						focusedPiece = null;
						Debug.Log("ProcessChessInput : CANCEL : focusedPiece = " + focusedPiece);
					}
					
					if(focusedPiece)
					{
						// The move is logged and appended to the save file as the piece's position
						// and the target square, the two-token line LoadFile reads back.
						if(blocks[row][column].isMovable && focusedPiece.kingdom == turn) {	// Move?
							Debug.LogWarning("CHESS LOG :  " + turn + " : " + turnCount + " : " + focusedPiece.row + "" + focusedPiece.column + " => " + ChessIndexToString(row, column));
							if(fileWrite != null)
							{
								fileWrite.WriteLine(focusedPiece.position + " " + ChessIndexToString(row, column));
								fileWrite.Flush();
							}
							// A capture: classic mode and AI moves resolve at once in
							// KillAndMovePiece, while a human in battle mode fights it out through
							// BattleStart; focusedPiece is cleared so later touches start a new
							// selection.
							if(blocks[row][column].blockOwner && blocks[row][column].blockOwner.kingdom != focusedPiece.kingdom) {		// occur
								
								bool isAI = false;
								if(turn == GlobalDictionary.Kingdom.BLACK)
								{
									if(isBlackAI)
									{
										isAI = true;
									}
								}
								else if(turn == GlobalDictionary.Kingdom.WHITE)
								{
									if(isWhiteAI)
									{
										isAI  = true;
									}
								}
								
								if(GlobalDictionary.classicMode || isAI)
								{
									Debug.Log("Attack On (" + row + ", " + column + ") : " + blocks[row][column]);
									
									phase = GlobalDictionary.Phase.MOVE;
									StartCoroutine(KillAndMovePiece(blocks[row][column].blockOwner, row, column, focusedPiece));
									
									focusedPiece = null;
								}
								else
								{
									Debug.Log("Battle With (" + row + ", " + column + ") : " + blocks[row][column]);
									phase = GlobalDictionary.Phase.BATTLE;
									StartCoroutine(BattleStart(focusedPiece, blocks[row][column].blockOwner));
									focusedPiece = null;
								}
							} else if(focusedPiece.type == GlobalDictionary.PieceType.KING && Mathf.Abs(focusedPiece.Column() - column) == 2) {		// Castling
								Debug.Log("Castling");
								
								if(GlobalDictionary.instance.castlingEffect)
								{
									Instantiate (GlobalDictionary.instance.castlingEffect);
								}
								
								phase = GlobalDictionary.Phase.MOVE;
								
								if(column > focusedPiece.Column()) {													// Right
									if(focusedPiece.kingdom == GlobalDictionary.Kingdom.WHITE) {
										StartCoroutine(Castling(whiteKing, whiteRookRight));
									} else if(focusedPiece.kingdom == GlobalDictionary.Kingdom.BLACK) {
										StartCoroutine(Castling(blackKing, blackRookRight));
									}
								} else {																				// Left
									if(focusedPiece.kingdom == GlobalDictionary.Kingdom.WHITE) {
										StartCoroutine(Castling(whiteKing, whiteRookLeft));
									} else if(focusedPiece.kingdom == GlobalDictionary.Kingdom.BLACK) {
										StartCoroutine(Castling(blackKing, blackRookLeft));
									}
								}
							} else {																					// Move only
								
								if(blocks[row][column].isEnPassant)
								{
									Debug.LogWarning("En Passant");
									if(GlobalDictionary.instance.enPassantEffect)
									{
										Instantiate (GlobalDictionary.instance.enPassantEffect);
									}
									// En passant: landing on row 2 captures the white pawn on row
									// 3 and landing on row 5 the black pawn on row 4; any other
									// row, or a wrong or missing piece there, only logs an error
									// and the move still goes ahead.
									if(row == 2)
									{
										if(blocks[3][column].blockOwner)
										{
											if(blocks[3][column].blockOwner.kingdom == GlobalDictionary.Kingdom.WHITE)
											{
												GAManager.SendEvent(chessMode, "En Passant", focusedPiece.gameObject.ToString() + " KILLS " + blocks[3][column].blockOwner.gameObject.ToString(), 1); 
												Kill(blocks[3][column].blockOwner, focusedPiece);
											}
											else
											{
												Debug.LogError("Chess Error : En Passant Error : Invalid target : target = " + blocks[3][column].blockOwner);
											}
										}
										else
										{
											Debug.LogError("Chess Error : En Passant Error : No Target : row = 3, column = " + column);
										}
									}
									else if(row == 5)
									{
										if(blocks[4][column].blockOwner)
										{
											if(blocks[4][column].blockOwner.kingdom == GlobalDictionary.Kingdom.BLACK)
											{
												GAManager.SendEvent(chessMode, "En Passant", focusedPiece.gameObject.ToString() + " KILLS " + blocks[4][column].blockOwner.gameObject.ToString(), 1); 
												Kill(blocks[4][column].blockOwner, focusedPiece);
											}
											else
											{
												Debug.LogError("Chess Error : En Passant Error : Invalid target : target = " + blocks[4][column].blockOwner);
											}
										}
										else
										{
											Debug.LogError("Chess Error : En Passant Error : No Target : row = 4, column = " + column);
										}
									}
									else
									{
										Debug.LogError("Chess Error : En Passant Error : Unexpected row : row = " + row);
									}
								}
								
								phase = GlobalDictionary.Phase.MOVE;
								StartCoroutine(MovePiece(row, column, focusedPiece));
							}
						// change piece selection.
						} else if(focusedPiece != blocks[row][column].blockOwner)
						{
							focusedPiece = blocks[row][column].blockOwner;
							if(focusedPiece)
							{
								// process similar things as the selecting focusedPiece came from the Start phase.
								selectTouchCount = groundInput.touchCount;
								focusedPiece.selectedTime = Time.time;
								if(focusedPiece.morphControl)
								{
									if(focusedPiece.morphControl.SetChessChampion())
									{
										if(focusedPiece)
										{
											StartCoroutine(GetReady(focusedPiece));
										}
									}
								}
							}
						}
					}
				}
			} else {														// focuse piece is not selected yet.
				
				if(GlobalDictionary.instance.showAIDebug)
					blocks[row][column].CheckAttackable();
			
				// The selection is dropped again when the piece's morph control refuses the
				// champion form.
				focusedPiece = blocks[row][column].blockOwner;
				if(focusedPiece != null)
				{
					// record selection.
					selectTouchCount = groundInput.touchCount;
					focusedPiece.selectedTime = Time.time;
					if(focusedPiece.morphControl)
					{
						if(focusedPiece.morphControl.SetChessChampion())
						{
							if(focusedPiece)
							{
								StartCoroutine(GetReady(focusedPiece));
							}
						}
						else
							focusedPiece = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits frame by frame until the piece's morph reaches CHAMPION, then plays its ready
	/// animation if it has an animation control.
	/// </summary>
	private IEnumerator GetReady(Piece piece)
	{
		while(piece.morphControl.state != ChessMorph.MorphState.CHAMPION)
		{
			yield return null;
		}
		
		if(piece.animationControl)
		{
			piece.animationControl.PlayReady();
		}
	}
	
	// ClassicBattle
	// Temp vars
	private Piece battleAttacker;
	/// <summary>
	/// Kept for TurnOver, which reads battleDefender.isAlive after the battle to decide the
	/// outcome.
	/// </summary>
	private Piece battleDefender;
	/// <summary>
	/// Prepares and starts a battle: both pieces are switched to champion form, then polled every
	/// tenth of the defender's morphingTime until both are CHAMPION, set to idle and given two more
	/// frames. A melee attacker hides every other living piece, and every block is disabled before
	/// battleManager takes over; TurnOver's BATTLE branch undoes both.
	/// </summary>
	private IEnumerator BattleStart(Piece attacker, Piece defender)
	{
		// Change Phase
		battleAttacker = attacker;
		battleDefender = defender;
		
		// Wait morphing finish.
		yield return null;
		
		while(!attacker.morphControl.SetChessChampion())
		{
			yield return null;
		}
		
		while(!defender.morphControl.SetChessChampion())
		{
			yield return null;
		}
		
		while(true)
		{
			yield return new WaitForSeconds(defender.morphControl.morphingTime * 0.1f);
			if(attacker.morphControl.state == ChessMorph.MorphState.CHAMPION &&
				defender.morphControl.state == ChessMorph.MorphState.CHAMPION)
				break;
		}
		
		attacker.animationControl.PlayIdle();
		defender.animationControl.PlayIdle();
		
		yield return null; // wait morph release
		
		yield return null;
		
		if(attacker.attackType == GlobalDictionary.AttackType.MELEE)
		{
			TurnOffModelForBattle(attacker, defender);
		}
		
		for(int i=0;i<GlobalDictionary.MAX_ROW;i++)
		{
			for(int j=0;j<GlobalDictionary.MAX_COLUMN;j++)
			{
				blocks[i][j].enabled = false;
			}
		}
		
		GlobalDictionary.instance.battleManager.StartBattle(attacker, defender);
	}
	
	/// <summary>
	/// Plays both pieces' ready animations for the shorter of the two clips, then moves the king
	/// two columns toward the rook and puts the rook on the column the king crossed: a king on
	/// column 4 with a rook on 7 ends on 6 with the rook on 5, and with a rook on 0 on 2 and 3.
	/// Both morph back to piece form before TurnOver.
	/// </summary>
	private IEnumerator Castling(Piece king, Piece rook)
	{
		GAManager.SendEvent(chessMode, "Castling", king.gameObject.ToString() + " : " + rook.gameObject.ToString(), 1); 
		
		phase = GlobalDictionary.Phase.MOVE;
		focusedPiece = null;
		
		while(king.morphControl.state != ChessMorph.MorphState.CHAMPION)
		{
			king.morphControl.SetChessChampion();
			yield return null;
		}
		while(rook.morphControl.state != ChessMorph.MorphState.CHAMPION)
		{
			rook.morphControl.SetChessChampion();
			yield return null;
		}
		
		king.animationControl.PlayReady();
		rook.animationControl.PlayReady();
		
		yield return new WaitForSeconds(Mathf.Min(king.animationControl.ready.length, rook.animationControl.ready.length));
		
		king.animationControl.PlayIdle();
		rook.animationControl.PlayIdle();
		
		// Change Positions
		int columnKing = king.Column();
		int columnRook = rook.Column();
		if(columnRook > columnKing) {
			king.SetPosition(king.Row(), columnKing + 2);
			rook.SetPosition(king.Row(), columnKing + 1);
		} else {
			king.SetPosition(king.Row(), columnKing - 2);
			rook.SetPosition(king.Row(), columnKing - 1);
		}
		
		while(king.morphControl.state != ChessMorph.MorphState.PIECE)
		{
			king.morphControl.SetChessPiece();
			yield return null;
		}
		while(rook.morphControl.state != ChessMorph.MorphState.PIECE)
		{
			rook.morphControl.SetChessPiece();
			yield return null;
		}
		TurnOver();
	}
	
	/// <summary>
	/// Resolves a capture without a battle. Both pieces go to champion form; a white ranged piece
	/// casts its spell from where it stands and kills the victim before moving, otherwise the piece
	/// slides toward the square and strikes once it is within 1.5 units of the victim. Death waits
	/// are capped at 2 seconds. After the slide the piece turns back to its first rotation, takes
	/// the square with SetPosition and, if the phase is still MOVE, morphs back and calls TurnOver.
	/// </summary>
	private IEnumerator KillAndMovePiece(Piece victim, int row, int column, Piece piece)
	{
		focusedPiece = null;
		while(!piece.morphControl.SetChessChampion())
		{
			yield return null;
		}
		while(!victim.morphControl.SetChessChampion())
		{
			yield return null;
		}
		
		while(piece.morphControl.state != ChessMorph.MorphState.CHAMPION)
		{
			yield return null;
		}
		while(victim.morphControl.state != ChessMorph.MorphState.CHAMPION)
		{
			yield return null;
		}
		
		// Move THE PIECE
		Vector3 startPosition = piece.transform.position;
		Vector3 destination = blocks[row][column].transform.position;
		Vector3 delta = destination - startPosition;
		Vector3 direction = delta.normalized;
		Quaternion originalRotation = piece.transform.rotation;
		Quaternion movingRotation = Quaternion.LookRotation(direction);
		
		// With moveRange the walk takes 1 / movingSpeed seconds whatever the distance; otherwise
		// progress grows by movingSpeed / distance per second, so the piece covers movingSpeed
		// units per second: speed 2 over 4 units gives 0.5 per second and a 2 second walk.
		float speed;
		if(piece.animationControl.moveRange)
			speed = piece.animationControl.movingSpeed;
		else
			speed = piece.animationControl.movingSpeed / delta.magnitude;
		
		// This local phase is the walk's progress from 0 to 1 and hides the board's phase field,
		// which is reached through this.phase below.
		float phase = 0;
		
		bool doAttack = true;
		if(piece.kingdom == GlobalDictionary.Kingdom.WHITE && piece.attackType == GlobalDictionary.AttackType.RANGE)
		{
			// Range attack
			piece.transform.LookAt(victim.transform.position);
			float waitTime = piece.rangeActionHandler.SpellAttack(victim);
			yield return new WaitForSeconds(waitTime);
			
			// Kill
			Kill(victim, piece);
			
			// Process Victim's Death
			if(victim.animationControl.die)
			{
				yield return new WaitForSeconds(Mathf.Min(victim.animationControl.die.length, 2f));
			}
			
			// need not melee attack
			doAttack = false;
		}
		
		while(phase <= 1) {
			// The lerp factor phase*3 reaches 1 a third of the way along, so the piece faces its
			// direction early in the walk.
			piece.transform.rotation = Quaternion.Lerp(piece.transform.rotation, movingRotation, phase*3f);
			piece.transform.position = Vector3.Lerp(startPosition, destination, phase);
			phase += Time.deltaTime * speed;
			
			
			if(doAttack && Vector3.Distance(victim.transform.position, piece.transform.position) < 1.5f)
			{
				piece.transform.LookAt(victim.transform.position);
				doAttack = false; // once only.
				
				if(piece.meleeeActionControl != null)
				{
					float waitTime = piece.meleeeActionControl.ActionAttack();
					yield return new WaitForSeconds(waitTime + 0.2f);
				}
				
				// Kill
				Kill(victim, piece);
				
				// Process Victim's Death
				if(victim.animationControl.die)
				{
					yield return new WaitForSeconds(Mathf.Min(victim.animationControl.die.length, 2f));
				}
			}
			
			// touch - wait until...
			piece.animationControl.PlayMove();
			yield return null;
		}
		
		
		piece.transform.rotation = movingRotation;
		piece.transform.position = destination;
		
		piece.animationControl.PlayIdle();
		yield return null;
		
		// Rotation Repair
		phase = 0;
		while(phase <= 1)
		{
			piece.transform.rotation = Quaternion.Lerp(piece.transform.rotation, originalRotation, phase);
			phase += Time.deltaTime * speed * 3;
			yield return null;
		}
		piece.transform.rotation = originalRotation;
		
		// Change Position
		piece.SetPosition(row, column);
		
		// When the phase is no longer MOVE, for example PROMOTION_SELECT set by ProcessPromotion,
		// no TurnOver is called here; PostProcessPromotion calls it once the choice is made.
		if(this.phase == GlobalDictionary.Phase.MOVE)
		{
			while(piece.morphControl.state != ChessMorph.MorphState.PIECE)
			{
				piece.morphControl.SetChessPiece();
				yield return null;
			}
			TurnOver();
		}
	}
	
	// Move - (victim X)
	private IEnumerator MovePiece(int row, int column, Piece piece) {
		
		// Walks a piece to a square with no capture, using the same timing as KillAndMovePiece:
		// champion form first, a slide with the move animation, the rotation restored at three
		// times the walk rate, the square taken with SetPosition, then morph back and TurnOver if
		// the phase is still MOVE.
		focusedPiece = null;
		
		while(!piece.morphControl.SetChessChampion())
		{
			yield return null;
		}
		while(piece.morphControl.state != ChessMorph.MorphState.CHAMPION)
		{
			yield return null;
		}
		
		// Move THE PIECE
		Vector3 startPosition = piece.transform.position;
		Vector3 destination = blocks[row][column].transform.position;
		Vector3 delta = destination - startPosition;
		Vector3 direction = delta.normalized;
		Quaternion originalRotation = piece.transform.rotation;
		Quaternion movingRotation = Quaternion.LookRotation(direction);
		
		float speed;
		if(piece.animationControl.moveRange)
			speed = piece.animationControl.movingSpeed;
		else
			speed = piece.animationControl.movingSpeed / delta.magnitude;
		
		float phase = 0;
		while(phase <= 1) {
			// touch - wait until...
			piece.transform.rotation = Quaternion.Lerp(piece.transform.rotation, movingRotation, phase*3f);
			piece.animationControl.PlayMove();
			piece.transform.position = Vector3.Lerp(startPosition, destination, phase);
			
			phase += Time.deltaTime * speed;
			yield return null;
		}
		
		
		piece.transform.rotation = movingRotation;
		piece.transform.position = destination;
		
		piece.animationControl.PlayIdle();
		yield return null;
		
		// Rotation Repair
		phase = 0;
		while(phase <= 1)
		{
			piece.transform.rotation = Quaternion.Lerp(piece.transform.rotation, originalRotation, phase);
			phase += Time.deltaTime * speed * 3;
			yield return null;
		}
		piece.transform.rotation = originalRotation;
		
		// Change Position
		piece.SetPosition(row, column);
		
		if(this.phase == GlobalDictionary.Phase.MOVE)
		{
			while(piece.morphControl.state != ChessMorph.MorphState.PIECE)
			{
				piece.morphControl.SetChessPiece();
				yield return null;
			}
			TurnOver();
		}
	}
	
	// For Initial Setups
	private void SetUp() {
		// Blocks
		blocks = new BoardBlock[GlobalDictionary.MAX_ROW][];
		
		// Block Group
		GameObject blockGroup = new GameObject();
		// One BoardBlock is created per square under this "Blocks" child, each knowing the board
		// and its row and column and starting not movable; row i sits at z = i + yOffset and
		// column j at x = j + xOffset. The pieces array is then filled with whites followed by
		// blacks.
		blockGroup.name = "Blocks";
		blockGroup.transform.position = Vector3.zero;
		blockGroup.transform.rotation = Quaternion.identity;
		blockGroup.transform.parent = transform;
		
		// Create Blocks
		for(int i = 0; i < GlobalDictionary.MAX_ROW; i++) {
			blocks[i] = new BoardBlock[GlobalDictionary.MAX_COLUMN];
			
			for(int j=0; j<GlobalDictionary.MAX_COLUMN; j++) {
				GameObject newBlockGameObject = new GameObject();
				newBlockGameObject.name = "Block [" + i + ", " + j + "]";
				
				blocks[i][j] = newBlockGameObject.AddComponent<BoardBlock>();
				blocks[i][j].board = this;
				blocks[i][j].row = i;
				blocks[i][j].column = j;
				blocks[i][j].isMovable = false;
				
				blocks[i][j].transform.parent = blockGroup.transform;
				blocks[i][j].transform.localPosition = new Vector3(j + xOffset, 0, i + yOffset);
			}
		}
		
		// Create and list pieces
		CreateWhiteKingdom();
		CreateBlackKingdom();
		
		pieces = new Piece[whites.Length + blacks.Length];
		int index = 0;
		
		for(int i=0; i < whites.Length; i++) {
			pieces[index++] = whites[i];
		}
		
		for(int i = 0; i < blacks.Length; i++) {
			pieces[index++] = blacks[i];
		}
	}
	
	/// <summary>
	/// Hands out the board's own arrays, so changes made through them affect the board.
	/// </summary>
	public void GetPieces(out Piece[] _whites, out Piece[] _blacks)
	{
		_whites = whites;
		_blacks = blacks;
	}
	
	/// <summary>
	/// Unlinks a piece and the block at its current Row and Column; it must run before the piece's
	/// position changes, because the block is found from that position.
	/// </summary>
	public void ClearPiece(Piece piece) 
	{
		blocks[piece.Row()][piece.Column()].blockOwner = null;
		piece.block = null;
	}
	
	/// <summary>
	/// Links the piece and the block at its current Row and Column both ways; the AI runs it for
	/// every living piece to rebuild the links after a virtual move.
	/// </summary>
	public void SetPiece(Piece piece) 
	{
		blocks[piece.Row()][piece.Column()].blockOwner = piece;
		piece.block = blocks[piece.Row()][piece.Column()];
	}
	
	/// <summary>
	/// Asks every block whether the piece may move there and returns the hits in row-then-column
	/// order, trimmed to their count; a piece with no move gets an empty array.
	/// </summary>
	public BoardBlock[] GetMovableBlocks(Piece piece)
	{
		BoardBlock[] preBlocks = new BoardBlock[GlobalDictionary.MAX_ROW * GlobalDictionary.MAX_COLUMN];
		int index = 0;
		
		for(int i = 0; i < GlobalDictionary.MAX_ROW; i++) {
			for(int j = 0; j < GlobalDictionary.MAX_COLUMN; j++) {
				if(blocks[i][j].IsMovable(piece)) {
					preBlocks[index++] = blocks[i][j];
				}
			}
		}
		
		BoardBlock[] frozenBlocks = new BoardBlock[index];
		for(int i = 0; i < index; i++)
		{
			frozenBlocks[i] = preBlocks[i];
		}
		
		return frozenBlocks;
	}
	
	// Create White pieces
	public void CreateWhiteKingdom() {
		// White pieces
		whites = new Piece[16];
		
		// Fixed layout used throughout: 0 king, 1 queen, 2 and 3 the left and right rooks, 4 and 5
		// knights, 6 and 7 bishops, 8 to 15 pawns built with index 0 to 7.
		whites[0] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.KING, 0);
		whiteKing = whites[0];
		whites[1] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.QUEEEN, 0);
		whites[2] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.ROOK, 0);
		whiteRookLeft = whites[2];
		whites[3] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.ROOK, 1);
		whiteRookRight = whites[3];
		whites[4] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.KNIGHT, 0);
		whites[5] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.KNIGHT, 1);
		whites[6] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.BISHOP, 0);
		whites[7] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.BISHOP, 1);
		
		for(int i = 0; i < 8; i++) {
			whites[i + 8] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.WHITE, GlobalDictionary.PieceType.PAWN, i);
		}
		
		// Parenting & Transform
		for(int i = 0; i < 16; i++) {
			if(whites[i] == null)	continue;
			whites[i].board = this;
			
			whites[i].transform.parent = this.transform;
			whites[i].SetUp();
		}
	}
	
	// Create Black pieces
	public void CreateBlackKingdom() {
		// Black pieces
		blacks = new Piece[16];
		
		// Same index layout as the white side, so whites[k] and blacks[k] are the same kind of
		// piece.
		blacks[0] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.KING, 0);
		blackKing = blacks[0];
		blacks[1] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.QUEEEN, 0);
		blacks[2] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.ROOK, 0);
		blackRookLeft = blacks[2];
		blacks[3] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.ROOK, 1);
		blackRookRight = blacks[3];
		blacks[4] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.KNIGHT, 0);
		blacks[5] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.KNIGHT, 1);
		blacks[6] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.BISHOP, 0);
		blacks[7] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.BISHOP, 1);
		
		for(int i = 0; i < 8; i++) {
			blacks[i + 8] = new GameObject().AddComponent<Piece>().Set(GlobalDictionary.Kingdom.BLACK, GlobalDictionary.PieceType.PAWN, i);
		}
		
		// Parenting & Transform
		for(int i = 0; i < 16; i++) {
			blacks[i].board = this;
			
			blacks[i].transform.parent = this.transform;
			blacks[i].SetUp();
		}
	}
	
	// Check for Cross blocked
	public bool IsBlockedOnCross(int fromRow, int fromColumn, int toRow, int toColumn)
	{
		// Reports whether any square strictly between two squares on one row or one column has an
		// owner. The end squares are not checked, so neighbouring squares are never blocked, and
		// squares sharing neither row nor column return false; from (0,0) to (0,3) it checks
		// columns 1 and 2.
		if(fromRow == toRow) {
			if(fromColumn < toColumn) {
				for(int column = fromColumn + 1; column < toColumn; column++) {
					if(blocks[fromRow][column].blockOwner) {
						return true;
					}
				}
			} else {
				for(int column = toColumn + 1; column < fromColumn; column++) {
					if(blocks[fromRow][column].blockOwner) {
						return true;
					}
				}
			}
		} else if(fromColumn == toColumn) {
			if(fromRow < toRow) {
				for(int row = fromRow + 1; row < toRow; row++) {
					if(blocks[row][fromColumn].blockOwner) {
						return true;
					}
				}
			} else {
				for(int row = toRow + 1; row < fromRow; row++) {
					if(blocks[row][fromColumn].blockOwner) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Performs the same walk as IsBlockedOnCross, square for square.
	/// </summary>
	public bool IsBlockedOnCrossForAI(int fromRow, int fromColumn, int toRow, int toColumn)
	{
		if(fromRow == toRow) {
			if(fromColumn < toColumn) {
				for(int column = fromColumn + 1; column < toColumn; column++) {
					if(blocks[fromRow][column].blockOwner) {
						return true;
					}
				}
			} else {
				for(int column = toColumn + 1; column < fromColumn; column++) {
					if(blocks[fromRow][column].blockOwner) {
						return true;
					}
				}
			}
		} else if(fromColumn == toColumn) {
			if(fromRow < toRow) {
				for(int row = fromRow + 1; row < toRow; row++) {
					if(blocks[row][fromColumn].blockOwner) {
						return true;
					}
				}
			} else {
				for(int row = toRow + 1; row < fromRow; row++) {
					if(blocks[row][fromColumn].blockOwner) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	// Check for Diagonals blocked
	public bool IsBlockedOnDiagonals(int fromRow, int fromColumn, int toRow, int toColumn) {
		// Steps from the start toward the target one diagonal square at a time and reports whether
		// any square in between has an owner. The step count comes from the row distance alone, so
		// both squares must lie on one diagonal: from (0,0) to (3,3) it checks (1,1) and (2,2).
		int steps = Mathf.Abs(toRow - fromRow) - 1;
		int rowStep = 0;
		int columnStep = 0;
		
		if(fromRow < toRow) {
			rowStep = 1;
		} else {
			rowStep = -1;
		}
		
		if(fromColumn < toColumn) {
			columnStep = 1;
		} else {
			columnStep = -1;
		}
		
		int tempRow = fromRow;
		int tempColumn = fromColumn;
		
		for(int i = 0; i < steps; i++) {
			tempRow += rowStep;
			tempColumn += columnStep;
			
			if(blocks[tempRow][tempColumn].blockOwner) {
				return true;
			}
		}
		return false;
	}
}
