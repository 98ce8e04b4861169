/*
 * Drives a champion whose slashes speed up. Each left or right slash spawns an effect 0.5 s later
 * and, while combo is below 5, shortens coolTime; from combo 5 on it spawns the stronger effect
 * instead. Awake scales stats by difficulty.
 */
using UnityEngine;
using System.Collections;

public class BlackPawnActionControl : ChampionActionControl
{
	public GameObject		slashEffect;		// 베기 이펙트
	public GameObject		powerSlashEffect;	// 흰색 공격 이펙트(~.~)
	public Transform		horizontalSlashPoint;	// 가로 베기 생성 위치   
	public Camera			viewForBig;		// 크기가 큰 챔피언을 보여주기 위한 카메라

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
	/// Starts a battle only when an enemy is given, refilling energy to fullEnergy and recording
	/// the start time.
	/// </summary>
	public override void StartBattle(ChampionActionControl enemy)
	{
		if(enemy)
		{
			this.enemy		= enemy;
			energy			= fullEnergy;
			enabled			= true;
			Idle();

			battleStartTime	= Time.time;
		}
	}

	public override void LeftSlash( bool guardBreak = false )
	{
		base.LeftSlash();

		// 몸통 찌르기 동작인듯. 가로 베기
		StartCoroutine( SlashEffect() );
	}

	public override void RightSlash( bool guardBreak = false )
	{
		base.RightSlash();

		// 세로 베기임.
		StartCoroutine( SlashEffect() );
	}

	IEnumerator SlashEffect()
	{
		yield return new WaitForSeconds( 0.5f );

		if( slashEffect && horizontalSlashPoint )
		{
			if( combo < 5 ) 
			{
				Instantiate( slashEffect, horizontalSlashPoint.position, horizontalSlashPoint.rotation );
				// Multiplies whatever coolTime is 0.5 s after the slash, so the cuts compound; for
				// example, 1 s becomes 0.65 s, then 0.42 s.
				coolTime											*= 0.65f; // 공격 속도 점점 빠르게.(ㅡ.ㅡ)
			}
			else
				Instantiate( powerSlashEffect, horizontalSlashPoint.position, horizontalSlashPoint.rotation );
		}
	}
}
