/*
 * Runs one side of a one-on-one duel. It tracks a fighter's energy, cooldowns and animation state,
 * and takes input from either player gestures or a random AI; `enemy` points at the opposing
 * instance. An attack sets the attacker's state and cooldown, then calls the defender's
 * CheckDefense. CheckDefense may start an AI guard and then runs CheckDamage after the attack's
 * delay. CheckDamage lands damage, or plays a guard effect that sends the attacker into Blocked,
 * but only if the attacker still counts as attacking. Update does nothing until StartBattle has
 * run, and it declares the win once the enemy's energy drops below zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ChampionActionControl : MonoBehaviour
{
	public float targetHeight = 2.0f;
	public Piece piece;
	public ChampionActionControl enemy;
	public Transform enemyPosition;
	/// <summary>
	/// Current health. Damaged subtracts from it and it may go below zero, which Update on the
	/// other side treats as a loss.
	/// </summary>
	public float energy = 100;
	
	/// <summary>
	/// Slashes since the last return to idle. Update resets it to zero once the cooldown ends while
	/// the idle clip plays.
	/// </summary>
	public int combo;
	/// <summary>
	/// Scale that an AI fighter grows toward during the first half second of a battle.
	/// </summary>
	public Vector3 targetScale;

	
	public GlobalDictionary.ChampionActionState state;
	protected GlobalDictionary.Kingdom kingdom;

	public AnimationClip normal;
	public AnimationClip leftAttack;
	public AnimationClip rightAttack;
	public AnimationClip specialAttack;
	public AnimationClip keepBlock;
	public AnimationClip blocking;
	public AnimationClip blocked;
	public AnimationClip damaged;
	public AnimationClip die;
	public AnimationClip win;
	
	public float leftAttackDamage = 15;
	public float rightAttackDamage = 20;
	public float specialAttackDamage = 40;
	
	public float leftAttackDelay = 0.4f;
	public float rightAttackDelay = 0.4f;
	public float specialAttackDelay = 0.4f;
	
	public float leftAttackCool = 0.5f;
	public float rightAttackCool = 0.5f;
	public float specialAttackCool = 1f;
	public float blockedCool = 0.5f;
	public float blockingCool = 0.7f;
	
	/// <summary>
	/// Chance out of 100 that an AI fighter idling in NORMAL starts a guard when an attack begins.
	/// </summary>
	public int guardPercent = 50;
	
	public AudioClip attackSound;
	public AudioClip blockingSound;
	public AudioClip damagedSound;
	public AudioClip hitSound;
	public AudioClip dieSound;
	public AudioClip winSound;
	
	public GameObject hitEffect;
	public GameObject guardEffect;
	
	/// <summary>
	/// True for the touch-controlled fighter. False selects DoAI and the AI's pre-hit guard roll in
	/// CheckDefense.
	/// </summary>
	public bool isUser = false;
	/// <summary>
	/// Seconds until the next action is allowed. Actions are accepted only while it is below zero,
	/// and Update counts it down.
	/// </summary>
	public float coolTime = 0;
	protected Vector3 originalScale;
	protected BattleCameraControl battleCamera;
	
	public float battleTime;
	protected float battleStartTime;
	
	/// <summary>
	/// Starting energy captured in Start and restored by each StartBattle.
	/// </summary>
	public float fullEnergy;
	public Vector3 originalSclae;
	
	protected GestureInput input;
	protected Vector3 fingerPosition;
	
	/// <summary>
	/// Countdown between AI decisions. Blocking raises it so the AI waits until its guarded hit has
	/// resolved.
	/// </summary>
	public float aiCoolTime = 0;
	
	/// <summary>
	/// Captures full energy and scale, checks that every assigned clip exists on the legacy
	/// Animation component, and picks the kingdom from the object's tag.
	/// </summary>
	protected virtual void Start()
	{
		fullEnergy = energy;
		originalSclae = transform.localScale;
		state = GlobalDictionary.ChampionActionState.NORMAL;
		
		if ( animation[normal.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + normal.name);
		
		if ( animation[leftAttack.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + leftAttack.name);
		
		if ( animation[rightAttack.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + rightAttack.name);
		
		if ( animation[specialAttack.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + specialAttack.name);
		
		if ( animation[keepBlock.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + keepBlock.name);
		
		if ( animation[blocking.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + blocking.name);
		
		if ( animation[damaged.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + damaged.name);
		
		if ( animation[die.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + die.name);
		
		if ( animation[win.name] == null )
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : no animation error : " + win.name);
		
		
		coolTime = 0;
		originalScale = transform.localScale;
		
		
		// An enemy set in the inspector starts the fight right away; otherwise StartBattle must be
		// called later.
		if ( enemy != null)
			StartBattle(enemy);
		
		// Tag WHITE or BLACK decides the side; any other tag leaves kingdom at its default and
		// only logs.
		if(CompareTag("WHITE"))
			kingdom = GlobalDictionary.Kingdom.WHITE;
		else if(CompareTag("BLACK"))
			kingdom = GlobalDictionary.Kingdom.BLACK;
		else
			Debug.LogError(gameObject + " : ChampionActionControl ERROR : unexpected kingdom : " + kingdom);
		
		input = GlobalDictionary.instance.gestureInput;
	}
	
	/// <summary>
	/// Resets energy to fullEnergy, so it relies on Start having run. battleStartTime begins the
	/// two-second intro that Update waits out before accepting actions.
	/// </summary>
	public virtual void StartBattle(ChampionActionControl enemy)
	{
		this.enemy = enemy;
		energy = fullEnergy;
		enabled = true;
		combo = 0;
		Idle();
	
		battleStartTime = Time.time;
	}
	
	public virtual void EndBattle()
	{
		// Disabling stops Update, and stopping coroutines drops any CheckDamage still waiting to
		// land.
		enabled = false;
		StopAllCoroutines();
		
		if ( GlobalDictionary.instance.fingerShield )
			GlobalDictionary.instance.fingerShield.SetActive(false);

	}
	
	protected virtual void Update()
	{
		// While the quit dialog is up, gestures are discarded every frame so they don't fire when
		// it closes.
		if(GUIRoot.instance.isQuitShowing)
		{
			input.ClearInputs();
			return;
		}
		
		if ( enemy == null || piece.isAlive == false)
			return;
		
		battleTime = Time.time - battleStartTime;
		// Intro phase: the AI side grows to targetScale and pulls the enemy's parent to
		// enemyPosition. The lerp factor battleTime * 2 reaches 1 at 0.5 s; at 0.25 s each frame
		// covers half the remaining distance. No actions or cooldown ticks happen until 2 s have
		// passed.
		if(battleTime <= 2 )
		{
			if(battleTime <= 0.5f && isUser == false)
			{
				transform.localScale = Vector3.Lerp(transform.localScale, targetScale, battleTime * 2);
				enemy.transform.parent.position = Vector3.Lerp(enemy.transform.parent.position, enemyPosition.position, battleTime * 2);
				enemy.transform.parent.rotation = Quaternion.Lerp(enemy.transform.parent.rotation, enemyPosition.rotation, battleTime * 2);
			}
			return;
		}
			
		// A negative coolTime means ready; counting stops once it goes below zero.
		if(coolTime >= 0)
			coolTime -= Time.deltaTime;
		
		// Once ready and back on the idle clip, the fighter leaves any attack or hurt state, which
		// ends the combo.
		if(coolTime < 0 && animation.IsPlaying(normal.name) == true)
		{
			state = GlobalDictionary.ChampionActionState.NORMAL;
			combo = 0;
		}
		
		if(isUser == true)
		{
			if(input)
			{
				fingerPosition.z = 0;
				// Input gives a normalized position. It is scaled by GUI width and screen height,
				// plus the view offsets, to place the shield.
				fingerPosition.x = input.current.x * GUIRoot.instance.width + GUIRoot.instance.guiViewXOffset;
				fingerPosition.y = input.current.y * GUIRoot.instance.screenHeight + GUIRoot.instance.guiViewYOffset;
				
				// The finger shield is shown only while guarding with a finger down.
				if(input.isFingerTouch == false)
				{
					if(state != GlobalDictionary.ChampionActionState.GUARD && GlobalDictionary.instance.fingerShield)
						GlobalDictionary.instance.fingerShield.SetActive(false);
				}
				else
				{
					if(state == GlobalDictionary.ChampionActionState.GUARD && GlobalDictionary.instance.fingerShield && input)
					{
						GlobalDictionary.instance.fingerShield.SetActive(true);
						GlobalDictionary.instance.fingerShield.transform.position = fingerPosition;
					}
				}
		
				ProcessUserInput();
			}
			else
			{
				// Input may not exist yet at Start, so it is fetched again each frame until found.
				input = GlobalDictionary.instance.gestureInput;
			}
		}
		else
		{
			DoAI();
		}
		
		// Checked after this frame's actions. Win disables this component, so it fires once.
		if(enemy.energy < 0)
			Win();
	}
	
	/// <summary>
	/// Attacks trigger on slides after the finger lifts and once the cooldown is negative; a held
	/// touch from idle guards instead. The else-if chain uses at most one slide per frame. If both
	/// slideRight and slideUp are set, only slideRight fires and is cleared, and slideUp waits for
	/// the next ready frame.
	/// </summary>
	protected virtual void ProcessUserInput()
	{
		if(input.isFingerTouch == false)
		{
			// Lifting the finger drops the guard at once, regardless of cooldown.
			if(state == GlobalDictionary.ChampionActionState.GUARD)
				Idle();
			
			if(coolTime<0)
			{
				switch(state)
				{
				case GlobalDictionary.ChampionActionState.NORMAL:
					if(input.slideRight == true)
					{
						LeftSlash();
						input.slideRight = false;
					}
					else if(input.slideLeft == true)
					{
						RightSlash();
						input.slideLeft = false;
					}
					else if(input.slideUp == true)
					{
						LeftSlash();
						input.slideUp = false;
					}
					else if(input.slideDown == true)
					{
						RightSlash();
						input.slideDown = false;
					}
					break;
					
				// Mid-combo only the same-direction slide chains, repeating the same slash; other
				// flags stay set until idle.
				case GlobalDictionary.ChampionActionState.ATTACK_LEFT:
					if(input.slideRight == true)
					{
						LeftSlash();
						input.slideRight = false;
					}
					break;
					
				case GlobalDictionary.ChampionActionState.ATTACK_RIGHT:
					if(input.slideLeft == true)
					{
						RightSlash();
						input.slideLeft = false;
					}
					break;
				}
			}
		}
		else
		{
			if(input.isTouching == true && state==GlobalDictionary.ChampionActionState.NORMAL)
				Block();
		}
	}
	
	/// <summary>
	/// Decides at most every half second, and only while the action cooldown is negative. On a roll
	/// of 0-99 it has a 20% chance to open with a left slash, 30% to follow a left with a right,
	/// and 5% to follow a right with another left.
	/// </summary>
	protected virtual void DoAI()
	{
		if(aiCoolTime <= 0)
		{
			aiCoolTime = 0.5f;
			if(coolTime<0)
			{
				int r = Random.Range(0,100);
				
				switch(state)
				{
				case GlobalDictionary.ChampionActionState.NORMAL:
					if(r<20)
					{
						LeftSlash();
					}
					break;
					
				case GlobalDictionary.ChampionActionState.ATTACK_LEFT:
					if(r<30)
					{
						RightSlash();
					}
					break;
					
				case GlobalDictionary.ChampionActionState.ATTACK_RIGHT:
					if(r<5)
					{
						LeftSlash();
					}
					break;

				}
			}
		}
		else
		{
			aiCoolTime -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Plays the left attack and its sound without touching the cooldown or the enemy. It returns
	/// the clip length so a caller can time its own wait.
	/// </summary>
	public virtual float ActionAttack()
	{
		state = GlobalDictionary.ChampionActionState.ATTACK_LEFT;
		animation.clip = null;
		animation.Stop();
		animation.CrossFade(leftAttack.name);
		animation.CrossFadeQueued(normal.name);
		
		PlayAttackSound();
		
		return leftAttack.length;
	}
	
	public virtual void LeftSlash(bool guardBreak = false)
	{
		state = GlobalDictionary.ChampionActionState.ATTACK_LEFT;
		// Stopping a clip that is still playing makes a repeated slash restart from its first
		// frame.
		if(animation.IsPlaying(leftAttack.name))
			animation.Stop();
		animation.CrossFade(leftAttack.name);
		animation.CrossFadeQueued(normal.name);
		
		
		coolTime = leftAttackCool;
		// The enemy decides now whether to guard, and receives the hit leftAttackDelay seconds
		// later in CheckDamage.
		if(enemy != null)
			enemy.CheckDefense(leftAttackDamage, leftAttackDelay, guardBreak);
		
		combo ++;
		PlayAttackSound();
	}
	
	public virtual void RightSlash(bool guardBreak = false)
	{
		state = GlobalDictionary.ChampionActionState.ATTACK_RIGHT;
		if(animation.IsPlaying(rightAttack.name))
			animation.Stop();
		animation.CrossFade(rightAttack.name);
		animation.CrossFadeQueued(normal.name);
		
		coolTime = rightAttackCool;
		
		if(enemy)
			enemy.CheckDefense(rightAttackDamage, rightAttackDelay, guardBreak);
		
		combo ++;
		PlayAttackSound();
	}
	
	public virtual void Idle()
	{
		state = GlobalDictionary.ChampionActionState.NORMAL;
		animation.CrossFade(normal.name, 0.4f);
	}
	
	/// <summary>
	/// Entered from NORMAL while a touch is held. The IsPlaying check avoids restarting the
	/// held-guard loop.
	/// </summary>
	public virtual void Block()
	{
		state = GlobalDictionary.ChampionActionState.GUARD;
		if(!animation.IsPlaying(keepBlock.name))
			animation.CrossFade(keepBlock.name);
	}
	
	/// <summary>
	/// Recoil of an attacker whose hit was guarded; blockedCool delays its next action.
	/// </summary>
	public virtual void Blocked()
	{
		state = GlobalDictionary.ChampionActionState.BLOCKED;
		animation.CrossFade(blocked.name, 0.2f);
		animation.CrossFadeQueued(normal.name);
		coolTime = blockedCool;
	}
	
	/// <summary>
	/// Commits to a guard against a hit due in `delay` seconds. Setting aiCoolTime to delay + 0.2
	/// keeps the AI idle until just after that hit lands.
	/// </summary>
	public virtual void Blocking(float delay)
	{
		state = GlobalDictionary.ChampionActionState.GUARD;
		coolTime = blockingCool;
		aiCoolTime = delay + 0.2f;
		StartCoroutine(DelayBlocking(delay));
	}
	
	/// <summary>
	/// Times the blocking clip so its midpoint meets the hit. With delay 0.4 and a 0.6 s clip it
	/// waits 0.4 - 0.3 = 0.1 s, then starts the clip 0.2 s in.
	/// </summary>
	public virtual IEnumerator DelayBlocking(float delay)
	{
		yield return new WaitForSeconds(delay - blocking.length * 0.5f);
		animation.CrossFade(blocking.name, 0.2f);
		animation[blocking.name].time = 0.2f;
		animation.PlayQueued(normal.name);
	}
	
	/// <summary>
	/// Applies damage only while energy is still non-negative, so a fighter already below zero is
	/// not hit again. A pending cooldown is halved (0.4 becomes 0.2) and a ready one becomes 0.3,
	/// giving a short stun. It returns true in every case, so CheckDamage plays the hit effect
	/// after every call.
	/// </summary>
	public virtual bool Damaged(float damage)
	{
		if(energy >=0)
		{
			energy -= damage;
			if(coolTime >=0)
				coolTime *= 0.5f;
			else
				coolTime = 0.3f;
			state = GlobalDictionary.ChampionActionState.DAMAGED;
			animation.CrossFade(damaged.name, 0.3f);
			animation.CrossFadeQueued(normal.name);
		}
		return true;
	}
	
	/// <summary>
	/// AI defenders decide to guard when the attack starts, with guardPercent odds and only from
	/// NORMAL. The user's guard is judged when the hit arrives, in CheckDamage.
	/// </summary>
	public virtual void CheckDefense(float damage, float delay, bool guardBreak = false)
	{
		if(isUser == true)
		{
		}
		else
		{
			if(state == GlobalDictionary.ChampionActionState.NORMAL)
			{
				int r = Random.Range(0,100);
				if(r<guardPercent)
					Blocking(delay);
			}
		}
		StartCoroutine(CheckDamage(damage, delay, guardBreak));
	}
	
	/// <summary>
	/// Spawns the attacker's hit effect, then plays this fighter's hurt sound and the attacker's
	/// hit sound.
	/// </summary>
	public virtual void DamageEffect(Vector3 position)
	{
		if(enemy.hitEffect)
		{
			GameObject obj = (GameObject)Instantiate(enemy.hitEffect, position, Quaternion.identity);
			// Spawned effects go on the in-game UI layer.
			obj.layer = GlobalDictionary.LAYER_INGAME_UI;
		}
		
		if(damagedSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(damagedSound);
	
		if(enemy.hitSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(enemy.hitSound);
	}
	
	/// <summary>
	/// Guard feedback on this fighter, then forces the attacker into its Blocked recoil.
	/// </summary>
	public virtual void GuardEffect(Vector3 position)
	{
		if(guardEffect)
		{
			GameObject obj = (GameObject)Instantiate(guardEffect, position, Quaternion.identity);
			obj.layer = GlobalDictionary.LAYER_INGAME_UI;
		}
		
		if(blockingSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(blockingSound);
		
		if(enemy)
			enemy.Blocked();
	}
	
	/// <summary>
	/// &amp;&amp; binds tighter than ||, so this runs when the fighter is enabled and alive, or
	/// whenever forced. Win forces it, so an enemy that is already disabled still dies.
	/// </summary>
	public virtual void Die(bool forced = false)
	{
		if(enabled == true && piece.isAlive == true || forced == true)
		{
			enabled = false;
			state = GlobalDictionary.ChampionActionState.DIE;
			animation.CrossFade(die.name, 0.3f);
			StopAllCoroutines();
			
			if(dieSound && GlobalDictionary.instance.sfxAudioSource)
				GlobalDictionary.instance.sfxAudioSource.PlayOneShot(dieSound);
			
			if(piece)
				piece.isAlive = false;
			EndBattle();
		}
	}

	/// <summary>
	/// Undoes the intro growth, which Update also applies only to the AI fighter.
	/// </summary>
	private void RestoreScale()
	{
		if(!isUser)
			transform.localScale = originalScale;
	}
	
	/// <summary>
	/// The enabled check makes this run once. Forcing the enemy's death marks its piece dead, and
	/// the battle manager is told only when this fighter has a piece.
	/// </summary>
	public virtual void Win()
	{
		if(enabled)
		{
			enabled = false;
			
			if(piece)
				Debug.LogWarning("WIN : " + piece);
			else
				Debug.LogWarning("WIN : " + gameObject);
			
			state = GlobalDictionary.ChampionActionState.WIN;
			StopAllCoroutines();
			animation.CrossFade(win.name, 0.3f);
			animation.CrossFadeQueued(normal.name, 0.3f);
			
			if(winSound && GlobalDictionary.instance.sfxAudioSource)
				GlobalDictionary.instance.sfxAudioSource.PlayOneShot(winSound);
			
			if(enemy.piece)
				enemy.Die(true);
			
			if(piece && GlobalDictionary.instance.battleManager)
				GlobalDictionary.instance.battleManager.BattleEnd();
			EndBattle();
		}
	}
	
	public void PlayAttackSound()
	{
		if(attackSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(attackSound);
	}
	
	/// <summary>
	/// Decides whether this fighter's pending hits may still land. Besides the attack states it
	/// counts NORMAL and WIN, so a switch to GUARD, BLOCKED, DAMAGED or DIE cancels them.
	/// </summary>
	public bool IsAttacking()
	{
		return state == GlobalDictionary.ChampionActionState.ATTACK_LEFT || state == GlobalDictionary.ChampionActionState.ATTACK_RIGHT || state == GlobalDictionary.ChampionActionState.ATTACK_SPECIAL || state == GlobalDictionary.ChampionActionState.WIN || state == GlobalDictionary.ChampionActionState.NORMAL;
	}
	
	#region private method

	/// <summary>
	/// Runs on the defender after the attack's delay. A user still guarding at that moment gets the
	/// blocking animation. The hit lands only if the attacker passes IsAttacking, and it is guarded
	/// unless guardBreak is set. Damage scales with stance: 0.8 when a guard is broken, 1 from
	/// NORMAL and 1.2 in any other state, so a 20-point right slash on a fighter mid-attack deals
	/// 24.
	/// </summary>
	protected IEnumerator CheckDamage(float damage, float delay, bool guardBreak)
    {
		yield return new WaitForSeconds(delay);
		
		if(isUser == true)
		{
			if(state == GlobalDictionary.ChampionActionState.GUARD)
				Blocking(delay);
		}
		
		if(enemy.IsAttacking())
		{	
			if(state != GlobalDictionary.ChampionActionState.GUARD || guardBreak==true)
			{
				float counterFactor = 1;
				if(state == GlobalDictionary.ChampionActionState.GUARD)
					counterFactor = 0.8f;
				else if ( state != GlobalDictionary.ChampionActionState.NORMAL)
					counterFactor = 1.2f;
					
				if(Damaged(damage * counterFactor) == true)
					DamageEffect(transform.position + transform.forward * 0.35f + transform.up);
			}
			else
			{
				GuardEffect(transform.position + transform.forward * 0.35f + transform.up);
			}
		}
    }
	
	/// <summary>
	/// Freezes this fighter: pending hits and delayed guards are cancelled, input and shield are
	/// cleared, and Update stops until Resume.
	/// </summary>
	public void Pause()
	{
		StopAllCoroutines();
		input.ClearInputs();
		if ( GlobalDictionary.instance.fingerShield )
			GlobalDictionary.instance.fingerShield.SetActive(false);
		
		Idle();
		enabled = false;
	}
	
	public void Resume()
	{
		// Clears gestures made while paused before Update runs again.
		input.ClearInputs();
		enabled = true;
	}
	#endregion
	
}
