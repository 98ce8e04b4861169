/*
 * Represents one chess piece: its side, its type and its index within that type. It keeps its
 * square in three forms (a string such as "3a", the rank and file characters, and 0-based indices)
 * and owns a visual model built from GlobalDictionary prefabs, together with that model's morph,
 * animation and action controllers. Callers use Set and then SetUp, which names the object, places
 * it on its starting square through SetPositionInstant and builds the model. Later moves go
 * through the SetPosition overloads, which clear the piece from the shared Board, re-register it,
 * and raise a flag that the next Update turns into a move count. Pawn moves rescale value by rank
 * and can trigger promotion, which retypes the piece and rebuilds its model in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Piece : MonoBehaviour {

	/// <summary>
	/// Side, kind and position among pieces of the same kind; together they pick the starting
	/// square, the prefab and the object name.
	/// </summary>
	public GlobalDictionary.Kingdom kingdom;
	public GlobalDictionary.PieceType type;
	/// <summary>
	/// Set by the Create methods: RANGE for bishops and queens, MELEE for the rest. BuildUpModel
	/// reads it afterwards to decide whether to fetch a RangeActionHandler.
	/// </summary>
	public GlobalDictionary.AttackType attackType;
	
	public int indexInType;
	
	/// <summary>
	/// Set true in Awake and Set; OnEnable deactivates the object again whenever this is false.
	/// </summary>
	public bool isAlive;
	
	/// <summary>
	/// Square as rank digit then file letter, e.g. "3a". row holds '1'..'8' and column 'a'..'h',
	/// and every position setter updates these together with the index fields.
	/// </summary>
	public string position;
	public char row;
	public char column;
	
	/// <summary>
	/// Raised once for each Update that finds locationDirty set, so SetPositionInstant does not
	/// count. lastMovingTurnCount takes board.turnCount at that moment.
	/// </summary>
	public int movingCount;
	public int lastMovingTurnCount;
	
	
	public int killCount;

	/// <summary>
	/// Must be assigned before SetUp or any position setter, since they all call into it.
	/// </summary>
	public Board board;
	public BoardBlock block;

	/// <summary>
	/// Current visual child object; BuildUpModel destroys and replaces it.
	/// </summary>
	public GameObject model;
	
	/// <summary>
	/// Taken from model in BuildUpModel and left null when the model lacks the component.
	/// </summary>
	public ChessMorph morphControl;

	public PieceAnimationControl animationControl;

	public ChampionActionControl meleeeActionControl;
	public RangeActionHandler rangeActionHandler;
	
	public float selectedTime;
	
	/// <summary>
	/// Set from GlobalDictionary constants when the model is built or on promotion; for pawns it is
	/// rescaled by rank in CheckPromotion and CheckPromotionVirtual.
	/// </summary>
	public float value;

	// set by index
	int rowIndex;
	/// <summary>
	/// 0-based counterparts of row and column ('1' → 0, 'h' → 7), exposed through Row and Column.
	/// </summary>
	int columnIndex;

	/// <summary>
	/// Raised by the SetPosition overloads and cleared by Move, so several moves before one frame
	/// count once; SetPositionInstant clears it.
	/// </summary>
	bool locationDirty = false;
	
	float movePhase = 0;


	/// <summary>
	/// A fresh piece counts as alive so that OnEnable does not deactivate it.
	/// </summary>
	void Awake () {
		isAlive = true;
	}

	
	/// <summary>
	/// Returns this for chaining into SetUp; it neither places the piece nor builds a model.
	/// </summary>
	public Piece Set( GlobalDictionary.Kingdom kingdom, GlobalDictionary.PieceType type, int indexInType ){
		
		this.kingdom = kingdom;
		this.type = type;
		this.indexInType = indexInType;

		isAlive = true;
		
		return this;
	}


	/// <summary>
	/// Needs board, kingdom, type and indexInType set first, because LocateInitialPosition
	/// registers the piece with board.
	/// </summary>
	public void SetUp () {
		
		UpdateName();
		
		LocateInitialPosition();
		
		BuildUpModel();
	}


	public BoardBlock GetBlock () {
		return block;
	}
	
	void Start () {

		movingCount = 0;
	}

	void Update () {
		
		if (locationDirty) {
			Move();
		}
		
		// Manual Reset Morph
		if (board && morphControl) {
			// While the board waits, any piece other than the focused one that is still in
			// champion form is turned back into a chess piece and its animation stopped.
			if (board.phase == GlobalDictionary.Phase.WAIT) {
				if (board.focusedPiece != this && morphControl.state == ChessMorph.MorphState.CHAMPION) {
					morphControl.SetChessPiece();
					animationControl.Stop();
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps a captured piece hidden if something re-enables its object.
	/// </summary>
	void OnEnable () {
		if (!isAlive) {
			gameObject.SetActive(false);
		}
	}
	
	void UpdateName () {
		// Gives names such as "WHITE_PAWN_3".
		name = kingdom.ToString() + "_" + type.ToString() + "_" + indexInType;
	}

	/// <summary>
	/// Standard setup: white on ranks 1–2, black on ranks 7–8 and turned 180° about Y to face the
	/// other side. For rooks, knights and bishops, index 0 takes the a-side file and 1 the h-side
	/// file; any other index only logs an error and leaves the piece unplaced.
	/// </summary>
	void LocateInitialPosition () {

		if (kingdom == GlobalDictionary.Kingdom.BLACK){
			
			transform.rotation = Quaternion.Euler(0, 180, 0);

			switch (type) {
			case GlobalDictionary.PieceType.KING :
				SetPositionInstant("8e");
				break;
			case GlobalDictionary.PieceType.QUEEEN :
				SetPositionInstant("8d");
				break;
			case GlobalDictionary.PieceType.ROOK :
				if(indexInType == 0){
					SetPositionInstant("8a");
				}
				else if(indexInType == 1){
					SetPositionInstant("8h");
				}
				else{
					LogError("LocateInitialPosition : Invalid indexInType : "+indexInType);
				}
				break;
			case GlobalDictionary.PieceType.KNIGHT :
				if(indexInType == 0){
					SetPositionInstant("8b");
				}
				else if(indexInType == 1){
					SetPositionInstant("8g");
				}
				else{
					LogError("LocateInitialPosition : Invalid indexInType : "+indexInType);
				}
				break;
			case GlobalDictionary.PieceType.BISHOP :
				if(indexInType == 0){
					SetPositionInstant("8c");
				}
				else if(indexInType == 1){
					SetPositionInstant("8f");
				}
				else{
					LogError("LocateInitialPosition : Invalid indexInType : "+indexInType);
				}
				break;
			case GlobalDictionary.PieceType.PAWN :
				// 97 is 'a', so indexInType 0..7 maps to files a..h; e.g. 3 gives 'd' and square
				// "7d". An index above 7 yields a letter past 'h', which SetPositionInstant
				// rejects.
				char c = (char)(97+indexInType);
				string pos = "7"+c;
				SetPositionInstant(pos);
				break;
			default :
				LogError("LocateInitialPosition : Invalid type : "+type);
				break;
			}
		}
		else if (kingdom == GlobalDictionary.Kingdom.WHITE){
			
			switch (type) {
			case GlobalDictionary.PieceType.KING :
				SetPositionInstant("1e");
				break;
			case GlobalDictionary.PieceType.QUEEEN :
				SetPositionInstant("1d");
				break;
			case GlobalDictionary.PieceType.ROOK :
				if(indexInType == 0){
					SetPositionInstant("1a");
				}
				else if(indexInType == 1){
					SetPositionInstant("1h");
				}
				else{
					LogError("LocateInitialPosition : Invalid indexInType : "+indexInType);
				}
				break;
			case GlobalDictionary.PieceType.KNIGHT :
				if(indexInType == 0){
					SetPositionInstant("1b");
				}
				else if(indexInType == 1){
					SetPositionInstant("1g");
				}
				else{
					LogError("LocateInitialPosition : Invalid indexInType : "+indexInType);
				}
				break;
			case GlobalDictionary.PieceType.BISHOP :
				if(indexInType == 0){
					SetPositionInstant("1c");
				}
				else if(indexInType == 1){
					SetPositionInstant("1f");
				}
				else{
					LogError("LocateInitialPosition : Invalid indexInType : "+indexInType);
				}
				break;
			case GlobalDictionary.PieceType.PAWN :
				// Same mapping for white pawns on rank 2, e.g. indexInType 0 gives "2a".
				char c = (char)(97+indexInType);
				string pos = "2"+c;
				SetPositionInstant(pos);
				break;
			default :
				LogError("LocateInitialPosition : Invalid type : "+type);
				break;
			}
		}
	}

	/// <summary>
	/// Replaces the visual model for the current kingdom and type and rewires the controllers to
	/// it. ProcessPromotion runs it again after type has changed.
	/// </summary>
	void BuildUpModel () {

		// Delete old model
		if(model){
			Destroy(model);
		}


		if(kingdom == GlobalDictionary.Kingdom.BLACK){
			switch (type) {
			case GlobalDictionary.PieceType.KING :
				CreateBlackKing();
				break;
			case GlobalDictionary.PieceType.QUEEEN :
				CreateBlackQueen();
				break;
			case GlobalDictionary.PieceType.ROOK :
				CreateBlackRook();
				break;
			case GlobalDictionary.PieceType.KNIGHT :
				CreateBlackKnight();
				break;
			case GlobalDictionary.PieceType.BISHOP :
				CreateBlackBishop();
				break;
			case GlobalDictionary.PieceType.PAWN :
				CreateBlackPawn();
				break;
			default :
				LogError("BuildUpModel : Invalid type : "+type);
				break;
			}
		}
		else if(kingdom == GlobalDictionary.Kingdom.WHITE){
			switch (type) {
			case GlobalDictionary.PieceType.KING :
				CreateWhiteKing();
				break;
			case GlobalDictionary.PieceType.QUEEEN :
				CreateWhiteQueen();
				break;
			case GlobalDictionary.PieceType.ROOK :
				CreateWhiteRook();
				break;
			case GlobalDictionary.PieceType.KNIGHT :
				CreateWhiteKnight();
				break;
			case GlobalDictionary.PieceType.BISHOP :
				CreateWhiteBishop();
				break;
			case GlobalDictionary.PieceType.PAWN :
				CreateWhitePawn();
				break;
			default :
				LogError("BuildUpModel : Invalid type : "+type);
				break;
			}
		}
		

		// Morph Model
		morphControl = model.GetComponent<ChessMorph>();

		// A morphing model takes its animation and melee controllers from its champion object; a
		// plain model is searched for them on itself.
		if (morphControl != null) {
			
			if(morphControl.champion != null){
				animationControl = morphControl.champion.GetComponent<PieceAnimationControl>();
				meleeeActionControl = morphControl.champion.GetComponent<ChampionActionControl>();
			}
		} else {
			animationControl = model.GetComponent<PieceAnimationControl>();
			meleeeActionControl = model.GetComponent<ChampionActionControl>();
		}
		
		// Gives the melee controller a back-reference to this piece.
		if(meleeeActionControl){
			meleeeActionControl.piece = this;
		}
		
		// attackType has just been set by the Create method called above, so this check has to
		// stay after the switch.
		if(attackType == GlobalDictionary.AttackType.RANGE){
			rangeActionHandler = morphControl.champion.GetComponent<RangeActionHandler>();
		}
	}

	/// <summary>
	/// Each Create method instantiates its prefab from GlobalDictionary.instance and parents it at
	/// the piece's local origin with no rotation, so it follows the piece's transform. It then sets
	/// value and attackType. A missing prefab logs an error and falls back to a test stone, leaving
	/// value and attackType as they were.
	/// </summary>
	void CreateBlackBishop (){
		
		if(GlobalDictionary.instance.blackBishop){
			
			model = Instantiate(GlobalDictionary.instance.blackBishop) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.BISHOP_VALUE;
			// Bishops, like queens, are ranged attackers; every other type is MELEE.
			attackType = GlobalDictionary.AttackType.RANGE;
		}
		else{
			LogError("CreateBlackBishop : Model Not Found");
			
			CreateTestStone();
		}
	}
	
	void CreateBlackPawn (){
		
		if(GlobalDictionary.instance.blackPawn){
			
			model = Instantiate(GlobalDictionary.instance.blackPawn) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.PAWN_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateBlackPawn : Model Not Found");
			
			CreateTestStone();
		}
	}
	
	void CreateBlackRook (){
		
		if(GlobalDictionary.instance.blackRook){
			
			model = Instantiate(GlobalDictionary.instance.blackRook) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.ROOK_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateBlackRook : Model Not Found");
			
			CreateTestStone();
		}
	}

	void CreateBlackKnight (){
		
		if(GlobalDictionary.instance.blackKnight){
			
			model = Instantiate(GlobalDictionary.instance.blackKnight) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.KNIGHT_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateBlackKnight : Model Not Found");
			
			CreateTestStone();
		}
	}

	void CreateBlackQueen (){
		
		if(GlobalDictionary.instance.blackQueen){
			
			model = Instantiate(GlobalDictionary.instance.blackQueen) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.QUEEN_VALUE;
			attackType = GlobalDictionary.AttackType.RANGE;
		}
		else{
			LogError("CreateBlackQueen : Model Not Found");
			
			CreateTestStone();
		}
	}

	void CreateBlackKing (){
		
		if(GlobalDictionary.instance.blackKing){
			
			model = Instantiate(GlobalDictionary.instance.blackKing) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.KING_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateBlackKing : Model Not Found");
			
			CreateTestStone();
		}
	}
	

	/// <summary>
	/// White variants match the black ones except for the prefab; black's facing comes from the
	/// parent rotation set in LocateInitialPosition.
	/// </summary>
	void CreateWhitePawn (){
		
		if(GlobalDictionary.instance.whitePawn){
			
			model = Instantiate(GlobalDictionary.instance.whitePawn) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.PAWN_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateWhitePawn : Model Not Found");
			
			CreateTestStone();
		}
	}
	
	void CreateWhiteBishop (){

		if(GlobalDictionary.instance.whiteBishop){
			
			model = Instantiate(GlobalDictionary.instance.whiteBishop) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.BISHOP_VALUE;
			attackType = GlobalDictionary.AttackType.RANGE;
		}
		else{
			LogError("CreateWhiteBishop : Model Not Found");
			
			CreateTestStone();
		}
	}
	
	void CreateWhiteRook (){

		if(GlobalDictionary.instance.whiteRook){
			
			model = Instantiate(GlobalDictionary.instance.whiteRook) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.ROOK_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateWhiteRook : Model Not Found");
			
			CreateTestStone();
		}
	}
	
	void CreateWhiteKnight (){

		if(GlobalDictionary.instance.whiteKnight){
			
			model = Instantiate(GlobalDictionary.instance.whiteKnight) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.KNIGHT_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateWhiteKnight : Model Not Found");
			
			CreateTestStone();
		}
	}
	
	void CreateWhiteKing (){

		if(GlobalDictionary.instance.whiteKing){
			
			model = Instantiate(GlobalDictionary.instance.whiteKing) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.KING_VALUE;
			attackType = GlobalDictionary.AttackType.MELEE;
		}
		else{
			LogError("CreateWhiteKing : Model Not Found");
			
			CreateTestStone();
		}
	}

	void CreateWhiteQueen (){

		if(GlobalDictionary.instance.whiteQueen){
			
			model = Instantiate(GlobalDictionary.instance.whiteQueen) as GameObject;
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3 (0, 0, 0);
			model.transform.localRotation = Quaternion.identity;
			
			value = GlobalDictionary.QUEEN_VALUE;
			attackType = GlobalDictionary.AttackType.RANGE;
		}
		else{
			LogError("CreateWhiteQueen : Model Not Found");
			
			CreateTestStone();
		}
	}

	/// <summary>
	/// Fallback capsule using the shared piece material; black pieces get a dark grey tint so the
	/// sides stay distinguishable. It sets no value or attackType.
	/// </summary>
	void CreateTestStone (){
		
		model = GameObject.CreatePrimitive(PrimitiveType.Capsule);
		model.transform.parent = transform;
		model.transform.localPosition = new Vector3 (0, 0.5f, 0);
		
		model.renderer.material = GlobalDictionary.instance.pieceMaterial;
		
		if(kingdom == GlobalDictionary.Kingdom.BLACK){
			model.renderer.material.SetColor("_Color", new Color(0.2f,0.2f,0.2f));
		}
	}

	
	/// <summary>
	/// Set the position of the piece by string.
	/// </summary>
	/// <param name="position">
	/// A <see cref="System.String"/> : target position like "3a".
	/// </param>
	public void SetPositionInstant (string position) {

		// Takes a two-character rank-then-file string; bad input logs and returns with nothing
		// changed.
		char[] chr = position.ToCharArray();
		
		if(chr.Length != 2){
			Debug.LogError("SetPosition : Invalid Argument : "+position);
			return;
		}
		if(chr[0] < '1' || chr[0] > '8'){
			Debug.LogError("SetPosition : Invalid Argument : "+position);
			return;
		}
		if(chr[1] < 'a' || chr[1] > 'h' ){
			Debug.LogError("SetPosition : Invalid Argument : "+position);
			return;
		}
		
		this.position = position;
		
		row = chr[0];
		column = chr[1];
		
		// "3a" gives rowIndex 2 and columnIndex 0.
		rowIndex = row - '1';
		columnIndex = column - 'a';
		
		// No ClearPiece call here, unlike the SetPosition overloads.
		board.SetPiece(this);
		
		// Squares are one unit apart and centred on the board origin: "3a" gives local (-3.5, 0,
		// -1.5) and "8h" gives (3.5, 0, 3.5).
		transform.localPosition = new Vector3(columnIndex-3.5f, 0, rowIndex-3.5f);
		
		// Placement is not a move, so Update will not raise movingCount.
		locationDirty = false;
	}
	
	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="row">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="column">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void SetPosition (int row, int column) {
		
		// Remove from prev block
		board.ClearPiece(this);
		
		// Set Position
		this.row = (char)(row+'1');
		this.column = (char)(column+'a');
		// Rebuilds the string form: row 2, column 0 gives '3' and 'a', so "3a". Indices are
		// expected in 0..7; values outside give characters off the board.
		position = this.row.ToString() + this.column;
		
		rowIndex = row;
		columnIndex = column;
		
		// set to current block
		board.SetPiece(this);

		
		// Update records this as a move on the next frame.
		locationDirty = true;
		
		// Resets the morph object's offset so the model sits at the piece origin after the jump to
		// the block's position.
		morphControl.transform.localPosition = Vector3.zero;
		
		
		// Move Instantly
		transform.position = board.blocks[row][column].transform.position;

		
		// Runs after the indices are updated, since it reads rowIndex.
		CheckPromotion();
	}


	/// <summary>
	/// Same board and coordinate update as SetPosition, but the transform, the morph model and
	/// locationDirty stay untouched, so the move is neither shown nor counted. Pawn value follows
	/// the virtual rules, which never promote.
	/// </summary>
	public void SetPositionVirtual (int row, int column) {
		
		// Remove from prev block
		board.ClearPiece(this);
		
		// Set Position
		this.row = (char)(row+'1');
		this.column = (char)(column+'a');
		position = this.row.ToString() + this.column;
		
		rowIndex = row;
		columnIndex = column;
		
		// set to current block
		board.SetPiece(this);
		
		
		
		// Check Promotion : virtual
		CheckPromotionVirtual();
	}

	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="position">
	/// A <see cref="System.String"/>
	/// </param>
	public void SetPosition (string position) {
		
		// Same validation as SetPositionInstant; unlike it, this clears the old square, leaves the
		// transform where it is and marks the move for Update.
		char[] chr = position.ToCharArray();
		
		if(chr.Length != 2){
			Debug.LogError("SetPosition : Invalid Argument : "+position);
			return;
		}
		if(chr[0] < '1' || chr[0] > '8' ){
			Debug.LogError("SetPosition : Invalid Argument : "+position);
			return;
		}
		if(chr[1] < 'a' || chr[1] > 'h' ){
			Debug.LogError("SetPosition : Invalid Argument : "+position);
			return;
		}
		
		// Remove from prev block
		board.ClearPiece(this);
		
		this.position = position;
		
		row = chr[0];
		column = chr[1];
		
		rowIndex = row - '1';
		columnIndex = column - 'a';
		
		board.SetPiece(this);
		
		locationDirty = true;
		
		CheckPromotion();
	}

	/// <summary>
	/// Pawns only. On the last rank the pawn promotes, straight to queen for a side in AI mode,
	/// otherwise through board.ProcessPromotion. Elsewhere value moves from PAWN_VALUE toward
	/// KNIGHT_VALUE as the pawn advances.
	/// </summary>
	void CheckPromotion () {

		float ratio = 0;

		// Check Promotion
		if(type == GlobalDictionary.PieceType.PAWN){
			
			if(kingdom == GlobalDictionary.Kingdom.WHITE){

				// White starts at rowIndex 1, giving ratio 0 there, 0.5 at rowIndex 4 and 5/6 at
				// rowIndex 6; Mathf.Lerp clamps ratio to 0..1.
				ratio = (rowIndex-1) / 6f;
				
				if(rowIndex == 7){

					if(GlobalDictionary.whiteAIMode){
						Promotion(GlobalDictionary.PieceType.QUEEEN);
					}
					else{
						board.ProcessPromotion(this);
					}
				}
				else{
					value = Mathf.Lerp(GlobalDictionary.PAWN_VALUE, GlobalDictionary.KNIGHT_VALUE, ratio);
				}
			}
			else{
				
				// Black mirrors this from rowIndex 6; rowIndex 3 gives 0.5.
				ratio = (6 - rowIndex) / 6f;
				
				if(rowIndex == 0){
					
					if(GlobalDictionary.blackAIMode){
						Promotion(GlobalDictionary.PieceType.QUEEEN);
					}
					else{
						board.ProcessPromotion(this);
					}
				}
				else{
					value = Mathf.Lerp(GlobalDictionary.PAWN_VALUE, GlobalDictionary.KNIGHT_VALUE, ratio);
				}
			}
		}
	}
	
	/// <summary>
	/// Scores a pawn's square without changing its type. The last rank counts as QUEEN_VALUE. The
	/// rank before it gets a fixed 450 when board.GetMovableBlocks reports at least one move, and
	/// the usual rank-scaled value otherwise.
	/// </summary>
	void CheckPromotionVirtual () {
		
		float ratio = 0;
		
		// Check Promotion
		if(type == GlobalDictionary.PieceType.PAWN){
			
			if(kingdom == GlobalDictionary.Kingdom.WHITE){
				
				ratio = (rowIndex-1) / 6f;
				
				if(rowIndex == 7){
					value = GlobalDictionary.QUEEN_VALUE;
				}
				else if(rowIndex == 6){
					
					if(board.GetMovableBlocks(this).Length > 0){
						value = 450;
					}
					else{
						value = Mathf.Lerp(GlobalDictionary.PAWN_VALUE, GlobalDictionary.KNIGHT_VALUE, ratio);
					}
				}
				else{
					value = Mathf.Lerp(GlobalDictionary.PAWN_VALUE, GlobalDictionary.KNIGHT_VALUE, ratio);
				}
			}
			else{
				
				ratio = (6 - rowIndex) / 6f;
				
				if(rowIndex == 0){
					value = GlobalDictionary.QUEEN_VALUE;
				}
				else if(rowIndex == 1){
					
					if(board.GetMovableBlocks(this).Length > 0){
						value = 450;
					}
					else{
						value = Mathf.Lerp(GlobalDictionary.PAWN_VALUE, GlobalDictionary.KNIGHT_VALUE, ratio);
					}
				}
				else{
					value = Mathf.Lerp(GlobalDictionary.PAWN_VALUE, GlobalDictionary.KNIGHT_VALUE, ratio);
				}
			}
		}
	}


	/// <summary>
	/// Consumes the flag raised by SetPosition; lastMovingTurnCount takes board.turnCount from the
	/// frame that sees the flag, not from the call.
	/// </summary>
	void Move () {
		
		movingCount++;
		lastMovingTurnCount = board.turnCount;
		
		locationDirty = false;
	}
	
	void Log(string str){
		Debug.Log(this.gameObject +" : Piece : "+str);
	}
	void LogError(string str){
		Debug.LogError(this.gameObject +" : Piece : "+str);
	}

	/// <summary>
	/// 0-based rank index, 0 for rank 1.
	/// </summary>
	public int Row () {
		return rowIndex;
	}

	public int Column () {
		return columnIndex;
	}


	/// <summary>
	/// Valid targets are queen, rook, bishop and knight; any other type only logs an error, yet the
	/// rebuild coroutine still starts. type and value change at once, while the model swap waits in
	/// ProcessPromotion.
	/// </summary>
	public void Promotion (GlobalDictionary.PieceType type) {
		
		Debug.Log("Promotion : "+gameObject + " : "+this.type+" => "+type);

		// Sends a "Promotion" event through GAManager, labelled with the object and the new type.
		GAManager.SendEvent ( board.chessMode, "Promotion", gameObject.ToString()+" TO "+type.ToString(), 1 );

		switch(type){
		case GlobalDictionary.PieceType.QUEEEN :
			this.type = type;
			value = GlobalDictionary.QUEEN_VALUE;
			break;
		case GlobalDictionary.PieceType.ROOK :
			this.type = type;
			value = GlobalDictionary.ROOK_VALUE;
			break;
		case GlobalDictionary.PieceType.BISHOP :
			this.type = type;
			value = GlobalDictionary.BISHOP_VALUE;
			break;
		case GlobalDictionary.PieceType.KNIGHT :
			this.type = type;
			value = GlobalDictionary.KNIGHT_VALUE;
			break;
		default :
			Debug.LogError("Piece : Promotion Error : Unexpected Type = "+type);
			break;
		}
		
		StartCoroutine(ProcessPromotion(type));
	}
	
	/// <summary>
	/// Waits for any morph in progress, then keeps asking morphControl to return to PIECE state, so
	/// the old model is not replaced mid-morph.
	/// </summary>
	IEnumerator ProcessPromotion (GlobalDictionary.PieceType type){
		
		while(morphControl.isMorphing){
			yield return null;
		}
		
		while(morphControl.state != ChessMorph.MorphState.PIECE){
			while(morphControl.state == ChessMorph.MorphState.MORPHING_TO_CHAMPION){
				yield return null;
			}
			morphControl.SetChessPiece();
			yield return null;
		}
		
		
		Debug.Log("Promotion : "+gameObject + " : NEW TYPE = "+this.type);
		
		if(GlobalDictionary.instance.promotionEffect){
			Instantiate(GlobalDictionary.instance.promotionEffect, transform.position, Quaternion.identity);
		}
		
		// Builds the model for the new type; morphControl now refers to the new model's
		// ChessMorph.
		BuildUpModel();
		
		// Retries each frame until the new morph control accepts the piece state, and only then
		// tells the board that promotion is finished.
		while(!morphControl.SetChessPiece()){
			yield return null;
		}
		
		board.PostProcessPromotion();
	}

	void RemoveModel () {
		
		Destroy(model);
		
		model = null;
	}

	/// <summary>
	/// Built from row and column, e.g. "3a".
	/// </summary>
	public string GetChessPosition () {
		return row.ToString() + column;
	}
}
