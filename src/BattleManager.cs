/*
 * Runs one fight between two board pieces. StartBattle hides the listed board objects, clears
 * gesture input and branches on the attacker's attack type. A melee fight plays a swipe-and-touch
 * tutorial on the first melee battle only, then starts both pieces' melee controllers and places
 * the camera from a table of offsets chosen by the matchup. A range fight spawns a random gesture
 * challenge and polls it until it succeeds or times out. BattleEnd switches the music back, and
 * ProcessBattleEnd resets melee pieces, shows the hidden objects again and ends the board turn.
 * The melee path and BattleEnd use cameraControl, which Update only finds later.
 */
using UnityEngine;
using System.Collections;

public class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Effect prefabs: battleStart spawns 2 s into every melee battle, and battleWin or
	/// battleDefeat spawns at melee end depending on attacker.isAlive.
	/// </summary>
	public GameObject battleStart;
	public GameObject battleWin;
	public GameObject battleDefeat;

	/// <summary>
	/// StartBattle sets both pieces, and ProcessBattleEnd clears them to null as its last step.
	/// </summary>
	public Piece attacker;
	public Piece defender;
	/// <summary>
	/// One prefab is picked at random per range battle and needs a MultiGestureHandler. The array
	/// must not be empty, because Random.Range(0, 0) yields 0 and indexing an empty array throws.
	/// </summary>
	public GameObject[] rangeGestureActionControl;
	public GameObject attackTutorial;
	public GameObject tutorialGestureGuide;
	
	public GameObject defenseTutorial;
	
	/// <summary>
	/// Deactivated when a battle starts and reactivated in ProcessBattleEnd; null entries are
	/// skipped both times.
	/// </summary>
	public GameObject[] hideOnBattle;
	/// <summary>
	/// Seconds. ProcessGesture spends it in 0.2 s steps, so 7 s gives about 35 checks.
	/// </summary>
	public float rangeGestureTimeOut = 7f;
	
	private BattleCameraControl cameraControl;
	
	/// <summary>
	/// Cleared in StartBattle before the tutorial runs, so the tutorial plays once per
	/// BattleManager instance.
	/// </summary>
	private bool isFirstMeleeBattle;
	
	// MELEE VS TABLE
	private Vector3 pawnVspawn;
	private Vector3 pawnVsknight;
	private Vector3 pawnVsrook;
	private Vector3 pawnVsking;
	private Vector3 pawnVsranger;
	
	private Vector3 knightVspawn;
	private Vector3 knightVsknight;
	private Vector3 knightVsrook;
	private Vector3 knightVsking;
	private Vector3 knightVsranger;
	
	private Vector3 rookVspawn;
	private Vector3 rookVsknight;
	private Vector3 rookVsrook;
	private Vector3 rookVsking;
	private Vector3 rookVsranger;

	private Vector3 kingVspawn;
	private Vector3 kingVsknight;
	private Vector3 kingVsrook;
	private Vector3 kingVsking;
	private Vector3 kingVsranger;

	void Start ()
	{
		pawnVspawn.x = -0.5527375f;
		pawnVspawn.y = 1.120829f;
		pawnVspawn.z = -1.440546f;
		isFirstMeleeBattle = true;
		
		// Creates the shared finger shield once, parks it at y = -500 and deactivates it. The
		// defense stage of the tutorial moves it under the touch point.
		if(GlobalDictionary.instance.fingerShieldEffect)
        {
            GlobalDictionary.instance.fingerShield = (GameObject)Instantiate(GlobalDictionary.instance.fingerShieldEffect,
	  					  new Vector3(0,-500,0), Quaternion.identity);
            GlobalDictionary.instance.fingerShield.SetActive(false);
        }
	}
	
	void Update()
	{
		// Polls every frame until the main camera has a BattleCameraControl, then disables itself
		// so the lookup stops. Until then cameraControl is null.
		cameraControl = Camera.main.GetComponent<BattleCameraControl>();
		if( cameraControl != null ){
			enabled = false;
		}
	}
	
	public void StartBattle( Piece attacker, Piece defender )
	{
		this.attacker = attacker;
		this.defender = defender;
		
		for(int i=0; i<hideOnBattle.Length; i++){
			if(hideOnBattle[i]){
				hideOnBattle[i].SetActive(false);
			}
		}
		
		// Clears stale gestures so input left over from board play is not read as a battle
		// gesture.
		GlobalDictionary.instance.gestureInput.ClearInputs();
		
		// Attack types other than MELEE and RANGE start nothing here, and hideOnBattle stays
		// hidden.
		if( attacker.attackType == GlobalDictionary.AttackType.MELEE ){
			// The tutorial stops the music itself and calls MeleeBattle when it finishes, so both
			// branches end in MeleeBattle.
			if( isFirstMeleeBattle ){
				isFirstMeleeBattle = false;
				MeleeTutorial();
			}
			else{
				GlobalDictionary.instance.jukeBox.PlayBattleBGM();
				MeleeBattle();
			}
		}
		else if( attacker.attackType == GlobalDictionary.AttackType.RANGE ){
			GlobalDictionary.instance.jukeBox.PlayBattleBGM();
			RangeBattle();
		}
	}
	
	public void MeleeTutorial()
	{
		GlobalDictionary.instance.jukeBox.StopBGM();
		
		// Snaps the attacker's model onto the defender's enemyPosition anchor so the tutorial
		// fight lines up.
		attacker.model.transform.position = defender.meleeeActionControl.enemyPosition.position;
		attacker.model.transform.rotation = defender.meleeeActionControl.enemyPosition.rotation;
		
		// Puts the camera 2 units behind the attacker's model and 0.6 units up.
		cameraControl.view = attacker.model.transform.position - attacker.model.transform.forward * 2f + (Vector3.up*0.6f);
		cameraControl.fov = 45f;
		cameraControl.targetHeight = 1.2f;
		cameraControl.attacker = attacker.meleeeActionControl.transform;
		cameraControl.defender = defender.meleeeActionControl.transform;
		cameraControl.isBattle = true;
		
		GameObject attackObj = (GameObject)Instantiate(attackTutorial, transform.position, Quaternion.Euler(0, 180, 0));
		
		// The Draw length is read before playing so PlayTutorial can wait exactly that long before
		// switching to Swing.
		float drawAnimLength = attackObj.animation["Draw"].length;
		attackObj.animation.Play("Draw");
		
		StartCoroutine( PlayTutorial(drawAnimLength, attackObj) );
	}

	/// <summary>
	/// Two stages that each wait without limit: first a left slide, then any touch. Both
	/// controllers are linked as enemies and disabled so only the scripted moves below play. It
	/// ends by starting the real melee battle.
	/// </summary>
	IEnumerator PlayTutorial(float attackAnimLength, GameObject attackObj)
	{
		yield return new WaitForSeconds(attackAnimLength);
		attackObj.animation.Play("Swing");

		yield return new WaitForSeconds(0.2f);

		GestureInput input = GlobalDictionary.instance.gestureInput;
		
		GameObject guide = (GameObject)Instantiate( tutorialGestureGuide );
		guide.transform.parent = attackObj.transform;
		
		attacker.meleeeActionControl.enemy = defender.meleeeActionControl;
		defender.meleeeActionControl.enemy = attacker.meleeeActionControl;
		
		attacker.meleeeActionControl.enabled = false;
		defender.meleeeActionControl.enabled = false;

		// Saved so it can be restored after the demo slash, which runs with guard forced to 0 so
		// it cannot be guarded.
		int enemyGuardPercent = defender.meleeeActionControl.guardPercent;
		
		while(true)
		{
			if( input.slideLeft ){
				// Resets the flag so the same swipe is not read again later.
				input.slideLeft = false;
				defender.meleeeActionControl.guardPercent = 0;
				attacker.meleeeActionControl.RightSlash(false);
				// Waits for the whole slash animation plus 1 s before moving to the defense stage.
				yield return new WaitForSeconds(attacker.meleeeActionControl.rightAttack.length+1f);
				break;
			}
			yield return null;
		}

		Destroy(attackObj);
		
		defender.meleeeActionControl.guardPercent = enemyGuardPercent;

		// Moves the camera to the attacker's side, 2 units along -right and 1 unit up.
		cameraControl.view = attacker.model.transform.position - attacker.model.transform.right * 2f + Vector3.up;
		cameraControl.fov = 45f;
		cameraControl.targetHeight = 1.2f;

		GameObject defenseTutorialObj = (GameObject)Instantiate(defenseTutorial, transform.position, Quaternion.Euler(0, 180, 0));
		Animation anim = defenseTutorialObj.GetComponent<Animation>();
		float defenseAnimLength = anim["Guard"].length;
		anim.Play("Guard");
		
		while(true)
		{
			// Any touch counts: the attacker blocks while the defender slashes.
			if( input.isFingerTouch ){
				attacker.meleeeActionControl.Block();
				defender.meleeeActionControl.LeftSlash(false);
				Destroy( defenseTutorialObj );

				// Converts the mouse position through the GUI camera so the shield appears under
				// the finger for 1 s.
				GlobalDictionary.instance.fingerShield.transform.position = GUIRoot.instance.guiView.ScreenToWorldPoint(Input.mousePosition);
				GlobalDictionary.instance.fingerShield.SetActive(true);
				
				yield return new WaitForSeconds(1f);
				GlobalDictionary.instance.fingerShield.SetActive(false);
				
				// The defense stage lasts 1 s plus leftAttack.length plus 1 s before the battle
				// starts.
				yield return new WaitForSeconds(defender.meleeeActionControl.leftAttack.length+1f);
				break;
			}
			yield return null;
		}
		
		GlobalDictionary.instance.jukeBox.PlayBattleBGM();
		MeleeBattle();
	}

	public void MeleeBattle()
	{
		// Scheduled before the controller check, so battleStart still spawns if the check below
		// fails.
		StartCoroutine(ShowEffect(2.0f, battleStart));
		
		if( attacker.meleeeActionControl && defender.meleeeActionControl )
		{
			// Marks the attacker's controller as the user's. Each controller is then started with
			// the other as its opponent.
			attacker.meleeeActionControl.isUser = true;
			defender.meleeeActionControl.isUser = false;

			attacker.meleeeActionControl.StartBattle( defender.meleeeActionControl );
			defender.meleeeActionControl.StartBattle( attacker.meleeeActionControl );
			
			cameraControl.attacker = attacker.meleeeActionControl.transform;
			cameraControl.defender = defender.meleeeActionControl.transform;
			
			newCameraWork();
		}
		else{	
			if(!attacker.meleeeActionControl){
				Debug.LogError("BattleManager : MeleeBattle : attacker NO ACTION CONTROL ERROR : attacker = " + attacker);
			}
			if(!defender.meleeeActionControl){
				Debug.LogError("BattleManager : MeleeBattle : attacker NO ACTION CONTROL ERROR : defender = " + defender);
			}
		}
	}

	/// <summary>
	/// Spawns effect after delay seconds. The instance is not kept or destroyed here.
	/// </summary>
	private IEnumerator ShowEffect(float delay, GameObject effect){
		yield return new WaitForSeconds(delay);
		Instantiate( effect );
	}

	/// <summary>
	/// Aims the camera from a per-matchup offset given in the enemyPosition anchor's local axes.
	/// Example: pawn vs pawn gives (-0.5527375, 1.120829, -1.440546), about 0.55 units left, 1.12
	/// up and 1.44 behind the anchor.
	/// </summary>
	private void newCameraWork()
	{
		Vector3 cp = new Vector3();
		Transform target = defender.meleeeActionControl.enemyPosition;

		cp = GetMeleeCameraPosition(attacker.meleeeActionControl.piece.type, defender.meleeeActionControl.piece.type);
		
		cameraControl.view = target.position + (cp.x * target.right + cp.y * target.up + cp.z * target.forward); 
		cameraControl.fov = 35f;
	    
		cameraControl.isBattle = true;
	}
	
	/// <summary>
	/// The parameters hide the attacker and defender fields. Besides returning the offset, this
	/// sets cameraControl.targetHeight. A defender type without its own case uses the default row.
	/// An attacker type other than the four listed returns the zero vector and leaves targetHeight
	/// unchanged.
	/// </summary>
	private Vector3 GetMeleeCameraPosition(GlobalDictionary.PieceType attacker, GlobalDictionary.PieceType defender)
	{
		Vector3 vec = new Vector3();
		
		switch( attacker )
		{
			case GlobalDictionary.PieceType.PAWN:
				switch( defender ){
				case GlobalDictionary.PieceType.PAWN:
					vec.x = -0.5527375f;
					vec.y = 1.120829f;
					vec.z = -1.440546f;
					cameraControl.targetHeight = 0.85f;
					break;
				case GlobalDictionary.PieceType.KNIGHT:
					vec.x = -0.8034465f;
					vec.y = 0.6423332f;
					vec.z = -1.032488f;
					cameraControl.targetHeight = 1.35f;
					break;
				case GlobalDictionary.PieceType.ROOK:
					vec.x = -0.9542389f;
					vec.y = 0.495063f;
					vec.z = -1.61096f;
					cameraControl.targetHeight = 1.55f;
					break;
				case GlobalDictionary.PieceType.KING:
					vec.x = -0.3336269f;
					vec.y = 0.9617247f;
					vec.z = -1.181452f;
					cameraControl.targetHeight = 1.15f;
					break;
				default:
					vec.x = -0.4974224f;
					vec.y = 1.132403f;
					vec.z = -1.028801f;
					cameraControl.targetHeight = 1.15f;
					break;
				}
				break;
				
			case GlobalDictionary.PieceType.KNIGHT:
				switch( defender ){
				case GlobalDictionary.PieceType.PAWN:
					vec.x = -0.6963762f;
					vec.y = 1.30984f;
					vec.z = -1.848618f;
					cameraControl.targetHeight = 1f;
					break;
				case GlobalDictionary.PieceType.KNIGHT:
					vec.x = -0.7850635f;
					vec.y = 1.454882f;
					vec.z = -1.522373f;
					cameraControl.targetHeight = 1.41f;
					break;
				case GlobalDictionary.PieceType.ROOK:
					vec.x = -0.9511756f;
					vec.y = 1.083582f;
					vec.z = -2.543584f;
					cameraControl.targetHeight = 1.53f;
					break;
				case GlobalDictionary.PieceType.KING:
					vec.x = -0.7302927f;
					vec.y = 1.138713f;
					vec.z = -1.51294f;
					cameraControl.targetHeight = 1.25f;
					break;
				default:
					vec.x = -0.9820713f;
					vec.y = 1.133348f;
					vec.z = -1.709782f;
					cameraControl.targetHeight = 1.15f;
					break;
				}
				break;
				
			case GlobalDictionary.PieceType.ROOK:
				switch( defender ){
				case GlobalDictionary.PieceType.PAWN:
					vec.x = -1.0879966f;
					vec.y = 2.333848f;
					vec.z = -2.311395f;
					cameraControl.targetHeight = 0.85f;
					break;
				case GlobalDictionary.PieceType.KNIGHT:
					vec.x = -0.9945116f;
					vec.y = 2.233882f;
					vec.z = -2.338912f;
					cameraControl.targetHeight = 1.45f;
					break;
				case GlobalDictionary.PieceType.ROOK:
					vec.x = -1.467546f;
					vec.y = 2.307662f;
					vec.z = -2.889529f;
					cameraControl.targetHeight = 1.65f;
					break;
				case GlobalDictionary.PieceType.KING:
					vec.x = -1.0093852f;
					vec.y = 2.321345f;
					vec.z = -2.201122f;
					cameraControl.targetHeight = 1.2f;
					break;
				default:
					vec.x = -1.046264f;
					vec.y = 2.556987f;
					vec.z = -2.134886f;
					cameraControl.targetHeight = 1.25f;
					break;
				}
				break;
				
			case GlobalDictionary.PieceType.KING:
				switch( defender ){
				case GlobalDictionary.PieceType.PAWN:
					vec.x = -1.0302393f;
					vec.y = 1.713185f;
					vec.z = -1.64076f;
					cameraControl.targetHeight = 1.05f;
					break;
				case GlobalDictionary.PieceType.KNIGHT:
					vec.x = -0.9611617f;
					vec.y = 1.594469f;
					vec.z = -1.776643f;
					cameraControl.targetHeight = 1.4f;
					break;
				case GlobalDictionary.PieceType.ROOK:
					vec.x = -0.9999418f;
					vec.y = 0.9111354f;
					vec.z = -2.530401f;
					cameraControl.targetHeight = 1.45f;
					break;
				case GlobalDictionary.PieceType.KING:
					vec.x = -0.7371697f;
					vec.y = 1.665929f;
					vec.z = -1.675376f;
					cameraControl.targetHeight = 1.25f;
					break;
				default:
					vec.x = -0.9302394f;
					vec.y = 1.813185f;
					vec.z = -1.646076f;
					cameraControl.targetHeight = 1.25f;
					break;
				}
				break;
		}
		
		return vec;
	}

	public void RangeBattle()
	{
		// The integer Random.Range excludes its upper bound, so every index from 0 to Length-1 can
		// be chosen.
		int randomGestureIndex = Random.Range(0,rangeGestureActionControl.Length);
		
		GameObject gestureObj = (GameObject)Instantiate(rangeGestureActionControl[randomGestureIndex]);
		gestureObj.transform.parent = transform;
		
		MultiGestureHandler gestureHandler = gestureObj.GetComponent<MultiGestureHandler>();
		if( gestureHandler ){
			// The handler reads gestures through the GUI camera, the same one the tutorial uses
			// for touch positions.
			gestureHandler.SetGestureCamera(GUIRoot.instance.guiView);
			StartCoroutine(ProcessGesture(rangeGestureTimeOut, gestureHandler));
		}
		else{
			Debug.LogError("BattleManager : NO GestureHandler ERROR : " + rangeGestureActionControl[randomGestureIndex]);
		}
	}

	/// <summary>
	/// Switches to chess music and clears the camera targets right away, while ProcessBattleEnd
	/// keeps running over the next few seconds.
	/// </summary>
	public void BattleEnd()
	{
		GlobalDictionary.instance.jukeBox.PlayChessBGM();
		
		StartCoroutine(ProcessBattleEnd());
		
		cameraControl.attacker = null;
		cameraControl.defender = null;
	}

	IEnumerator ProcessBattleEnd()
	{
		// Only melee battles play the result effect and reset the pieces. Range battles go
		// straight to re-showing objects and ending the turn.
		if( attacker.attackType == GlobalDictionary.AttackType.MELEE ){

			if( attacker.isAlive ){
				Instantiate( battleWin );
			}
			else{
				Instantiate( battleDefeat );
			}
			
			yield return new WaitForSeconds(1f);
			
			cameraControl.isBattle = false;
			
			// The loop lasts about 1 s because phase grows by deltaTime each frame. Each Lerp
			// starts from the current value with a growing t, so it closes in faster than linear.
			// The snap after the loop makes the final position exactly zero.
			float phase = 0f;
			while(phase < 1f){
				attacker.meleeeActionControl.transform.parent.localPosition = Vector3.Lerp(attacker.meleeeActionControl.transform.parent.localPosition, Vector3.zero, phase);
				defender.meleeeActionControl.transform.parent.localPosition = Vector3.Lerp(defender.meleeeActionControl.transform.parent.localPosition, Vector3.zero, phase);
				
				attacker.meleeeActionControl.transform.localScale = Vector3.Lerp(attacker.meleeeActionControl.transform.localScale, attacker.meleeeActionControl.originalSclae, phase);
				defender.meleeeActionControl.transform.localScale = Vector3.Lerp(defender.meleeeActionControl.transform.localScale, defender.meleeeActionControl.originalSclae, phase);
				
				phase += Time.deltaTime;
				yield return null;
			}
			
			attacker.meleeeActionControl.transform.parent.localPosition = Vector3.zero;
			defender.meleeeActionControl.transform.parent.localPosition = Vector3.zero;
			
			yield return new WaitForSeconds(1f);
			
			// The attacker is always revived and set to idle. The defender is idled only if it
			// survived.
			attacker.isAlive = true;
			attacker.meleeeActionControl.Idle();
			
			if( defender.isAlive ){
				defender.meleeeActionControl.Idle();
			}
			
			attacker.meleeeActionControl.transform.parent.localRotation = Quaternion.identity;
			defender.meleeeActionControl.transform.parent.localRotation = Quaternion.identity;
			
			yield return new WaitForSeconds(0.5f);
			
			attacker.morphControl.SetChessPiece();
			
			// The defender's morph is awaited first, then the attacker's. Each do-while yields at
			// least one frame before checking isMorphing.
			if(defender.isAlive){
				defender.morphControl.SetChessPiece();
				do{
					yield return null;
				}while( defender.morphControl.isMorphing );
			}
			
			do{
				yield return null;
			}while( attacker.morphControl.isMorphing );
		}
		
		for(int i=0; i<hideOnBattle.Length; i++){
			if(hideOnBattle[i]){
				hideOnBattle[i].SetActive(true);
			}
		}

		// Hands the turn on through the attacker's board. This must come before the references
		// below are cleared.
		attacker.board.TurnOver();

		attacker = null;
		defender = null;
	}

	/// <summary>
	/// Checks the gesture every 0.2 s. On success the attacker fires at the defender and the
	/// defender is marked dead. Neither BattleEnd nor destroying the gesture object happens on that
	/// path here.
	/// </summary>
	IEnumerator ProcessGesture(float timeOver, MultiGestureHandler gestureHandler)
	{
		while(timeOver > 0)
		{
			timeOver -= 0.2f;	// 0.2 sec
			bool result = gestureHandler.GetGestureResult();
			
			if( result ){
				attacker.rangeActionHandler.SuperTelraNexFireShot(defender);
				defender.isAlive = false;
				break;
			}
			
			yield return new WaitForSeconds(0.2f);	// wait each 0.2 sec
		}
		
		// Also taken when a success is seen on the same check whose decrement brought timeOver to
		// zero or below.
		if( timeOver <= 0 ){
			Debug.Log("ProcessGesture : TIMED-OUT");
			Destroy(gestureHandler.gameObject);
			BattleEnd();
		}
	}
}
