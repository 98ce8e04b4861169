using UnityEngine;
using System.Collections;

/// <summary>
/// Knight enemy: withstands 40 points of hits before it reacts, and only blocks while in its left
/// attack.
/// </summary>
public class BlackKnightActionControl : ChampionActionControl 
{
	public GameObject		hammerEffect;		// 해머 이펙트
	public Transform		hammeringPoint;		// 해머 충격 점
	public GameObject		slashEffect;		// 베기 이펙트
	public Transform		horizontalSlashPoint;	// 가로 베기 생성 위치   
	public Transform		verticalSlashPoint;		// 세로 베기 생성 위치   

	/// <summary>
	/// Damage left before a flinch; it resets to 40 on each reaction.
	/// </summary>
	private float			reactionDamage	= 40;	// 피격시 반응을 일으키는 양

	// Use this for initialization
	void Awake () 
	{
		// Right Attack 의 속도가 너무 빠름.
		animation[rightAttack.name].speed									= 0.7f;

		// 난이도 설정
		switch( GlobalDictionary.aiLevel )
		{
		case 0:							// 쉬움
			energy															*= 0.8f;
			leftAttackDamage												*= 0.6f;
			rightAttackDamage												*= 0.6f;
			specialAttackDamage												*= 0.6f;
			guardPercent													-= 10;
			break;
		case 2:							// 어려움
			energy															*= 1.2f;
			leftAttackDamage												*= 1.2f;
			rightAttackDamage												*= 1.2f;
			specialAttackDamage												*= 1.2f;
			guardPercent													+= 10;
			break;
		}
	}

	protected override void DoAI()
	{
		if( aiCoolTime <= 0 )
		{
			// aiCoolTime is reset only when coolTime is 0 or less, so the AI checks every frame
			// while on cooldown, then every 0.3 s.
			if( coolTime <= 0 )
			{
				int action															= Random.Range( 0, 100 );

				switch( state )
				{
					case GlobalDictionary.ChampionActionState.NORMAL:		// 일반 상태에서 공격
						// NORMAL rolls: 71-99 left slash (29%), 0-29 right slash (30%), 30-70
						// nothing.
						if( action > 70 )
						{
							LeftSlash();
						}
						else if( action < 30 )
						{
							RightSlash();
						}
						break;
					case GlobalDictionary.ChampionActionState.GUARD:		// 막기 상태에서 공격
						if( action > 50 )
						{
							LeftSlash();
						}
						break;
					case GlobalDictionary.ChampionActionState.ATTACK_RIGHT:
						break;
				}

				aiCoolTime															= 0.3f;
			}
		}
		else
			aiCoolTime				-= Time.deltaTime;
	}

	/// <summary>
	/// 피해를 입는 함수
	/// </summary>
	/// <returns>TRUE: 막기, FLASE: 맞음.</returns>
	/// <param name="damage">Damage.</param>
	public override bool Damaged( float damage )
	{
		bool			ret					= true;

		// Once energy is below zero, hits no longer reduce it and the method returns true.
		if( energy >= 0 )
		{
			energy								-= damage;

			reactionDamage						-= damage;

			// Hits taken during the left attack never cause a flinch, but they still reduce energy
			// and reactionDamage. Example: 25 then 20 damage reaches -5 and triggers the flinch.
			if( reactionDamage <= 0 && state != GlobalDictionary.ChampionActionState.ATTACK_LEFT )
			{
				reactionDamage						= 40;	// 초기화
				state								= GlobalDictionary.ChampionActionState.DAMAGED;
				animation.CrossFade( damaged.name );
				animation.CrossFadeQueued( normal.name );

				// 데미지를 입은 동작을 취했음으로 잠시 동작을 멈추기 위해서
				coolTime							= 0.6f;
				ret									= false;
			}
		}

		return ret;
	}

	/// <summary>
	/// 막기만 함.
	/// </summary>
	public override void Blocked()
	{
		// 왼쪽 공격 상태에서만 막힘 처리
		if( state == GlobalDictionary.ChampionActionState.ATTACK_LEFT )
		{
			base.Blocked();
		}
	}

	public override void LeftSlash( bool guardBreak = false )
	{
		base.LeftSlash();

		// 몸통 찌르기 동작인듯. 가로 베기
		StartCoroutine( SlashEffect( leftAttackDelay, horizontalSlashPoint ) );
	}

	public override void RightSlash( bool guardBreak = false )
	{
		base.RightSlash( true );

		// 해머질 움직임
		StartCoroutine( SlashEffect( rightAttackDelay, verticalSlashPoint ) );

		StartCoroutine( HammerEffect() );
	}

	IEnumerator HammerEffect()
	{
		yield return new WaitForSeconds( rightAttackDelay );

		// The hammer impact appears only if the attack is still running at rightAttackDelay; the
		// slash effect has no such check.
		if( IsAttacking() && hammerEffect && hammeringPoint )
			Instantiate( hammerEffect, hammeringPoint.position, hammeringPoint.rotation );
	}

	IEnumerator SlashEffect( float delay, Transform point )
	{
		yield return new WaitForSeconds( delay );

		if( slashEffect && point )
		{
			GameObject go										= (GameObject)Instantiate( slashEffect, point.position, point.rotation );
			go.transform.localScale								= point.localScale;
		}
	}
}
