/*
 * Models one square of an 8x8 chess board and decides, for a given piece, whether that piece could
 * move to or attack the square. IsMovable and IsAttackable apply per-type rules from the piece's
 * row and column, asking the board whether the path is blocked, with en passant and castling
 * tested first as special cases. EvaluateValue counts live attackers into value (white adds, black
 * subtracts) and sets the isWhiteAttackable and isBlackAttackable flags that castling and king
 * moves later read, so those flags are only as current as the last EvaluateValue pass. Each frame
 * Update reruns the move test for the board's focused piece and switches the highlight objects
 * that CreateMovableEffect clones at Start.
 */
using UnityEngine;

public class BoardBlock : MonoBehaviour {
	public Board board;
	public Piece blockOwner;
	public int row;
	public int column;
	/// <summary>
	/// Result of the last CheckMoveable call; Update reads the previous frame's value before
	/// clearing it.
	/// </summary>
	public bool isMovable;
	
	/// <summary>
	/// Set by IsEnPassantMovable when this square is an en passant destination; cleared at the
	/// start of CheckMoveable, CheckAttackable and EvaluateValue, and read by GetEnPassantTarget.
	/// </summary>
	public bool isEnPassant;
	public bool isEnPassantTarget;

	/// <summary>
	/// Net attacker count: +1 for each live white piece and -1 for each live black piece that can
	/// attack this square, so 2 white and 1 black attacker give 1.
	/// </summary>
	public float value;
	
	public GameObject battleEffect;
	public GameObject blackSelectEffect;
	public GameObject whiteSelectEffect;
	public GameObject blackMovableEffect;
	public GameObject whiteMovableEffect;
	public GameObject promotionMark;

	public GameObject globalDic;
	
	/// <summary>
	/// Set only by EvaluateValue; IsMovable reads the opposing side's flag to refuse castling
	/// through, or king steps onto, attacked squares.
	/// </summary>
	public bool isWhiteAttackable;
	public bool isBlackAttackable;
	/// <summary>
	/// Set by IsMovable when a king's one-step move here is refused because the square is attacked;
	/// reset at the start of every IsMovable call.
	/// </summary>
	public bool isKingDeadZone;
	
	// For Debugging
	private GameObject debugObj;

	void Start()
	{
		CreateMovableEffect();
	}
	
	void Update () 
	{
		// Hiding uses the isMovable left by the previous frame, before it is cleared and
		// recomputed below; with no focused piece it stays false, so the next frame hides the
		// effects.
		if(!isMovable)
		{
			if(blackMovableEffect)
				blackMovableEffect.SetActive(false);
			if(whiteMovableEffect)
				whiteMovableEffect.SetActive(false);
		}
		
		// Clear
		isMovable = false;
		
		if(board)
		{
			// board has focused piece
			if(board.focusedPiece)
			{
				// Recomputes isMovable and turns on the movable or promotion effects when this
				// square is a legal target for the focused piece.
				CheckMoveable(board.focusedPiece);
				
				// board.focusedPiece is this block
				if(blockOwner == board.focusedPiece && blockOwner.kingdom == board.turn)
				{
					// The select highlight shows only when the focused piece stands on this square
					// and belongs to the side whose turn it is, coloured by that side.
					if(blockOwner.kingdom == GlobalDictionary.Kingdom.WHITE)
						whiteSelectEffect.SetActive(true);
					else
						blackSelectEffect.SetActive(true);
				}
				else
				{
					whiteSelectEffect.SetActive(false);
					blackSelectEffect.SetActive(false);
				}
				
				// This block has enemy
				if(blockOwner != null && isMovable && board.focusedPiece.kingdom != blockOwner.kingdom)
				{
					// An enemy-occupied square that the focused piece can reach is a capture,
					// marked with the battle effect.
					battleEffect.SetActive(true);
				}
				else
				{
					battleEffect.SetActive(false);
				}
			}
			// board has no focused piece
			else
			{
				// Select, battle and promotion objects are used here without null checks, unlike
				// the movable effects, so their prefabs are expected to be set in
				// GlobalDictionary.
				whiteSelectEffect.SetActive(false);
				blackSelectEffect.SetActive(false);
				battleEffect.SetActive(false);
				// The promotion mark is cleared only here, so once shown it stays on until no
				// piece is focused.
				promotionMark.SetActive(false);
			}
		}
		
		// For AI Debugging
		if(GlobalDictionary.instance.showAIDebug)
		{
			// The debug plane is built once per block and reused afterwards, as a child of the
			// block scaled to 0.9 by 0.9 and flattened to 0.2 in y.
			if(!debugObj)
			{
				debugObj = GameObject.CreatePrimitive(PrimitiveType.Plane);
				debugObj.transform.parent = this.transform;
				debugObj.transform.localPosition = Vector3.zero;
				debugObj.transform.localRotation = Quaternion.identity;
				debugObj.transform.localScale = new Vector3(0.9f, 0.2f, 0.9f);
				debugObj.name = "Value Box";
			
				// Reading renderer.material gives this plane its own material instance, so the
				// colour set below affects only this block.
				debugObj.renderer.material = GlobalDictionary.instance.debugMaterial;
			}
			
			Vector3 pos = debugObj.transform.localPosition;
			pos.y = 0;
			debugObj.transform.localPosition = pos;
			// Colour shows the sign of value at 0.3 alpha: red when black attackers outnumber
			// white, blue when white outnumber black, black when they balance.
			if(value < 0)
			{
				debugObj.renderer.material.SetColor("_Color", new Color(1,0,0,0.3f));
			}
			else if(value > 0)
			{
				debugObj.renderer.material.SetColor("_Color", new Color(0,0,1,0.3f));
			}
			else if(value == 0)
			{
				debugObj.renderer.material.SetColor("_Color", new Color(0,0,0,0.3f));
			}
		}
	}
	
	/// <summary>
	/// Returns the pawn an en passant move onto this square would capture, relying on isEnPassant
	/// from a prior IsMovable or CheckMoveable call with the capturing pawn. Row 2 is black's
	/// destination with the white pawn on row 3; row 5 is white's with the black pawn on row 4. Any
	/// other state logs an error and returns null.
	/// </summary>
	public Piece GetEnPassantTarget()
	{
		if(isEnPassant)
		{
			// Black
			if(row == 2)
			{
				return board.blocks[3][column].blockOwner;
			}
			// White
			else if(row == 5)
			{
				return board.blocks[4][column].blockOwner;
			}
			Debug.LogError("GetEnPassantTarget Error : Empty Target");
			return null;
		}
		Debug.LogError("GetEnPassantTarget Error : No En Passant");
		return null;
	}
	
	/// <summary>
	/// Same count as EvaluateValue with per-attacker logging, but it leaves isWhiteAttackable and
	/// isBlackAttackable untouched, so castling and king checks still see the flags from the last
	/// EvaluateValue.
	/// </summary>
	public void CheckAttackable()
	{
		value = 0;
		
		int pieceCount = board.pieces.Length;
		
		isEnPassant = false;
		
		Debug.Log("== START =======================================");
		for(int i = 0; i < pieceCount; i++)
		{
			Piece piece = board.pieces[i];
			
			// Check only alive pieces
			if(!piece.isAlive)
				continue;
				
			// IsAttackable does not look at who stands here, so pieces guarding their own side's
			// piece on this square are counted too.
			if(IsAttackable(piece))
			{
				Debug.Log(this.gameObject + " :: Attackable Piece = " + piece);
				
				if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
				{
					value++;
				}
				else if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
				{
					value--;
				}
			}
		}
	}
	
	/// <summary>
	/// value ends as white attackers minus black attackers, and each flag is true when at least one
	/// live piece of that colour attacks. Calling IsAttackable with a pawn may also set isEnPassant
	/// on a neighbouring square through IsEnPassantTarget.
	/// </summary>
	public void EvaluateValue()
	{
		value = 0;
		
		int pieceCount = board.pieces.Length;
		
		isWhiteAttackable = false;
		isBlackAttackable = false;
		
		isEnPassant = false;
		
		for(int i = 0; i < pieceCount; i++)
		{
			Piece piece = board.pieces[i];
			
			// Check only alive pieces
			if(!piece.isAlive)
				continue;
				
			if(IsAttackable(piece))
			{
				if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
				{
					value++;
					isWhiteAttackable = true;
				}
				else if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
				{
					value--;
					isBlackAttackable = true;
				}
			}
		}
	}
	
	// Create Blue Line and effects
	void CreateMovableEffect()
	{
		// Each effect is cloned from its GlobalDictionary prefab only when that prefab exists, and
		// is parented to this block so it moves with it; highlights sit 0.02 units above the block
		// origin, while the battle effect and promotion mark sit at it.
		globalDic = GlobalDictionary.instance.gameObject;
		
		if(GlobalDictionary.instance.whiteMovableEffect)
		{
			// Movable effects are left active here; the first Update hides them because isMovable
			// starts false.
			whiteMovableEffect = (GameObject)Instantiate(GlobalDictionary.instance.whiteMovableEffect);
			whiteMovableEffect.transform.parent = this.transform;
			whiteMovableEffect.transform.localPosition = Vector3.zero + Vector3.up * 0.02f;
		}
		
		if(GlobalDictionary.instance.blackMovableEffect)
		{
			blackMovableEffect = (GameObject)Instantiate(GlobalDictionary.instance.blackMovableEffect);
			blackMovableEffect.transform.parent = this.transform;
			blackMovableEffect.transform.localPosition = Vector3.zero + Vector3.up * 0.02f;
		}
		
		if(GlobalDictionary.instance.blackSelectEffect)
		{
			blackSelectEffect = (GameObject)Instantiate(GlobalDictionary.instance.blackSelectEffect);
			blackSelectEffect.transform.parent = this.transform;
			blackSelectEffect.transform.localPosition = Vector3.zero  + Vector3.up * 0.02f;
			blackSelectEffect.SetActive(false);
		}
		
		if(GlobalDictionary.instance.whiteSelectEffect)
		{
			whiteSelectEffect = (GameObject)Instantiate(GlobalDictionary.instance.whiteSelectEffect);
			whiteSelectEffect.transform.parent = this.transform;
			whiteSelectEffect.transform.localPosition = Vector3.zero  + Vector3.up * 0.02f;
			whiteSelectEffect.SetActive(false);
		}
		
		if(GlobalDictionary.instance.blackSelectEffect)
		{
			blackSelectEffect = (GameObject)Instantiate(GlobalDictionary.instance.blackSelectEffect);
			blackSelectEffect.transform.parent = this.transform;
			blackSelectEffect.transform.localPosition = Vector3.zero  + Vector3.up * 0.02f;
			blackSelectEffect.SetActive(false);
		}
		
		if(GlobalDictionary.instance.battleEffect)
		{
			battleEffect = (GameObject)Instantiate(GlobalDictionary.instance.battleEffect);
			battleEffect.transform.parent = this.transform;
			battleEffect.transform.localPosition = Vector3.zero;
			battleEffect.SetActive(false);
		}
		
		if(GlobalDictionary.instance.promotionMark)
		{
			promotionMark = (GameObject)Instantiate(GlobalDictionary.instance.promotionMark);
			promotionMark.transform.parent = this.transform;
			promotionMark.transform.localPosition = Vector3.zero;
			promotionMark.SetActive(false);
		}
	}
	
	// If this block is movable for the piece, show movable and promotion effects
	public void CheckMoveable(Piece piece)
	{
		// isEnPassant is cleared first so IsMovable can set it afresh for this piece. A legal
		// square turns on the effect of the piece's colour and hides the other; a pawn reaching
		// its last rank (row 7 for white, row 0 for black) also shows the promotion mark. Illegal
		// squares are hidden by Update, not here.
		isEnPassant = false;
		
		isMovable = IsMovable(piece);
		
		// When check movable
		if(isMovable)
		{
			// Change Color
			if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
			{
				if(blackMovableEffect)
					blackMovableEffect.SetActive(true);
				if(whiteMovableEffect)
					whiteMovableEffect.SetActive(false);
			}
			else if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
			{
				if(blackMovableEffect)
					blackMovableEffect.SetActive(false);
				if(whiteMovableEffect)
					whiteMovableEffect.SetActive(true);
			}
			
			// Pawn goes to promotion zone
			if(piece.type == GlobalDictionary.PieceType.PAWN)
			{
				if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
				{
					if(row == 7 && promotionMark)
					{
						promotionMark.SetActive(true);
					}
				}
				else if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
				{
					if(row == 0 && promotionMark)
					{
						promotionMark.SetActive(true);
					}
				}
				
			}
		}
	}

	// Check this board block is destination of en passant
	bool IsEnPassantMovable(Piece piece)
	{
		// This square is a destination when a pawn stands one row behind it and one column aside,
		// and the square beside that pawn holds an enemy pawn that has moved exactly once, with
		// lastMovingTurnCount one less than board.turnCount. Example: a black pawn at row 3,
		// column 4 and a white pawn at row 3, column 5 that just moved make row 2, column 5 a
		// destination.
		if(piece.type == GlobalDictionary.PieceType.PAWN)
		{
			int pieceRow = piece.Row();
			int distCol = Mathf.Abs(piece.Column() - column);
			
			if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
			{
				// Black captures toward lower rows, so the white pawn it passes sits on row + 1,
				// the same row as the black pawn.
				if(row == 2 && row + 1 == pieceRow && distCol == 1 && board.blocks[row + 1][column].blockOwner != null && board.blocks[row + 1][column].blockOwner.type == GlobalDictionary.PieceType.PAWN && board.blocks[row + 1][column].blockOwner.kingdom == GlobalDictionary.Kingdom.WHITE && board.blocks[row + 1][column].blockOwner.movingCount == 1 && board.blocks[row + 1][column].blockOwner.lastMovingTurnCount + 1 == board.turnCount)
				{
					isEnPassant = true;
					return true;
				}
			}
			else if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
			{
				// White mirrors black: destination row 5, with both pawns on row 4.
				if(row == 5 && row - 1 == pieceRow && distCol == 1 && board.blocks[row - 1][column].blockOwner != null && board.blocks[row - 1][column].blockOwner.type == GlobalDictionary.PieceType.PAWN && board.blocks[row - 1][column].blockOwner.kingdom == GlobalDictionary.Kingdom.BLACK && board.blocks[row - 1][column].blockOwner.movingCount == 1 && board.blocks[row - 1][column].blockOwner.lastMovingTurnCount + 1 == board.turnCount)
				{
					isEnPassant = true;
					return true;
				}
			}
		}
		return false;
	}

	// Check this board block is target of en passant
	bool IsEnPassantTarget(Piece piece)
	{		
		// A square holding the pawn to be captured counts as attacked when the square just past it
		// (row 2 for a black attacker, row 5 for white) is an en passant destination for the
		// piece; that test sets isEnPassant on the destination square, not on this one.
		if(piece.type == GlobalDictionary.PieceType.PAWN)
		{
			if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
			{
				if(row == 3 && board.blocks[2][column].IsEnPassantMovable(piece))
				{
					Debug.Log("En Passant Target : " + blockOwner +" by  "+ piece);
					return true;
				}
			}
			else if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
			{
				if(row == 4 && board.blocks[5][column].IsEnPassantMovable(piece))
				{
					Debug.Log("En Passant Target : " + blockOwner +" by  "+ piece);
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Determines whether the specified piece can move to this block.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified piece can move to this block; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='piece'>
	/// The piece to check.
	/// </param>
	public bool IsMovable(Piece piece)
	{
		// Order of checks: en passant, castling, then refusal of own-occupied and same squares,
		// then per-type rules; a null or dead piece falls through to false.
		isKingDeadZone = false;
		
		// Check only alive piece
		if(piece && piece.isAlive)
		{
			// Check En Passant
			if(IsEnPassantMovable(piece))
				return true;

			int pieceRow = piece.Row();
			int pieceColumn = piece.Column();
			
			// Absolute distances make the knight, bishop, queen and king rules direction-free;
			// pawns use signed row differences because they only move forward.
			int distRow = Mathf.Abs(pieceRow - row);
			int distColumn = Mathf.Abs(pieceColumn - column);

			// Check castling
			if(piece.isAlive && piece.type == GlobalDictionary.PieceType.KING && piece.movingCount == 0)
			{
				// Castling is a two-column king move along its row, offered only when the king has
				// never moved and its square is not flagged as attacked by the other side. Left
				// needs that rook unmoved and alive and columns 1 to 3 of the home row empty and
				// unattacked; right needs columns 5 and 6. Example: a white king at row 0, column
				// 4 may target column 2 or 6.
				if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
				{
					if(!piece.GetBlock().isBlackAttackable && distRow == 0)
					{
						// Left Check
						if(column == pieceColumn - 2)
						{
							if(board.whiteRookLeft.movingCount == 0 && board.whiteRookLeft.isAlive && board.blocks[0][1].blockOwner == null && board.blocks[0][2].blockOwner == null && board.blocks[0][3].blockOwner == null 
								&& !board.blocks[0][1].isBlackAttackable && !board.blocks[0][2].isBlackAttackable && !board.blocks[0][3].isBlackAttackable)
							{
								return true;
							}
						}
						// Right Check
						else if(column == pieceColumn + 2)
						{
							if(board.whiteRookRight.movingCount == 0 && board.whiteRookRight.isAlive && board.blocks[0][5].blockOwner == null && board.blocks[0][6].blockOwner == null 
								&& !board.blocks[0][5].isBlackAttackable && !board.blocks[0][6].isBlackAttackable)
							{
								return true;
							}
						}
					}
				}
				else if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
				{
					if(!piece.GetBlock().isWhiteAttackable && distRow == 0)
					{
						// Left Check
						if(column == pieceColumn - 2)
						{
							if(board.blackRookLeft.movingCount == 0 && board.blackRookLeft.isAlive && board.blocks[7][1].blockOwner == null && board.blocks[7][2].blockOwner == null && board.blocks[7][3].blockOwner == null
								&& !board.blocks[7][1].isWhiteAttackable && !board.blocks[7][2].isWhiteAttackable && !board.blocks[7][3].isWhiteAttackable)
							{
								return true;
							}
						}
						// Right Check
						else if(column == pieceColumn + 2)
						{
							if(board.blackRookRight.movingCount == 0 && board.blackRookRight.isAlive && board.blocks[7][5].blockOwner == null && board.blocks[7][6].blockOwner == null 
								&& !board.blocks[7][5].isWhiteAttackable && !board.blocks[7][6].isWhiteAttackable)
							{
								return true;
							}
						}
					}
				}
			}
			
			// There is a same piece at this block
			if(blockOwner && blockOwner.kingdom == piece.kingdom)
			{
				return false;
			}
			
			// Same Block
			if(pieceRow == row && pieceColumn == column)
				return false;

			// Check movable state in each case
			if(piece.type == GlobalDictionary.PieceType.PAWN)
			{
				// Pawn Case by Kingdom
				if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
				{
					// Black pawns advance to lower rows: one step onto an empty square in the same
					// column, or two from an unmoved pawn when IsBlockedOnCross finds the path
					// clear; a capture needs an enemy of a real kingdom one column aside and one
					// row down.
					if(blockOwner == null)
					{
						if(column == pieceColumn)
						{
							if(pieceRow - 1 == row)
							{
								return true;
							}
							else if(piece.movingCount == 0 && pieceRow - 2 == row)
							{
								// If there is a blocker on way
								if(board.IsBlockedOnCross(row, column, pieceRow, pieceColumn))
									return false;
								else 
									return true;
							}
						}
					}
					else
					{
						if(blockOwner.kingdom != GlobalDictionary.Kingdom.NONE 
							&& blockOwner.kingdom != piece.kingdom
							&& distColumn == 1
							&& pieceRow - 1 == row)
						{
							return true;
						}
					}
				}
				else if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
				{
					// White mirrors black, advancing to higher rows.
					if(blockOwner == null)
					{
						if(column == pieceColumn)
						{
							if(pieceRow + 1 == row)
							{
								return true;
							}
							else if(piece.movingCount == 0 && pieceRow + 2 == row)
							{
								// If there is a blocker on way
								if(board.IsBlockedOnCross(row, column, pieceRow, pieceColumn))
									return false;
								else
									return true;
							}
						}
					}
					else
					{
						if(blockOwner.kingdom != GlobalDictionary.Kingdom.NONE 
							&& blockOwner.kingdom != piece.kingdom
							&& distColumn == 1
							&& pieceRow + 1 == row)
						{
							return true;
						}
					}
				}
			}
			else
			{
				switch(piece.type)
				{
				case GlobalDictionary.PieceType.ROOK : 
					// Any straight line is allowed unless IsBlockedOnCross reports a piece between
					// the two squares; an own piece on this square was already refused above.
					if(pieceRow == row || pieceColumn == column)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnCross(row, column, pieceRow, pieceColumn))
							return false;
						return true;
					}
					break;
					
				case GlobalDictionary.PieceType.KNIGHT :
					// Because the distances are absolute, these two shapes cover all eight knight
					// jumps, and no blocker test applies.
					if(distRow == 2 && distColumn == 1)
					{
						return true;
					}
					
					if(distColumn == 2 && distRow == 1)
					{
						return true;
					}
					break;
				
				case GlobalDictionary.PieceType.BISHOP :
					// Equal row and column distance means a diagonal; the same-square case was
					// refused above, so the distance is at least 1.
					if(distRow == distColumn)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnDiagonals(row, column, pieceRow, pieceColumn))
							return false;
						else
							return true;
					}
					break;
				
				case GlobalDictionary.PieceType.QUEEEN :
					// Diagonals are tried first, then straight lines, each with its own blocker
					// test.
					if(distRow == distColumn)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnDiagonals(row, column, pieceRow, pieceColumn))
							return false;
						return true;
					}
					else if(pieceRow == row || pieceColumn == column)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnCross(row, column, pieceRow, pieceColumn))
							return false;
						return true;
					}
					break;
				
				case GlobalDictionary.PieceType.KING :
					// This condition holds for exactly the eight neighbouring squares.
					if(distRow == 1 && distColumn <= 1 || distRow <= 1 && distColumn == 1)
					{
						// Dead Zone Check
						if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
						{
							// A neighbouring square the other side attacks, by the last
							// EvaluateValue, is refused and flagged as a dead zone.
							if(isBlackAttackable)
							{
								isKingDeadZone = true;
								return false;
							}
						}
						else if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
						{
							if(isWhiteAttackable)
							{
								isKingDeadZone = true;
								return false;
							}
						}
						
						return true;
					}
					break;
					
				default :
					// Unknown piece types are logged and treated as unable to move here.
					Debug.LogError("BoardBlock : CheckMoveable : "+piece +" : Unexpecteded Type Error = "+piece.type);
					break;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Determines whether the specified piece can attack this block.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the specified piece can attack this block; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='piece'>
	/// The piece to check.
	/// </param>
	public bool IsAttackable(Piece piece)
	{
		// Check only alive piece
		if(piece && piece.isAlive)
		{
			// Unlike IsMovable, this ignores who stands here and has no castling or double pawn
			// step; pawns attack only diagonally forward, so an empty diagonal square still
			// counts.
			if(IsEnPassantTarget(piece))
				return true;
			
			int pieceRow = piece.Row();
			int pieceColumn = piece.Column();

			// Same Block
			if(pieceRow == row && pieceColumn == column)
				return false;

			int distRow = Mathf.Abs(pieceRow - row);
			int distColumn = Mathf.Abs(pieceColumn - column);

			// Check movable state in each case
			if(piece.type == GlobalDictionary.PieceType.PAWN)
			{
				if(piece.kingdom == GlobalDictionary.Kingdom.BLACK)
				{
					// A black pawn attacks the squares one row below it and one column aside;
					// white mirrors this one row above.
					if(distColumn == 1 && row + 1 == pieceRow)
					{
						return true;
					}
				}
				else if(piece.kingdom == GlobalDictionary.Kingdom.WHITE)
				{
					if(distColumn == 1 && row - 1 == pieceRow)
					{
						return true;
					}
				}
			}
			else
			{
				switch(piece.type)
				{
				case GlobalDictionary.PieceType.ROOK : 
					if(pieceRow == row || pieceColumn == column)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnCross(row, column, pieceRow, pieceColumn))
							return false;
						return true;
					}
					break;
					
				case GlobalDictionary.PieceType.KNIGHT : 
					if(distRow == 2 && distColumn == 1)
					{
						return true;
					}

					if(distColumn == 2 && distRow == 1)
					{
						return true;
					}
					break;
				
				case GlobalDictionary.PieceType.BISHOP : 
					if(distRow == distColumn)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnDiagonals(row, column, pieceRow, pieceColumn))
							return false;
						return true;
					}
					break;
				
				case GlobalDictionary.PieceType.QUEEEN : 
					if(distRow == distColumn)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnDiagonals(row, column, pieceRow, pieceColumn))
							return false;
						return true;
					}
					else if(pieceRow == row || pieceColumn == column)
					{
						// If there is a blocker on way
						if(board.IsBlockedOnCross(row, column, pieceRow, pieceColumn))
							return false;
						return true;
					}
					break;
				
				case GlobalDictionary.PieceType.KING : 
					// Kings attack all neighbours with no dead-zone check, so their squares count
					// toward value and the attack flags.
					if(distRow == 1 && distColumn <= 1 || distRow <= 1 && distColumn == 1)
					{
						return true;
					}
					break;
					
				default :
					Debug.LogError("BoardBlock : CheckMoveable : "+piece +" : Unexpecteded Type Error = "+piece.type);
					break;
				}
			}
		}
		return false;
	}
	
	// Look for the attacker on this block which has least value
	public Piece GetLeastValuableAttacker(GlobalDictionary.Kingdom kingdom)
	{
		// minValue's start is never compared, because the first attacker is taken through target
		// == null; later attackers replace it only with a strictly lower value, so ties keep the
		// earlier one. Returns null when no live piece of that colour attacks here or the kingdom
		// is neither white nor black.
		float minValue = -1;
		Piece target = null;
		
		if(kingdom == GlobalDictionary.Kingdom.WHITE)
		{
			for(int i = 0; i < board.whites.Length; i++)
			{
				if(board.whites[i].isAlive && IsAttackable(board.whites[i]))
				{
					if(target == null || board.whites[i].value < minValue)
					{
						minValue = board.whites[i].value;
						target = board.whites[i];
					}
				}
			}
		}
		else if(kingdom == GlobalDictionary.Kingdom.BLACK)
		{
			for(int i = 0; i < board.blacks.Length; i++)
			{
				if(board.blacks[i].isAlive && IsAttackable(board.blacks[i]))
				{
					if(target == null || board.blacks[i].value < minValue)
					{
						minValue = board.blacks[i].value;
						target = board.blacks[i];
					}
				}
			}
		}
		else
		{
			Debug.LogError("GetLeastValuableAttacker Error : Unexpected Kingdom = " + kingdom);
		}
		
		return target;
	}
	
	public string GetPosition()
	{
		// 49 and 97 are the character codes of '1' and 'a', so row 0, column 4 gives '1' and 'e',
		// and the row digit comes first: "1e".
		char rowNotation = (char)(49 + row);
		char columnNotation = (char)(97 + column);
		
		string posString = rowNotation.ToString() + columnNotation;
		
		return posString;
	}
}
