/*
 * Shows the end-of-game stats for one kingdom. Each frame it sums movingCount and killCount over
 * that side's pieces on the board, takes the side's check count and sends the three totals to the
 * DigitCounters. Retry reloads the current level, and exit quits the app.
 */
using UnityEngine;

public class ResultPopUp : MonoBehaviour {
	
	public GlobalDictionary.Kingdom kingdom;
	
	public DigitCounter check;
	public DigitCounter kill;
	public DigitCounter move;
	
	public Button retry;
	public Button exit;
	
	public int totalCheck;
	public int totalKill;
	public int totalMove;
	
	public Board board;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	  //update numbers
		totalCheck = 0;
		// The totals restart from zero every frame, so they are recomputed rather than
		// accumulated. For example, three pieces with move counts 2, 0 and 5 always give totalMove
		// = 7.
		totalKill = 0;
		totalMove = 0;
		
		// Without a board, the counters are not updated at all.
		if(board){
			// A kingdom other than BLACK or WHITE sends zeros to all three counters.
			if(kingdom == GlobalDictionary.Kingdom.BLACK){
				for(int i=0; i<board.blacks.Length; i++){
					totalMove += board.blacks[i].movingCount;
					totalKill += board.blacks[i].killCount;
				}
				totalCheck = board.blackCheckCount;
			} else if (kingdom == GlobalDictionary.Kingdom.WHITE) {
				for(int i=0; i<board.whites.Length; i++){
					totalMove += board.whites[i].movingCount;
					totalKill += board.whites[i].killCount;
				}
				totalCheck = board.whiteCheckCount;
			}
			
			check.SetNumber(totalCheck);
			kill.SetNumber(totalKill);
			move.SetNumber(totalMove);
		}
		
	  //button event
		if(retry.IsClicked()){
			// Reloading by the current level's index restarts the same scene.
			Application.LoadLevel(Application.loadedLevel);
		} else if(exit.IsClicked()){
			Debug.LogWarning ("Chess Of Knight : Bye Bye Blackbird. By Obretra~@ And TelraNex");
			Application.Quit();
		}
	}

}
