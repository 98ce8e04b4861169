/*
 * Drives an AI-controlled champion built on ChampionActionControl: Awake scales its stats by
 * difficulty, DoAI periodically rolls a random number to pick a left slash, a right slash or the
 * two-stage SpellMagic coroutine, and every attack schedules a visual effect through ShowEffect.
 * SpellMagic sets coolTime and aiCoolTime to 100 while it runs so DoAI picks nothing new, then
 * lowers them to 5 and 1 once its steps are issued.
 */
using UnityEngine;
using System.Collections;

public class BlackBishopActionControl : ChampionActionControl
{
	public AudioClip		spellSound;			// 마법 사운드
	public GameObject		slashEffect;		// 밴기 이펙트
	public GameObject		spellEffect;		// 마법 이펙트
	public GameObject		fastSpellEffect;	// 빠르게 몇번 발사되는 마법 이펙트
	public Transform		horizontalSlashPoint;	// 가로 베기 생성 위치   

	void Awake()
	{
		// 난이도 설정
		switch( GlobalDictionary.aiLevel )
		{
		// Level 0 weakens the stats and level 2 strengthens them; any other level keeps the set
		// values. For example, energy 100 becomes 80 at level 0 and 120 at level 2.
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
	/// 현 위치에 마법을 시전하는 함수.
	/// </summary>
	public IEnumerator SpellMagic()
	{
		aiCoolTime											= 100f;	// AI 필요
		coolTime											= 100f;

		// 빠르게 몇번 마법 발사
		state												= GlobalDictionary.ChampionActionState.ATTACK_SPECIAL;
		animation.CrossFade( rightAttack.name, 0.2f );
		// Jumps the clip 1.5 s in, so only its tail plays in the one second before the second
		// stage.
		animation[rightAttack.name].time					= 1.5f;
		enemy.CheckDefense( 35, 0.3f, true );
		StartCoroutine( ShowEffect( fastSpellEffect, enemyPosition, rightAttackDelay ) );

		yield return new WaitForSeconds( 1 );

		// 한번에 강하게 마법 날림.
		animation.CrossFade( specialAttack.name, 0.2f );
		animation[specialAttack.name].time					= 1f;
		enemy.CheckDefense( 26, 1.4f, false );

		if( spellSound && GlobalDictionary.instance.sfxAudioSource )
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot( spellSound );
		StartCoroutine( ShowEffect( spellEffect, enemyPosition, 1.4f ) );
		
		animation.CrossFadeQueued( normal.name );

		coolTime											= 5f;
		aiCoolTime											= 1f;
		enabled												= true;
	}

	protected override void DoAI()
	{
		if( aiCoolTime > 0 )
			aiCoolTime										-= Time.deltaTime;
		else
		{
			// Reset even when coolTime blocks an attack, so the next roll waits another second.
			aiCoolTime										= 1f;

			if( coolTime <= 0 )
			{
				// Range(0, 100) gives 0–99. In NORMAL, 0–14 casts the spell, 15–69 left-slashes,
				// 81–99 right-slashes and 70–80 does nothing; in GUARD, 0–64 left-slashes.
				int action										= Random.Range( 0, 100 );

				switch( state )
				{
					case GlobalDictionary.ChampionActionState.NORMAL:		// 일반 상태에서 공격
						if( action < 70 )
						{
							if( action < 15 )
							{
								StartCoroutine( SpellMagic() );
							}
							else
							{
								LeftSlash();
							}
						}
						else if( action > 80 )
						{
							RightSlash();
						}
						break;
					case GlobalDictionary.ChampionActionState.GUARD:		// 막기 상태에서 공격
						if( action < 65 )
						{
							LeftSlash();
						}
						break;
				}
			}
		}
	}

	public override void LeftSlash( bool guardBreak = false )
	{
		base.LeftSlash();

		// 몸통 찌르기 동작인듯. 가로 베기
		StartCoroutine( ShowEffect( slashEffect, horizontalSlashPoint, leftAttackDelay ) );
	}

	public override void RightSlash( bool guardBreak = false )
	{
		base.RightSlash( true );

		if( spellSound && GlobalDictionary.instance.sfxAudioSource )
			GlobalDictionary.instance.sfxAudioSource.PlayOneShot( spellSound );

		StartCoroutine( ShowEffect( fastSpellEffect, enemyPosition, rightAttackDelay ) );
	}

	IEnumerator ShowEffect( GameObject effect, Transform point, float delay )
	{
		yield return new WaitForSeconds( delay );

		// Skips the effect if the attack is no longer under way after the delay; the spawned copy
		// takes the anchor's scale.
		if( IsAttacking() && effect && point )
		{
			GameObject go										= (GameObject)Instantiate( effect, point.position, point.rotation );
			go.transform.localScale								= point.localScale;
		}
	}
}
