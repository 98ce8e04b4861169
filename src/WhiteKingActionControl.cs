/*
 * Adds alternating combos, a charged special and gesture finishers to the user-controlled fighter.
 * Each slash queues a slash effect that appears only if the slash wasn't interrupted, and counts
 * toward specialCount; once that is above five, the next slide from idle runs SpecialAttack
 * instead. StartBattle splits the enemy's full energy into thresholds. When the enemy falls below
 * the highest remaining one, ProcessUserInput pauses both fighters and spawns a gesture prefab. A
 * gesture recognized within five seconds runs ChainSlash, a three-hit sequence that breaks guards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WhiteKingActionControl : ChampionActionControl {


	/// <summary>
	/// Prefabs carrying a MultiGestureHandler; one is picked at random for each finisher.
	/// </summary>
	public GameObject[] gestureAction;
	
	/// <summary>
	/// Slashes since the last special; values above 5 turn the next slide from idle into
	/// SpecialAttack.
	/// </summary>
	public int specialCount;
	public GameObject slashEffect;
	public GameObject powerSlashEffect;
	public Transform horizontalSlashPoint;
	public Transform verticalSlashPoint;
	
	private int gestureActionCount;
	/// <summary>
	/// Enemy-energy thresholds in ascending order; the last remaining entry is checked first.
	/// </summary>
	private float[] gestureEnergy;
	private bool isGestureAction;
	
	/// <summary>
	/// Unlike the base, dropping a guard waits for the cooldown, and chains alternate: a left slash
	/// followed by a left slide gives a right slash, and a right slash followed by a right slide
	/// gives a left slash.
	/// </summary>
	protected override void ProcessUserInput()
	{
		
		if(input.isFingerTouch == false)
		{
			
			if(coolTime<0)
			{
				if(state == GlobalDictionary.ChampionActionState.GUARD)
					Idle();
				
				// Each threshold fires once. With thresholds of about 66.7 and 133.3, the enemy
				// falling below 133.3 starts the first gesture and leaves 66.7 for later.
				if(gestureActionCount > 0 && enemy.energy < gestureEnergy[gestureActionCount-1])
				{
					gestureActionCount--;
					Pause();
					StartGestureAction();
				}
				
				switch(state)
				{
				case GlobalDictionary.ChampionActionState.NORMAL:
					if(input.slideRight == true)
					{
						if(specialCount>5)
						{
							StartCoroutine(SpecialAttack());
						}
						else
						{
							LeftSlash();
						}
						input.slideRight = false;
					}
					else if(input.slideLeft == true)
					{
						if(specialCount>5)
						{
							StartCoroutine(SpecialAttack());
						}
						else
						{
							RightSlash();
						}
						input.slideLeft = false;
					}
					else if(input.slideUp == true)
					{
						if(specialCount>5)
						{
							StartCoroutine(SpecialAttack());
						}
						else
						{
							LeftSlash();
						}
						input.slideUp = false;
					}
					else if(input.slideDown == true)
					{
						if(specialCount>5)
						{
							StartCoroutine(SpecialAttack());
						}
						else
						{
							RightSlash();
						}
						input.slideDown = false;
					}
					break;
					
				case GlobalDictionary.ChampionActionState.ATTACK_LEFT:
					if(input.slideLeft == true)
					{
						RightSlash();
						input.slideLeft = false;
					}
					break;
					
				case GlobalDictionary.ChampionActionState.ATTACK_RIGHT:
					if(input.slideRight == true)
					{
						LeftSlash();
						input.slideRight = false;
					}
					break;
				}
			}
		}
		else
		{
			if(state==GlobalDictionary.ChampionActionState.NORMAL && input.isTouching == true )
				Block();
		}
	}
	
	
	
	public override void LeftSlash(bool guardBreak = false)
	{
		// The guardBreak argument is ignored, so plain slashes never break guards.
		base.LeftSlash(false);

		// The effect appears after the hit delay, at the vertical slash point.
		StartCoroutine(SlashEffect(slashEffect, verticalSlashPoint, leftAttackDelay));
		specialCount ++;
	}
	
	public override void RightSlash(bool guardBreak = false)
	{
		base.RightSlash(false);
		StartCoroutine(SlashEffect(slashEffect, horizontalSlashPoint, rightAttackDelay));
		specialCount ++;
	}
	
	/// <summary>
	/// A coolTime of 10 blocks input during the sequence. With the default delays, hits land at
	/// about 0.4, 1.0 and 1.7 s. The first two are half-damage slashes that can be guarded; the
	/// third deals full special damage with guardBreak. combo is not counted, and the fighter
	/// becomes ready again after the final coolTime of 0.55.
	/// </summary>
	public IEnumerator SpecialAttack()
	{
		specialCount = 0;
		coolTime = 10;
		state = GlobalDictionary.ChampionActionState.ATTACK_SPECIAL;
		if(animation.IsPlaying(leftAttack.name))
				animation.Stop();
		
		if(attackSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(attackSound);
		
		animation.CrossFade(leftAttack.name);
	
		enemy.CheckDefense(leftAttackDamage*0.5f, leftAttackDelay);
		
		StartCoroutine(SlashEffect(powerSlashEffect, verticalSlashPoint, leftAttackDelay));
		
		yield return new WaitForSeconds(leftAttackDelay + 0.2f);
		
		if(attackSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(attackSound);
		animation.CrossFade(rightAttack.name);
		
		enemy.CheckDefense(rightAttackDamage * 0.5f, rightAttackDelay);
		
		StartCoroutine(SlashEffect(powerSlashEffect, horizontalSlashPoint, rightAttackDelay));
		
		yield return new WaitForSeconds(rightAttackDelay + 0.2f);
		
		animation.CrossFade(specialAttack.name);
		
		enemy.CheckDefense(specialAttackDamage, 0.5f, true);
		
		yield return new WaitForSeconds(0.2f);
		
		if(attackSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(attackSound);
		
		StartCoroutine(SlashEffect(powerSlashEffect, verticalSlashPoint, leftAttackDelay));
		
		animation.CrossFadeQueued(normal.name);
		coolTime = 0.55f;
	}
	
	/// <summary>
	/// After the delay, spawns the effect with the point's position, rotation and scale, but only
	/// if this fighter is still attacking or blocked. Each spawn cuts the cooldown by 35%, for
	/// example 0.5 to 0.325.
	/// </summary>
	private IEnumerator SlashEffect(GameObject effect, Transform point, float delay)
	{
		yield return new WaitForSeconds(delay);
		if(IsAttacking() || state == GlobalDictionary.ChampionActionState.BLOCKED)
		{
			if(effect && point)
			{
				GameObject obj = (GameObject)Instantiate(effect, point.position, point.rotation);
				obj.transform.localScale = point.localScale;
				coolTime *= 0.65f;
			}
		}
	}
	
	/// <summary>
	/// Replaces the base halving with a fixed 0.65 s stun on every hit.
	/// </summary>
	public override bool Damaged(float damage)
	{
		if(energy >=0)
		{
			energy -= damage;
			state = GlobalDictionary.ChampionActionState.DAMAGED;
			animation.CrossFade(damaged.name);
			coolTime = 0.65f;
			animation.CrossFadeQueued(normal.name, 0.3f);
		}
		return true;
	}
	
	/// <summary>
	/// Enemies under 150 full energy get one finisher, others two. Thresholds split full energy
	/// into equal parts: 100 gives 50, and 200 gives about 66.7 and 133.3.
	/// </summary>
	public override void StartBattle(ChampionActionControl enemy)
	{
		base.StartBattle(enemy);
		
		if(enemy.fullEnergy < 150)
			gestureActionCount = 1;
		else
			gestureActionCount = 2;
		
		gestureEnergy = new float[gestureActionCount];
		for(int i=0;i<gestureEnergy.Length;i++)
		{
			gestureEnergy[i] = (enemy.fullEnergy / (gestureActionCount+1)) * (i+1);
			Debug.Log(gameObject + " : Gesture Energy : " + i + " : " + gestureEnergy[i]);
		}
		
		isGestureAction = false;
	}
	
	#region private method
	/// <summary>
	/// The caller has already paused this fighter; this pauses the enemy, spawns a random gesture
	/// prefab, points its handler at the GUI camera and polls it for 5 seconds.
	/// </summary>
	private void StartGestureAction()
	{
		enemy.Pause();
		if(gestureAction.Length > 0)
		{
			int g = Random.Range(0, gestureAction.Length);
			GameObject obj = (GameObject)Instantiate(gestureAction[g]);
			MultiGestureHandler gestureHandler = obj.GetComponent<MultiGestureHandler>();
			Debug.Log(gameObject + " : gestureHandler = " + gestureHandler);
			if(gestureHandler)
			{
				gestureHandler.SetGestureCamera(GUIRoot.instance.guiView);
				StartCoroutine(ProcessGesture(5,gestureHandler));
			}
			else
			{
				Debug.LogError(gameObject + " : NO GestureHandler ERROR : " + gestureAction[g]);
			}
		}
	}

	/// <summary>
	/// Polls every 0.2 s, so 5 s allows about 25 checks. The enemy resumes either way. This fighter
	/// is resumed here only on timeout; on success it stays disabled until ChainSlash re-enables
	/// it. The gesture object is destroyed afterwards.
	/// </summary>
	private IEnumerator ProcessGesture(float timeOver, MultiGestureHandler gestureHandler)
	{
		while(timeOver>0)
		{
			bool gestureResult = gestureHandler.GetGestureResult();
			if(gestureResult)
			{
				StartCoroutine(ChainSlash());
				break;
			}
			else
			{
				yield return new WaitForSeconds(0.2f);
				timeOver -= 0.2f;
			}
		}
		
		isGestureAction = false;
		enemy.Resume();
		
		if(timeOver <= 0)
		{
			Resume();
			Debug.Log("ProcessGesture : TIMED-OUT");
		}
		
		if(gestureHandler.gameObject != null)
			Destroy(gestureHandler.gameObject);
	}
	
	
	/// <summary>
	/// Same three hits as SpecialAttack, but all of them break guards. Update stays off for the
	/// whole sequence, and the large cooldowns are replaced by 1 once the hits are queued. It then
	/// polls until the idle clip stops or about 2 s pass, waits 1.5 s more, and only then turns
	/// Update back on.
	/// </summary>
	public IEnumerator ChainSlash()
	{
		enabled = false;
		aiCoolTime = 100;
		coolTime = 100;
		
		state = GlobalDictionary.ChampionActionState.ATTACK_SPECIAL;
		if(animation.IsPlaying(leftAttack.name))
			animation.Stop();
		
		if(attackSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(attackSound);
		animation.CrossFade(leftAttack.name);
	
		enemy.CheckDefense(leftAttackDamage*0.5f, leftAttackDelay, true);
		
		StartCoroutine(SlashEffect(powerSlashEffect, verticalSlashPoint, leftAttackDelay));
		
		yield return new WaitForSeconds(leftAttackDelay + 0.2f);
		
		if(attackSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(attackSound);
		animation.CrossFade(rightAttack.name);
		
		enemy.CheckDefense(rightAttackDamage * 0.5f, rightAttackDelay, true);
		
		StartCoroutine(SlashEffect(powerSlashEffect, horizontalSlashPoint, rightAttackDelay));
		
		yield return new WaitForSeconds(rightAttackDelay + 0.2f);
		
		animation.CrossFade(specialAttack.name);
		
		enemy.CheckDefense(specialAttackDamage, 0.5f, true);
		
		yield return new WaitForSeconds(0.2f);
		
		if(attackSound && GlobalDictionary.instance.sfxAudioSource)
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot(attackSound);
		
		StartCoroutine(SlashEffect(powerSlashEffect, verticalSlashPoint, leftAttackDelay));
		
		animation.CrossFadeQueued(normal.name);
		coolTime = 1;
		aiCoolTime = 1;
		
		float maxWait = 2;
		
		while(animation.IsPlaying(normal.name))
		{
			yield return new WaitForSeconds(0.1f);
			maxWait -= 0.1f;
			if(maxWait < 0)
				break;
		}
		
		yield return new WaitForSeconds(1.5f);
		enabled = true;
	}
	#endregion
	
}
