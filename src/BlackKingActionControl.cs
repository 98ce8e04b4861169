/*
 * Drives an AI-controlled champion: Awake scales stats by difficulty, and DoAI rolls on a
 * one-second timer to choose a left slash, a right slash or the ChainSlash coroutine. Every attack
 * spawns a slash effect at a horizontal or vertical anchor after a delay through SlashEffect.
 * ChainSlash holds coolTime and aiCoolTime at 100 across its three hits, then sets them to 5 and
 * 1.
 */
using UnityEngine;
using System.Collections;

public class BlackKingActionControl : ChampionActionControl
{
	public GameObject		comboSlashEffect;	// 연속 베기 이펙트
	public GameObject		slashEffect;		// 베기 이펙트
	public Transform		horizontalSlashPoint;	// 가로 베기 생성 위치   
	public Transform		verticalSlashPoint;		// 세로 베기 생성 위치   

	void Awake()
	{
		// 난이도 설정
		switch( GlobalDictionary.aiLevel )
		{
		// Level 0 cuts damage to 60% and energy to 80% with 10 less guardPercent; level 2 raises
		// them by 20% with 10 more; other levels keep the set values.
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
	/// 연속 베기를 하는 함수.
	/// </summary>
	public IEnumerator ChainSlash()
	{
		aiCoolTime											= 100f;	// AI 필요
		coolTime											= 100f;

		state												= GlobalDictionary.ChampionActionState.ATTACK_SPECIAL;
		animation.CrossFade( rightAttack.name, 0.2f );
		enemy.CheckDefense( 10, rightAttackDelay, false );
		StartCoroutine( SlashEffect( slashEffect, leftAttackDelay, horizontalSlashPoint ) );

		// Hits are 0.6 s apart; the third is issued at 1.2 s and passes true, where the first two
		// pass false.
		yield return new WaitForSeconds( 0.6f );

		animation.CrossFade( leftAttack.name );
		enemy.CheckDefense( 10, leftAttackDelay, false );
		StartCoroutine( SlashEffect( slashEffect, leftAttackDelay, horizontalSlashPoint ) );

		yield return new WaitForSeconds( 0.6f );

		animation.CrossFade( specialAttack.name, 0.2f );
		enemy.CheckDefense( 40, rightAttackDelay, true );
		StartCoroutine( SlashEffect( slashEffect, rightAttackDelay, verticalSlashPoint ) );

		animation.CrossFadeQueued( normal.name );

		coolTime											= 5f;
		aiCoolTime											= 1f;
		enabled												= true;
	}

	protected override void DoAI()
	{
		if( aiCoolTime <= 0 )
		{
			aiCoolTime										= 1f;

			if( coolTime <= 0 )
			{
				// Rolls 0–99: 0–19 chain slash, 20–49 left slash, 66–99 right slash, 50–65
				// nothing; only the NORMAL state can attack.
				int action										= Random.Range( 0, 100 );

				switch( state )
				{
					case GlobalDictionary.ChampionActionState.NORMAL:		// 일반 상태에서 공격
						if( action < 50 )
						{
							if( action < 20 )
							{
								StartCoroutine( ChainSlash() );
							}
							else
							{
								LeftSlash();
							}
						}
						else if( action > 65 )
						{
							RightSlash();
						}
						break;
				}
			}
		}
		else
			aiCoolTime											-= Time.deltaTime;
	}

	public override void LeftSlash( bool guardBreak = false )
	{
		base.LeftSlash( true );

		// 몸통 찌르기 동작인듯. 가로 베기
		StartCoroutine( SlashEffect( slashEffect, leftAttackDelay, horizontalSlashPoint ) );
	}

	public override void RightSlash( bool guardBreak = false )
	{
		base.RightSlash( false );

		// 세로 베기임.
		StartCoroutine( SlashEffect( slashEffect, rightAttackDelay, verticalSlashPoint ) );
	}

	IEnumerator SlashEffect( GameObject effect, float delay, Transform point )
	{
		yield return new WaitForSeconds( delay );

		// Spawns whenever effect and point are set, without checking whether the attack is still
		// under way.
		if( effect && point )
		{
			GameObject go										= (GameObject)Instantiate( effect, point.position, point.rotation );
			go.transform.localScale								= point.localScale;
		}
	}
}
