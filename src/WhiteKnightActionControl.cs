/*
 * Drives a mounted knight champion in a one-on-one battle, crossfading a rider Animation and a
 * horse Animation together for every action so the two stay in step. Update waits out a one-second
 * intro, then either turns gesture input into slashes, a special attack and guarding for the
 * player, or calls DoAI. It ends the fight through Die or Win once either side's energy drops
 * below zero. StartBattle computes enemy-energy thresholds; crossing one pauses both fighters and
 * spawns a gesture prefab, and a gesture recognised within five seconds triggers ChainSlash, a
 * three-hit guard-breaking combo.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// White Knight Action Class
/// </summary>
/// 
public class WhiteKnightActionControl : ChampionActionControl
{
	/// <summary>
	/// Gesture prefabs; StartGestureAction instantiates one at random and expects a
	/// MultiGestureHandler on it.
	/// </summary>
	public GameObject[] gestureAction;

	/// <summary>
	/// Each action crossfades a clip on this component and the matching horse_ clip on
	/// horseAnimation, so both must contain clips with those names.
	/// </summary>
	public Animation knightAnimation;
	public Animation horseAnimation;

	/// <summary>
	/// Start checks only the knight clips, so a horse clip missing from horseAnimation is not
	/// reported there.
	/// </summary>
	public AnimationClip horse_normal;
	public AnimationClip horse_leftAttack;
	public AnimationClip horse_rightAttack;
	public AnimationClip horse_specialAttack;
	public AnimationClip horse_keepBlock;
	public AnimationClip horse_blocking;
	public AnimationClip horse_blocked;
	public AnimationClip horse_damaged;
	public AnimationClip horse_die;
	public AnimationClip horse_win;
	public AudioClip horse_BlockingSound;

	public GameObject slashEffect;
	public Transform horizontalPoint;
	public Transform verticalPoint;

	/// <summary>
	/// Spawned by SpecialAttack and by the final hit of ChainSlash instead of slashEffect.
	/// </summary>
	public GameObject biteEffect;

	/// <summary>
	/// Gesture triggers still available this battle; it counts down and indexes gestureEnergy from
	/// the highest threshold downward.
	/// </summary>
	private int gestureActionCount;
	/// <summary>
	/// Ascending enemy-energy thresholds filled by StartBattle.
	/// </summary>
	private float[] gestureEnergy;

	private bool isGestureAction;

	/// <summary>
	/// Logs any knight clip missing from knightAnimation, starts the battle at once if an enemy is
	/// already assigned, derives kingdom from the tag and caches the gesture input.
	/// </summary>
	protected override void Start ()
	{
		fullEnergy = energy;

		originalSclae = transform.localScale;

		state = GlobalDictionary.ChampionActionState.NORMAL;

		if (knightAnimation [normal.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + normal.name);
		}

		if (knightAnimation [leftAttack.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + leftAttack.name);
		}

		if (knightAnimation [rightAttack.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + rightAttack.name);
		}

		if (knightAnimation [specialAttack.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + specialAttack.name);
		}

		if (knightAnimation [keepBlock.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + keepBlock.name);
		}

		if (knightAnimation [blocking.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + blocking.name);
		}

		if (knightAnimation [damaged.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + damaged.name);
		}

		if (knightAnimation [die.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + die.name);
		}

		if (knightAnimation [win.name] == null) {
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : no animation error : " + win.name);
		}

		coolTime = 0f;
		originalScale = transform.localScale;

		if (enemy != null) {
			StartBattle (enemy);
		}

		if (CompareTag("WHITE")) {
			kingdom = GlobalDictionary.Kingdom.WHITE;
		}else if(CompareTag("BLACK")){
			kingdom = GlobalDictionary.Kingdom.BLACK;
		}else{
			Debug.LogError (gameObject + " : ChampionActionControl ERROR : unexpected kingdom : " + kingdom);
		}

		// If this is null, Update keeps fetching it again until it becomes available.
		input = GlobalDictionary.instance.gestureInput;
	}

	// Update is called once per frame
	protected override void Update ()
	{
		// Clearing inputs while the quit dialog is open stops slides made over the dialog from
		// firing once it closes.
		if (GUIRoot.instance.isQuitShowing) {
			input.ClearInputs ();
			return;
		} else if (enemy == null) {
			return;
		}

		battleTime = Time.time - battleStartTime;

		// The first second is an intro with no actions. For non-user champions, each frame lerps
		// from the current values with factor battleTime*2, for example 0.5 at 0.25 s, reaching
		// the target at 0.5 s.
		if (battleTime <= 1f) {
			if (battleTime <= 0.5 && !isUser) {
				transform.localScale = Vector3.Lerp (transform.localScale, targetScale, battleTime * 2);
				enemy.transform.parent.position = Vector3.Lerp (enemy.transform.parent.position, enemyPosition.position, battleTime * 2);
				enemy.transform.parent.rotation = Quaternion.Lerp (enemy.transform.parent.rotation, enemyPosition.rotation, battleTime * 2);
			}

			return;
		}

		if (coolTime >= 0) {
			coolTime -= Time.deltaTime;
		}

		// The state returns to NORMAL and the combo resets only after the cooldown has run out and
		// the idle clip is playing again.
		if (coolTime < 0 && knightAnimation.IsPlaying (normal.name)) {
			state = GlobalDictionary.ChampionActionState.NORMAL;
			combo = 0; 
		}

		if (isUser) {
			if (input) {
				fingerPosition.z = 0;
				// Maps the normalised input position into GUI view coordinates so the shield can
				// follow the finger.
				fingerPosition.x = input.current.x * GUIRoot.instance.width + GUIRoot.instance.guiViewXOffset;
				fingerPosition.y = input.current.y * GUIRoot.instance.screenHeight + GUIRoot.instance.guiViewYOffset;

				// With nothing pressed, the shield is hidden unless the knight is still guarding.
				// While pressing in GUARD, it is shown at the finger.
				if ((Input.touchCount == 0) && (!Input.GetMouseButton (1))) {
					if (state != GlobalDictionary.ChampionActionState.GUARD && GlobalDictionary.instance.fingerShield) {
						GlobalDictionary.instance.fingerShield.SetActive (false);
					}
				} else {
					if (state == GlobalDictionary.ChampionActionState.GUARD && GlobalDictionary.instance.fingerShield && input) {
						GlobalDictionary.instance.fingerShield.SetActive (true);
						GlobalDictionary.instance.fingerShield.transform.position = fingerPosition;
					}
				}

				ProcessUserInput ();
			} else {
				input = GlobalDictionary.instance.gestureInput;
			}
		} else {
			DoAI ();
		}

		// Own death is checked first, and both checks use strictly below zero, so an energy of
		// exactly 0 keeps fighting.
		if (energy < 0) {
			Die ();
		} else if (enemy.energy < 0) {
			Win ();
		}
	}

	/// <summary>
	/// Releasing the finger ends a guard and allows gesture triggers and attacks; touching from
	/// NORMAL starts a guard.
	/// </summary>
	protected override void ProcessUserInput ()
	{
		if (!input.isFingerTouch) {
			if (state == GlobalDictionary.ChampionActionState.GUARD) {
				Idle ();
			}

			if (gestureActionCount > 0) {
				// For example, an enemy fullEnergy of 300 gives thresholds 100 and 200: the first
				// gesture fires once the enemy drops below 200 and the second below 100.
				if (enemy.energy < gestureEnergy [gestureActionCount - 1]) {
					gestureActionCount--;

					Pause ();

					StartGestureAction ();
				}
			}

			if (coolTime < 0) {
				// Combo rules: from NORMAL any slide acts, after a left slash only a right slide
				// continues, and after a right slash only a left slide continues. In NORMAL only
				// the first set flag is consumed, and the others stay set.
				switch (state) {
				case GlobalDictionary.ChampionActionState.NORMAL:
					if (input.slideRight) {
						RightSlash ();
						input.slideRight = false;
					} else if (input.slideLeft) {
						LeftSlash ();
						input.slideLeft = false;
					} else if (input.slideUp) {
						SpecialAttack ();
						input.slideUp = false;
					} else if (input.slideDown) {
						SpecialAttack ();
						input.slideDown = false;
					}
					break;
				case GlobalDictionary.ChampionActionState.ATTACK_LEFT:
					if (input.slideRight) {
						RightSlash ();
						input.slideRight = false;
					} 
					break;
				case GlobalDictionary.ChampionActionState.ATTACK_RIGHT:
					if (input.slideLeft) {
						LeftSlash ();
						input.slideLeft = false;
					} 
					break;
				default:
					break;
				}
			}
		} else {
			// A touch starts guarding only from NORMAL, so it cannot interrupt an attack.
			if (state == GlobalDictionary.ChampionActionState.NORMAL && input.isTouching) {
				Block ();
			}
		}
	}

	/// <summary>
	/// Plays the left-slash visuals, sound and effect without setting coolTime or calling
	/// CheckDefense. It returns 1.2 times the clip length, so a 0.5 s clip gives 0.6.
	/// </summary>
	public override float ActionAttack ()
	{
		state = GlobalDictionary.ChampionActionState.ATTACK_LEFT;

		// CrossFade to a clip that is already playing would not restart it, so both animations are
		// stopped first to replay the swing from the start in sync.
		if (knightAnimation.IsPlaying (leftAttack.name)) {
			knightAnimation.Stop ();
			horseAnimation.Stop ();
		}

		knightAnimation.CrossFade (leftAttack.name);
		horseAnimation.CrossFade (horse_leftAttack.name);
		// The queued idle lets Update's IsPlaying(normal) check return the state to NORMAL after
		// the swing.
		knightAnimation.CrossFadeQueued (normal.name);
		horseAnimation.CrossFadeQueued (horse_normal.name);

		PlayAttackSound ();

		StartCoroutine (ShowEffect (slashEffect, horizontalPoint, leftAttackDelay));

		return leftAttack.length * 1.2f;
	}

	public override void LeftSlash (bool guardBreak = false)
	{
		state = GlobalDictionary.ChampionActionState.ATTACK_LEFT;

		if (knightAnimation.IsPlaying (leftAttack.name)) {
			knightAnimation.Stop ();
			horseAnimation.Stop ();
		}

		knightAnimation.CrossFade (leftAttack.name);
		horseAnimation.CrossFade (horse_leftAttack.name);
		knightAnimation.CrossFadeQueued (normal.name);
		horseAnimation.CrossFadeQueued (horse_normal.name);

		coolTime = leftAttackCool;

		// The enemy resolves the hit with the damage and the delay before it lands.
		enemy.CheckDefense (leftAttackDamage, leftAttackDelay, guardBreak);

		// combo counts consecutive attacks until Update resets it in NORMAL.
		combo++;

		PlayAttackSound ();

		// Uses the same delay as the hit so the effect appears when the hit lands.
		StartCoroutine (ShowEffect (slashEffect, horizontalPoint, leftAttackDelay));
	}

	public override void RightSlash (bool guardBreak = false)
	{
		state = GlobalDictionary.ChampionActionState.ATTACK_RIGHT;

		if (knightAnimation.IsPlaying (rightAttack.name)) {
			knightAnimation.Stop ();
			horseAnimation.Stop ();
		} 

		knightAnimation.CrossFade (rightAttack.name);
		horseAnimation.CrossFade (horse_rightAttack.name);
		knightAnimation.CrossFadeQueued (normal.name);
		horseAnimation.CrossFadeQueued (horse_normal.name);

		coolTime = rightAttackCool;

		enemy.CheckDefense (rightAttackDamage, rightAttackDelay, guardBreak);

		combo++;

		PlayAttackSound ();

		StartCoroutine (ShowEffect (slashEffect, horizontalPoint, rightAttackDelay));
	}

	/// <summary>
	/// The ATTACK_SPECIAL state accepts no follow-up slides, so ProcessUserInput waits for the
	/// return to NORMAL.
	/// </summary>
	public void SpecialAttack (bool guardBreak = false)
	{
		state = GlobalDictionary.ChampionActionState.ATTACK_SPECIAL;

		if (knightAnimation.IsPlaying (specialAttack.name)) {
			knightAnimation.Stop ();
			horseAnimation.Stop ();
		}

		knightAnimation.CrossFade (specialAttack.name);
		horseAnimation.CrossFade (horse_specialAttack.name);
		knightAnimation.CrossFadeQueued (normal.name);
		horseAnimation.CrossFadeQueued (horse_normal.name);

		coolTime = specialAttackCool;

		enemy.CheckDefense (specialAttackDamage, specialAttackDelay, guardBreak);

		combo++;

		PlayAttackSound ();

		StartCoroutine (ShowEffect (biteEffect, horizontalPoint, specialAttackDelay));
	}

	/// <summary>
	/// After the delay, the effect is spawned only if IsAttacking() is true or the state is
	/// BLOCKED. The clone copies the point's position, rotation and local scale.
	/// </summary>
	private IEnumerator ShowEffect (GameObject effect, Transform point, float delay, AudioClip sound = null)
	{
		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}

		if (IsAttacking () || state == GlobalDictionary.ChampionActionState.BLOCKED) {
			if (effect && point) {
				GameObject clone = (GameObject)Instantiate (effect, point.position, point.rotation);
				clone.transform.localScale = point.localScale;
			}

			if (sound && GlobalDictionary.instance.sfxAudioSource) {
				GlobalDictionary.instance.sfxAudioSource.PlayOneShot (sound);
			}
		}
	}

	public override void Idle ()
	{
		state = GlobalDictionary.ChampionActionState.NORMAL;

		knightAnimation.CrossFade (normal.name, 0.4f);
		horseAnimation.CrossFade (horse_normal.name, 0.4f);
	}

	/// <summary>
	/// No idle is queued, so GUARD lasts until ProcessUserInput calls Idle when the finger lifts.
	/// </summary>
	public override void Block ()
	{
		state = GlobalDictionary.ChampionActionState.GUARD;

		knightAnimation.CrossFade (keepBlock.name);
		horseAnimation.CrossFade (horse_keepBlock.name);
	}

	public override void Blocked ()
	{
		state = GlobalDictionary.ChampionActionState.BLOCKED;

		knightAnimation.CrossFade (blocked.name, 0.2f);
		horseAnimation.CrossFade (horse_blocked.name, 0.2f);
		knightAnimation.CrossFadeQueued (normal.name);
		horseAnimation.CrossFadeQueued (horse_normal.name);
	}

	/// <summary>
	/// Waits the hit delay minus half the blocking clip so the block is mid-motion when the hit
	/// lands; for example, delay 0.5 and a 0.6 s clip give a 0.2 s wait. Both clips are then
	/// started 0.2 s in.
	/// </summary>
	public override IEnumerator DelayBlocking (float delay)
	{
		yield return new WaitForSeconds (delay - blocking.length * 0.5f);

		knightAnimation.CrossFade (blocking.name, 0.2f);
		horseAnimation.CrossFade (horse_blocking.name, 0.2f);
		knightAnimation [blocking.name].time = 0.2f;
		horseAnimation [horse_blocking.name].time = 0.2f;
		knightAnimation.PlayQueued (normal.name);
		horseAnimation.PlayQueued (horse_normal.name);

		if (horse_BlockingSound && GlobalDictionary.instance.sfxAudioSource) {
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot (horse_BlockingSound);
		}
	}

	/// <summary>
	/// Damage is ignored once energy is below zero. An active cooldown is cut by 30%, for example
	/// 1.0 to 0.7, and an expired one is set to 0.5 s. It returns true in every case.
	/// </summary>
	public override bool Damaged (float damage)
	{
		if (energy >= 0) {
			energy -= damage;

			if (coolTime >= 0) {
				coolTime *= 0.7f;
			} else {
				coolTime = 0.5f;
			}

			state = GlobalDictionary.ChampionActionState.DAMAGED;
			knightAnimation.CrossFade (damaged.name, 0.3f);
			horseAnimation.CrossFade (horse_damaged.name, 0.3f);
			knightAnimation.CrossFadeQueued (normal.name);
			horseAnimation.CrossFadeQueued (horse_normal.name);

		}

		return true;
	}

	/// <summary>
	/// Disabling the component makes this run once and stops Update. forced skips the piece check,
	/// which lets Win end the enemy.
	/// </summary>
	public override void Die (bool forced = false)
	{
		if ((enabled && piece != null && piece.isAlive) || forced) {

			enabled = false;

			if (piece) {
				Debug.LogWarning ("DIE : " + piece.ToString ());
			} else {
				Debug.LogWarning ("DIE : " + gameObject);
			}

			state = GlobalDictionary.ChampionActionState.DIE;
			knightAnimation.CrossFade (die.name, 0.3f);
			horseAnimation.CrossFade (horse_die.name, 0.3f);

			if (dieSound && GlobalDictionary.instance.sfxAudioSource) {
				GlobalDictionary.instance.sfxAudioSource.PlayOneShot (dieSound);
			}

			if (piece) {
				piece.isAlive = false;
			}

			EndBattle ();
		}
	}

	/// <summary>
	/// Runs once, forces the enemy's Die, and notifies battleManager only when a piece is attached.
	/// </summary>
	public override void Win ()
	{
		if (enabled) {

			enabled = false;

			if (piece) {
				Debug.LogWarning ("WIN : " + piece.ToString ());
			} else {
				Debug.LogWarning ("WIN : " + gameObject);
			}

			state = GlobalDictionary.ChampionActionState.WIN;
			knightAnimation.CrossFade (win.name, 0.3f);
			horseAnimation.CrossFade (horse_win.name, 0.3f);
			knightAnimation.CrossFadeQueued (normal.name, 0.3f);
			horseAnimation.CrossFadeQueued (horse_normal.name, 0.3f);

			if (winSound && GlobalDictionary.instance.sfxAudioSource) {
				GlobalDictionary.instance.sfxAudioSource.PlayOneShot (winSound);
			}

			if (enemy) {
				enemy.Die (true);
			}

			if (piece && GlobalDictionary.instance.battleManager) {
				GlobalDictionary.instance.battleManager.BattleEnd ();
			}

			EndBattle ();
		}
	}

	/// <summary>
	/// An enemy below 150 full energy gets one threshold at half, for example 60 of 120. Otherwise
	/// there are two at thirds, for example 100 and 200 of 300.
	/// </summary>
	public override void StartBattle (ChampionActionControl enemy)
	{
		base.StartBattle (enemy);

		if (enemy.fullEnergy < 150) {
			gestureActionCount = 1;
		} else {
			gestureActionCount = 2;
		}

		gestureEnergy = new float[gestureActionCount];

		for (int i = 0; i < gestureEnergy.Length; i++) {
			gestureEnergy [i] = enemy.fullEnergy / (gestureActionCount + 1) * (i + 1);

			Debug.Log (gameObject + " : Gesture Energy : " + i + " : " + gestureEnergy [i]);
		}

		isGestureAction = false;
	}

	private void StartGestureAction ()
	{
		// The caller has already paused this champion, so both sides are frozen during the
		// gesture.
		enemy.Pause ();

		if (gestureAction.Length > 0) {
			int random = Random.Range (0, gestureAction.Length);
			GameObject clone = (GameObject)Instantiate (gestureAction [random]);

			MultiGestureHandler gestureHandler = clone.GetComponent<MultiGestureHandler> ();

			Debug.Log (gameObject + " : gestureHandler = " + gestureHandler);

			if (gestureHandler) {
				gestureHandler.SetGestureCamera (GUIRoot.instance.guiView);

				// Gives the player five seconds to complete the gesture.
				StartCoroutine (ProcessGesture (5.0f, gestureHandler));
			} else {
				Debug.LogError (gameObject + " : NO GestureHandler ERROR : " + gestureAction [random]);
			}
		}
	}

	/// <summary>
	/// Polls every 0.2 s until success or timeout. On success ChainSlash takes over resuming this
	/// champion, while a timeout resumes it here. The gesture object is destroyed one second later.
	/// </summary>
	private IEnumerator ProcessGesture (float timeOver, MultiGestureHandler gestureHandler)
	{
		while (timeOver > 0) {
			bool result = gestureHandler.GetGestureResult ();

			if (result) {
				StartCoroutine (ChainSlash ());
				break;
			} else {
				yield return new WaitForSeconds (0.2f);

				timeOver -= 0.2f;
			}
		}

		isGestureAction = false;
		enemy.Resume ();

		if (timeOver <= 0) {
			Resume ();
			Debug.Log ("ProcessGesture : TIMED-OUT");
		}

		yield return new WaitForSeconds (1.0f);

		if (gestureHandler.gameObject != null) {
			Destroy (gestureHandler.gameObject);
		}
	}

	// left-right-down
	public IEnumerator ChainSlash ()
	{
		// Disabling stops Update, so no input, AI or death checks run while the coroutine
		// continues. The cool times of 100 block other actions until they are reset below.
		enabled = false;

		aiCoolTime = 100;
		coolTime = 100;

		// LEFT
		state = GlobalDictionary.ChampionActionState.ATTACK_SPECIAL;		//	no return state
		knightAnimation.CrossFade (leftAttack.name);
		horseAnimation.CrossFade (horse_leftAttack.name);

		// Every hit passes guardBreak as true, and the hits are 0.6 s apart.
		enemy.CheckDefense (leftAttackDamage, leftAttackDelay, true);

		StartCoroutine (ShowEffect (slashEffect, horizontalPoint, leftAttackDelay));

		yield return new WaitForSeconds (0.6f);

		// RIGHT
		knightAnimation.CrossFade (rightAttack.name);
		horseAnimation.CrossFade (horse_rightAttack.name);

		enemy.CheckDefense (rightAttackDamage, rightAttackDelay, true);

		StartCoroutine (ShowEffect (slashEffect, horizontalPoint, rightAttackDelay));

		yield return new WaitForSeconds (0.6f);

		// SLASH
		knightAnimation.CrossFade (specialAttack.name);
		horseAnimation.CrossFade (horse_specialAttack.name);

		// The final hit lands after a fixed 0.35 s, while its effect uses rightAttackDelay.
		enemy.CheckDefense (specialAttackDamage, 0.35f, true);

		StartCoroutine (ShowEffect (biteEffect, horizontalPoint, rightAttackDelay));

		knightAnimation.CrossFadeQueued (normal.name);
		horseAnimation.CrossFadeQueued (horse_normal.name);

		coolTime = 1f;
		aiCoolTime = 1f;

		float maxWait = 2f;

		// Checks every 0.1 s while the idle clip reports playing, giving up after about 2 s.
		while (knightAnimation.IsPlaying (normal.name)) {
			yield return new WaitForSeconds (0.1f);

			maxWait -= 0.1f;

			if (maxWait < 0) {
				break;
			}
		}

		// Waits 1.5 s more before re-enabling Update and resuming.
		yield return new WaitForSeconds (1.5f);

		enabled = true;

		Resume ();
	}
}
