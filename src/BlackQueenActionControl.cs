using UnityEngine;
using System.Collections;

/// <summary>
/// Queen enemy: casts an uninterruptible spell, more often when her energy is low.
/// </summary>
public class BlackQueenActionControl : ChampionActionControl 
{
	public GameObject		slashEffect;		// 베기 이펙트
	public GameObject		slashStrongEffect;	// 강한 베기 이펙트
	public GameObject		spellEffect;		// 마법 이펙트
	public GameObject		fastSpellEffect;	// 빠르게 몇번 발사되는 마법 이펙트
	public Transform		horizontalSlashPoint;	// 가로 베기 생성 위치   
	public Transform		verticalSlashPoint;		// 세로 베기 생성 위치   

	/// <summary>
	/// While this is false, Damaged ignores all incoming damage.
	/// </summary>
	private bool			damageReaction			= true;

	// Use this for initialization
	void Awake () 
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
	/// 현 위치에 마법을 시전하는 함수.
	/// </summary>
	public IEnumerator SpellMagic()
	{
		aiCoolTime											= 100f;	// AI 필요
		coolTime											= 100f;
		// This is cleared for the length of the cast, so hits during the spell neither hurt nor
		// stagger her. It is restored after the 1 s wait.
		damageReaction										= false;
		state												= GlobalDictionary.ChampionActionState.ATTACK_SPECIAL;

		// 마법진 그림.
		if( spellEffect && enemyPosition )
		{
			GameObject go										= (GameObject)Instantiate( spellEffect, enemyPosition.position, enemyPosition.rotation );
			go.transform.localScale								= enemyPosition.localScale;
		}

		// 한번에 강하게 마법 날림.
		StartCoroutine( ShowEffect( slashStrongEffect, verticalSlashPoint, 0.6f ) );
		animation.CrossFade( specialAttack.name, 0.2f );
		// The special hit uses the scaled specialAttackDamage, unlike the bishop and king, which
		// pass fixed numbers.
		enemy.CheckDefense( specialAttackDamage, 0.6f, true );

		animation.CrossFadeQueued( normal.name );
		yield return new WaitForSeconds( 1 );

		damageReaction										= true;

		coolTime											= 3;
		aiCoolTime											= 0.5f;	// AI 필요

		enabled												= true;
	}

	/// <summary>
	/// 피해를 입는 함수
	/// </summary>
	/// <returns>TRUE: 막기, FLASE: 맞음.</returns>
	/// <param name="damage">Damage.</param>
	public override bool Damaged( float damage )
	{
		if( damageReaction )
			return base.Damaged( damage );

		// This returns false here, so a hit during the spell counts as a hit rather than a block,
		// but no damage is applied.
		return damageReaction;
	}

	protected override void DoAI()
	{
		if( aiCoolTime <= 0 )
		{
			aiCoolTime											= 0.5f;

			if( coolTime <= 0 )
			{
				int action										= Random.Range( 0, 100 );

				switch( state )
				{
					case GlobalDictionary.ChampionActionState.NORMAL:		// 일반 상태에서 공격
						// Rolls: 0-19 right (20%), 20-49 left (30%). At 50 or above, the spell
						// chance is 71-99 (29%) when energy is under 50, and otherwise 86-99
						// (14%).
						if( action < 50 )
						{
							if( action < 20 )
							{
								RightSlash();
							}
							else
							{
								LeftSlash();
							}
						}
						else if( energy < 50 )
						{
							if( action > 70 )
								StartCoroutine( SpellMagic() );
						}
						else if( action > 85 )
							StartCoroutine( SpellMagic() );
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
		else
			aiCoolTime											-= Time.deltaTime;
	}

	public override void LeftSlash( bool guardBreak = false )
	{
		base.LeftSlash();

		// 몸통 찌르기 동작인듯. 가로 베기
		StartCoroutine( ShowEffect( slashEffect, horizontalSlashPoint, leftAttackDelay ) );
	}

	public override void RightSlash( bool guardBreak = false )
	{
		base.RightSlash();

		// 세로 베기임.
		StartCoroutine( ShowEffect( slashStrongEffect, verticalSlashPoint, rightAttackDelay ) );
	}

	IEnumerator ShowEffect( GameObject effect, Transform point, float delay )
	{
		// Zero or negative delays spawn the effect in the same frame.
		if( delay > 0 )
			yield return new WaitForSeconds( delay );

		if( effect && point )
		{
			GameObject go										= (GameObject)Instantiate( effect, point.position, point.rotation );
			go.transform.localScale								= point.localScale;
		}
	}
}
