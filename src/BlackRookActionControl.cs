using UnityEngine;
using System.Collections;

/// <summary>
/// Rook enemy: cannot block, and staggers on every hit taken during its right attack.
/// </summary>
public class BlackRookActionControl : ChampionActionControl 
{
	public AudioClip		hammerSwingSound;	// 공격시 해머 스윙 사운드
	public GameObject		hammerEffect;		// 해머 이펙트
	public Transform		hammeringPoint;		// 해머 충격 점

	private float			reactionDamage	= 40;	// 피격시 반응을 일으키는 양
	
	void Awake()
	{
		// 난이도 설정
		switch( GlobalDictionary.aiLevel )
		{
		case 0:							// 쉬움
				energy											*= 0.8f;
				leftAttackDamage								*= 0.6f;
				rightAttackDamage								*= 0.6f;
				specialAttackDamage								*= 0.6f;
				guardPercent									-= 10;
				break;
		case 2:							// 어려움
				energy											*= 1.2f;
				leftAttackDamage								*= 1.2f;
				rightAttackDamage								*= 1.2f;
				specialAttackDamage								*= 1.2f;
				guardPercent									+= 10;
				break;
		}
	}

	/// <summary>
	/// 실제적인 AI 처리함수
	/// </summary>
	protected override void DoAI()
	{
		if( aiCoolTime <= 0 )
		{
			// With the AI checking every 0.1 s, the rook attacks almost as soon as coolTime
			// reaches 0.
			aiCoolTime											= 0.1f;

			if( coolTime <= 0 )
			{
				int action											= Random.Range( 0, 100 );

				switch( state )
				{
					case GlobalDictionary.ChampionActionState.NORMAL:		// 일반 상태에서 공격
						if( action < 50 )
						{
							LeftSlash();
						}
						else if( action > 82 )
						{
							RightSlash();
						}
						break;
					case GlobalDictionary.ChampionActionState.GUARD:		// 막기 상태에서 공격
						if( action < 80 )
						{
							LeftSlash();
						}
						break;
				}
			}
		}
		else
			aiCoolTime											-= Time.deltaTime;
	}

	/// <summary>
	/// 피해를 입는 함수
	/// </summary>
	/// <returns>TRUE: 막기, FLASE: 맞음.</returns>
	/// <param name="damage">Damage.</param>
	public override bool Damaged( float damage )
	{
		bool			ret					= true;

		if( energy >= 0 )
		{
			energy								-= damage;

			reactionDamage						-= damage;

			// Any hit during ATTACK_RIGHT interrupts it, even before 40 damage has built up.
			if( reactionDamage <= 0 || state == GlobalDictionary.ChampionActionState.ATTACK_RIGHT )	// 내 공격중에 맞은 것은 반응을 하도록 했다~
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
	/// 공격을 받을 때 AI와 맞는 함수
	/// </summary>
	public override void Blocked()
	{
		// 막지 못함.
	}

	public override void LeftSlash( bool guardBreak = false )
	{
		base.LeftSlash();

		StartCoroutine( HammerEffect( leftAttackDelay ) );
	}

	public override void RightSlash( bool guardBreak = false )
	{
		base.RightSlash( true );

		StartCoroutine( HammerEffect( rightAttackDelay ) );
	}

	/// <summary>
	/// 해머로 공격할 때
	/// </summary>
	IEnumerator HammerEffect( float delay )
	{
		// A delay under 0.3 s gives a negative wait, which yields a single frame, so the sound and
		// the impact come close together.
		yield return new WaitForSeconds( delay - 0.3f );
		if( IsAttacking() && hammerSwingSound && GlobalDictionary.instance.sfxAudioSource )
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot( hammerSwingSound );

		yield return new WaitForSeconds( 0.3f );
		if( IsAttacking() && hammerEffect && hammeringPoint )
			Instantiate( hammerEffect, hammeringPoint.position, hammeringPoint.rotation );
	}
}
