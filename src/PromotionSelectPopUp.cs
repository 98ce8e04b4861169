/*
 * Shows a popup that lets the player pick the piece a promoted piece becomes. SetUp binds the
 * board and the piece, and copies the white or black button set into the queen, rook, bishop and
 * knight slots. The buttons of the other colour are destroyed. Update waits until both the board
 * and the target are set. A click then promotes the target, and EndPromotionSelect tells the
 * board, clears the popup and destroys this object.
 */
using UnityEngine;

public class PromotionSelectPopUp : MonoBehaviour {
	
	public Board board;
	public Piece target;
	
	public Button queen ;
	public Button rook  ;
	public Button bishop;
	public Button knight;
	public Button queenBlack ;
	public Button rookBlack  ;
	public Button bishopBlack;
	public Button knightBlack;
	public Button queenWhite ;
	public Button rookWhite  ;
	public Button bishopWhite;
	public Button knightWhite;
	
	// Use this for initialization
	void Start () {
		// These checks look at the generic slots as they are when Start runs.
		if(!queen ) Debug.LogError ("PromotionSelectPopUp ERROR : queen is null,");
		if(!rook  ) Debug.LogError ("PromotionSelectPopUp ERROR : rook is null,");
		if(!bishop) Debug.LogError ("PromotionSelectPopUp ERROR : bishop is null,");
		if(!knight) Debug.LogError ("PromotionSelectPopUp ERROR : knight is null,");
	}
	
	public void SetUp(Board board, Piece piece){
		this.board = board;
		target = piece;
		// The piece's kingdom picks the button set. Any other kingdom is only logged, and the
		// generic slots keep their assigned buttons.
		if(piece.kingdom == GlobalDictionary.Kingdom.WHITE){
			queen  = queenWhite ;
			rook   = rookWhite  ;
			bishop = bishopWhite;
			knight = knightWhite;
			Destroy (queenBlack .gameObject);
			Destroy (rookBlack  .gameObject);
			Destroy (bishopBlack.gameObject);
			Destroy (knightBlack.gameObject);
		} else if(piece.kingdom == GlobalDictionary.Kingdom.BLACK){
			queen  = queenBlack ;
			rook   = rookBlack  ;
			bishop = bishopBlack;
			knight = knightBlack;
			Destroy (queenWhite .gameObject);
			Destroy (rookWhite  .gameObject);
			Destroy (bishopWhite.gameObject);
			Destroy (knightWhite.gameObject);
		} else {
			Debug.LogError ("PromotionSelectPopUp ERROR : Unexpected Kingdom = " + piece.kingdom);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Both are Unity object checks, so nothing happens before SetUp or after either object is
		// destroyed.
		if (board && target) {
			// Because this is an else-if chain, at most one promotion happens per frame, in the
			// order queen, rook, bishop, knight.
			if (queen.IsClicked ()) {
				target.Promotion (GlobalDictionary.PieceType.QUEEEN);
				EndPromotionSelect ();
			} else if (rook.IsClicked ()) {
				target.Promotion (GlobalDictionary.PieceType.ROOK);  
				EndPromotionSelect ();
			} else if (bishop.IsClicked ()) {
				target.Promotion (GlobalDictionary.PieceType.BISHOP);
				EndPromotionSelect ();
			} else if (knight.IsClicked ()) {
				target.Promotion (GlobalDictionary.PieceType.KNIGHT);
				EndPromotionSelect (); 
			}
		}
	}
	
	/// <summary>
	/// The board's post-processing runs after Promotion has changed the piece. Popup slot 0 is
	/// cleared and this component is disabled, so Update cannot fire again before Destroy takes
	/// effect.
	/// </summary>
	void EndPromotionSelect () {
		board.PostProcessPromotion();
		GUIRoot.instance.SetPopUp (0, null);
		enabled = false;
		gameObject.SetActive (false);
		
		Destroy (gameObject);
		
	}
}
