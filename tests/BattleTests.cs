/*
 * Drives battle-mode captures through a scripted Play session and checks how each duel ends.
 * Battle sets the shared static mode flags, replays an opening list with a fixed seed and waits
 * for the load log line, so At can read Board.instance afterwards. Each test then taps the
 * attacker's block and the target's block to start a fight. Melee fights pass through Tutorial and
 * are fought with alternating Slash drags. Ranged shots and the king's chain slash are won by
 * Trace, which redraws the on-screen gesture as drags.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Kingdom = GlobalDictionary.Kingdom;

namespace Tests
{
	public class BattleTests
	{
		/// <summary>
		/// The mode flags are static and outlive each Play, so they are set before Play.Replaying
		/// builds the game. Battle mode is non-classic, white is played by hand and black by the
		/// computer at the given aiLevel. The moves argument is the replay list with moves
		/// separated by " / ".
		/// </summary>
		static Play Battle(string moves, int level = 0)
		{
			GlobalDictionary.classicMode = false;
			GlobalDictionary.whiteAIMode = false;
			GlobalDictionary.blackAIMode = true;
			GlobalDictionary.aiLevel = level;
			Play play = Play.Replaying(moves, "--seed", "3");
			// Until polls the condition with a limit of 60. The half-second wait after it comes
			// before any tap.
			play.Until(() => play.Log.Contains("LOAD COMPLETED"), 60);
			play.Do("wait 0.5");
			return play;
		}

		/// <summary>
		/// Both indices are zero-based. After the replay "2e 4e", At(3, 4) is the white pawn on e4:
		/// row 3 is rank 4 and column 4 is file e.
		/// </summary>
		static Piece At(int row, int column) { return Board.instance.blocks[row][column].blockOwner; }

		/// <summary>
		/// Both drags cross y 360 between x 300 and x 900. left = true drags from right to left,
		/// which Tutorial shows sets the attacker to ATTACK_RIGHT.
		/// </summary>
		static string Slash(bool left) { return left ? "drag 900 360 300 360" : "drag 300 360 900 360"; }

		// The tutorial: a left slide for the attack, a finger for the guard.
		static void Tutorial(Play play, Piece attacker)
		{
			// The attack prompt plays "Draw" first and has moved on to "Swing" 1.3 later, and the
			// left slide is made only then. The battle camera must already be in battle view.
			play.Until(() => GameObject.Find("AttackTutorial(Clone)") != null, 6);
			Assert.True(Play.Find("AttackTutorial(Clone)").animation.IsPlaying("Draw"));
			Assert.True(Object.FindObjectOfType<BattleCameraControl>().isBattle);
			play.Do("wait 1.3");
			Assert.True(Play.Find("AttackTutorial(Clone)").animation.IsPlaying("Swing"));
			play.Do(Slash(true));
			Assert.Equal(GlobalDictionary.ChampionActionState.ATTACK_RIGHT, attacker.meleeeActionControl.state);
			play.Until(() => GameObject.Find("DefenseTutorial(Clone)") != null, 3);
			Assert.True(Play.Find("DefenseTutorial(Clone)").animation.IsPlaying("Guard"));
			// A 0.3 hold at the screen centre is the guard. It removes the defense prompt at once
			// and puts the attacker in GUARD.
			play.Do("hold 640 360 0.3 right");
			Assert.Null(GameObject.Find("DefenseTutorial(Clone)"));
			Assert.Equal(GlobalDictionary.ChampionActionState.GUARD, attacker.meleeeActionControl.state);
			// Tutorial returns only once the start banner exists, so a caller's first gesture
			// lands in the live duel.
			play.Until(() => GameObject.Find("BattleStart(Clone)") != null, 6);
		}

		[Fact]
		public void MeleeCaptureRunsTheTutorialThenSlashesWinTheDuel()
		{
			// After e4 and d5 the two pawns stand diagonally, so tapping e4 and then d5 is a
			// capture and switches the board to the BATTLE phase.
			using (var play = Battle("2e 4e / 7d 5d"))
			{
				Piece attacker = At(3, 4), defender = At(4, 3);
				play.Do("tap \"Block [3, 4]\"", "wait 1.5", "tap \"Block [4, 3]\"");
				Assert.Equal(GlobalDictionary.Phase.BATTLE, Board.instance.phase);
				Tutorial(play, attacker);
				Assert.True(attacker.meleeeActionControl.enabled);
				Assert.Equal("Battle BGM", GlobalDictionary.instance.jukeBox.currentSpeaker.clip.name);
				play.Do("wait 2");
				// There are at most 30 alternating slashes, 0.6 apart, and the loop stops as soon
				// as the defender dies.
				for (int i = 0; i < 30 && defender.isAlive; i++)
					play.Do(Slash(i % 2 == 0), "wait 0.6");
				Assert.False(defender.isAlive);
				Assert.True(defender.meleeeActionControl.energy < 0);
				play.Until(() => GameObject.Find("BattleWin(Clone)") != null, 2);
				// After the win banner the board returns to WAIT within 15. By then the attacker
				// holds d5, black is to move, the defender's object is inactive and the chess
				// music is back.
				play.Until(() => Board.instance.phase == GlobalDictionary.Phase.WAIT, 15);
				Assert.False(Object.FindObjectOfType<BattleCameraControl>().isBattle);
				Assert.Same(attacker, At(4, 3));
				Assert.Equal(Kingdom.BLACK, Board.instance.turn);
				Assert.False(defender.gameObject.activeSelf);
				Assert.Equal("Chess BGM", GlobalDictionary.instance.jukeBox.currentSpeaker.clip.name);
			}
		}

		[Fact]
		public void MeleeDuelLostKeepsTheDefenderAndPassesTheTurn()
		{
			using (var play = Battle("2e 4e / 7d 5d"))
			{
				Piece attacker = At(3, 4), defender = At(4, 3);
				play.Do("tap \"Block [3, 4]\"", "wait 1.5", "tap \"Block [4, 3]\"");
				Tutorial(play, attacker);
				// No gesture is made after the tutorial, so the computer side wins. The defeat is
				// marked by the attacker's energy below zero while the defender lives.
				play.Until(() => GameObject.Find("BattleDefeat(Clone)") != null, 120);
				Assert.True(attacker.meleeeActionControl.energy < 0);
				Assert.True(defender.isAlive);
				// A lost duel still passes the turn to black, and both pieces stay on their
				// squares and alive.
				play.Until(() => Board.instance.turn == Kingdom.BLACK, 15);
				Assert.True(attacker.isAlive);
				Assert.Same(attacker, At(3, 4));
				Assert.Same(defender, At(4, 3));
			}
		}

		// Traces the shown gesture: each stroke's points in order, as drags on the screen.
		static int Trace(Play play)
		{
			// The gesture points are children of the MultiGestureHandler, inactive ones included.
			// Points with the same parent form one stroke, strokes go in parent-name order and
			// points in GetGestureOrder order, each projected to the screen by the GUI camera.
			Camera gui = GUIRoot.instance.guiView;
			int points = 0;
			foreach (var stroke in Object.FindObjectOfType<MultiGestureHandler>().GetComponentsInChildren<GestureOrderCtrl>(true)
				.GroupBy(g => g.transform.parent).OrderBy(g => g.Key.name))
			{
				Vector3[] p = stroke.OrderBy(g => g.GetGestureOrder()).Select(g => gui.WorldToScreenPoint(g.transform.position)).ToArray();
				// Each pair of neighbouring points becomes one drag, so a stroke of n points gives
				// n - 1 drags. The return value counts points: strokes of 3 and 2 points make 3
				// drags and return 5.
				for (int i = 1; i < p.Length; i++)
					play.Do(string.Format("drag {0} {1} {2} {3}", p[i - 1].x, p[i - 1].y, p[i].x, p[i].y));
				points += p.Length;
			}
			return points;
		}

		[Fact]
		public void RangedCaptureNeedsTheTracedShapeInTime()
		{
			// After e3 and a6 the diagonal from f1 to a6 is open, so At(0, 5) is the white bishop
			// and At(5, 0) the black pawn on a6.
			using (var play = Battle("2e 3e / 7a 6a"))
			{
				Piece bishop = At(0, 5), victim = At(5, 0);
				play.Do("tap \"Block [0, 5]\"", "wait 1.5", "tap \"Block [5, 0]\"");
				play.Until(() => Object.FindObjectOfType<MultiGestureHandler>() != null, 6);
				play.Do("wait 3");
				// The shape is traced 3 after the handler appears, and it must have 5 or 6 points.
				Assert.InRange(Trace(play), 5, 6);
				play.Do("wait 0.5");
				Assert.False(victim.isAlive);
				Assert.Contains("SuperTelraNexFireShot", play.Log);
				play.Until(() => Board.instance.phase == GlobalDictionary.Phase.WAIT && Board.instance.turn == Kingdom.BLACK, 20);
				Assert.Same(bishop, At(5, 0));
			}
			using (var play = Battle("2e 3e / 7a 6a"))
			{
				Piece bishop = At(0, 5), victim = At(5, 0);
				play.Do("tap \"Block [0, 5]\"", "wait 1.5", "tap \"Block [5, 0]\"");
				// This block makes no gesture and waits for the timed-out log line. The handler is
				// then gone, the victim lives, the bishop stays on f1 and the turn still passes to
				// black.
				play.Until(() => play.Log.Contains("ProcessGesture : TIMED-OUT"), 12);
				Assert.Null(Object.FindObjectOfType<MultiGestureHandler>());
				play.Until(() => Board.instance.turn == Kingdom.BLACK, 5);
				Assert.True(victim.isAlive);
				Assert.Same(bishop, At(0, 5));
			}
		}
	
		[Fact]
		public void KingComboAfterSixSlashesAndChainSlashAfterTheChallenge()
		{
			// The replay walks the white king to e3 and leaves a black pawn on e4, so At(2, 4) is
			// the king and At(3, 4) its target. The computer plays at level 2.
			using (var play = Battle("2e 4e / 7f 5f / 1e 2e / 5f 4e / 2e 3e / 7a 6a", 2))
			{
				Piece king = At(2, 4), defender = At(3, 4);
				play.Do("tap \"Block [2, 4]\"", "wait 1.5", "tap \"Block [3, 4]\"");
				Tutorial(play, king);
				var control = (WhiteKingActionControl)king.meleeeActionControl;
				// A defender that guards every blow lets the slashes add up to the combo.
				defender.meleeeActionControl.guardPercent = 100;
				bool combo = false;
				// specialCount is read before each slash. The combo counts as fired when it was
				// above 5 and then reads 0, for example 6 before a slash and 0 after it.
				for (int i = 0; i < 30 && !combo; i++)
				{
					int count = control.specialCount;
					play.Do(Slash(i % 2 == 0), "wait 0.7");
					combo = count > 5 && control.specialCount == 0;
				}
				Assert.True(combo);
				// With guarding off, slashing goes on until a gesture challenge appears. During
				// the challenge the defender's control is disabled.
				defender.meleeeActionControl.guardPercent = 0;
				play.Do("wait 2");
				for (int i = 0; i < 30 && Object.FindObjectOfType<MultiGestureHandler>() == null; i++)
					play.Do(Slash(i % 2 == 0), "wait 0.7");
				Assert.False(defender.meleeeActionControl.enabled);
				// The energy is read before the trace so that the special attack's damage shows as
				// a drop that also kills the defender.
				float energy = defender.meleeeActionControl.energy;
				play.Do("wait 2");
				Assert.InRange(Trace(play), 4, 6);
				play.Do("wait 0.3");
				Assert.Equal(GlobalDictionary.ChampionActionState.ATTACK_SPECIAL, control.state);
				play.Do("wait 3");
				Assert.True(defender.meleeeActionControl.energy < energy);
				Assert.False(defender.isAlive);
			}
		}

		[Fact]
		public void KnightBitesOnAnUpOrDownSlide()
		{
			// After Nf3 and e5, At(2, 5) is the knight and block [4, 4] holds the black pawn on
			// e5.
			using (var play = Battle("1g 3f / 7e 5e"))
			{
				Piece knight = At(2, 5);
				play.Do("tap \"Block [2, 5]\"", "wait 1.5", "tap \"Block [4, 4]\"");
				Tutorial(play, knight);
				play.Do("wait 2.5");
				// Up to ten vertical drags, each after 0.5, go from y 150 to y 600 at x 640, until
				// the knight enters ATTACK_SPECIAL. The bite effect must then appear within 2.
				for (int i = 0; i < 10 && knight.meleeeActionControl.state != GlobalDictionary.ChampionActionState.ATTACK_SPECIAL; i++)
					play.Do("wait 0.5", "drag 640 150 640 600");
				Assert.Equal(GlobalDictionary.ChampionActionState.ATTACK_SPECIAL, knight.meleeeActionControl.state);
				play.Until(() => GameObject.Find("BiteEffect(Clone)") != null, 2);
			}
		}
	}
}
