/*
 * Checks classic chess rules and screens by replaying move lists or opening scene 2, then reading
 * Board.instance. Mode writes the four shared static flags and is called before each Play is
 * created, because the flags carry over between tests. Squares are written rank then file, as
 * "2e": At, Targets and Block turn them into row and column through Board's parsers. Move taps the
 * from and to blocks with waits for the selection and the move. The tests cover legal targets,
 * check, castling, en passant, capture effects, promotion, results, the computer player and the
 * LastChess.txt record. ClassicScreenTests covers the quit banners, camera views and the AI debug
 * view.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Kingdom = GlobalDictionary.Kingdom;
using PieceType = GlobalDictionary.PieceType;

namespace Tests
{
	public class ClassicTests
	{
		static void Mode(bool classic, bool whiteAI, bool blackAI, int level = 0)
		{
			GlobalDictionary.classicMode = classic;
			GlobalDictionary.whiteAIMode = whiteAI;
			GlobalDictionary.blackAIMode = blackAI;
			GlobalDictionary.aiLevel = level;
		}

		static Piece At(string square)
		{
			Board b = Board.instance;
			return b.blocks[Board.RowFromString(square)][Board.ColumnFromString(square)].blockOwner;
		}

		/// <summary>
		/// Board lists the piece's movable blocks. They are turned back into notation and sorted
		/// ordinally, so expected arrays are written in that order, for example "3a" then "3c" for
		/// the knight on 1b.
		/// </summary>
		static string[] Targets(string square)
		{
			return Board.instance.GetMovableBlocks(At(square)).Select(b => Board.ChessIndexToString(b.row, b.column)).OrderBy(s => s).ToArray();
		}

		/// <summary>
		/// Builds the quoted block name that a tap command finds, for example "2e" gives "Block [1,
		/// 4]".
		/// </summary>
		static string Block(string square) { return "\"Block [" + Board.RowFromString(square) + ", " + Board.ColumnFromString(square) + "]\""; }

		static void Move(Play play, string from, string to)
		{
			// The 6 after the second tap lets the move finish before the next command or
			// assertion.
			play.Do("tap " + Block(from), "wait 1.5", "tap " + Block(to), "wait 6");
		}

		[Fact]
		public void MoveRulesFollowEachPieceAndItsBlockers()
		{
			Mode(true, false, false);
			// After e4, d5, Bd3 and Bg4 the targets show blocking and capture: the a1 rook has
			// none, the e4 pawn may take d5, and the queen's line ends by taking the bishop on g4.
			using (var play = Play.Replaying("2e 4e / 7d 5d / 1f 3d / 8c 4g"))
			{
				play.Do("wait 20");
				Assert.Equal(4, Board.instance.turnCount);
				Assert.Equal(new[] { "3a", "3c" }, Targets("1b"));
				Assert.Empty(Targets("1a"));
				Assert.Equal(new[] { "3h", "4h" }, Targets("2h"));
				Assert.Equal(new[] { "5d", "5e" }, Targets("4e"));
				Assert.Equal(new[] { "1f", "2e", "4c", "5b", "6a" }, Targets("3d"));
				Assert.Equal(new[] { "2e", "3f", "4g" }, Targets("1d"));
				// 2e is free but the bishop on 4g attacks it.
				Assert.Equal(new[] { "1f" }, Targets("1e"));
			}
		}

		[Fact]
		public void KingRefusesAttackedSquares()
		{
			Mode(true, false, false);
			// Qh4 gives check along the diagonal h4 to e1, which passes through f2. The king may
			// not step to f2, which is marked as the king's dead zone, but it may still go to e2.
			using (var play = Play.Replaying("2e 4e / 7e 5e / 2f 4f / 8d 4h"))
			{
				play.Do("wait 20");
				Assert.Equal(1, Board.instance.blackCheckCount);
				Assert.Contains("White king is in check.", play.Log);
				BoardBlock f2 = Board.instance.blocks[1][5];
				Assert.False(f2.IsMovable(At("1e")));
				Assert.True(f2.isKingDeadZone);
				Assert.True(Board.instance.blocks[1][4].IsMovable(At("1e")));
			}
		}

		[Fact]
		public void CastlingOnBothSidesMovesKingAndRook()
		{
			Mode(true, false, false);
			// The 14 half-moves clear every square between each king and both rooks and move each
			// queen off its home square. White then castles short, leaving king g1, rook f1 and h1
			// empty, and black castles long, leaving king c8, rook d8 and a8 empty.
			using (var play = Play.Replaying("2e 4e / 7e 5e / 1g 3f / 8g 6f / 1f 4c / 8f 5c / 2d 3d / 7d 6d / 1c 3e / 8c 6e / 1b 3c / 8b 6c / 1d 2e / 8d 7e"))
			{
				play.Do("wait 60");
				Assert.Equal(14, Board.instance.turnCount);
				Assert.Contains("1g", Targets("1e"));
				Assert.Contains("1c", Targets("1e"));
				Move(play, "1e", "1g");
				Assert.Equal(PieceType.KING, At("1g").type);
				Assert.Equal(PieceType.ROOK, At("1f").type);
				Assert.Null(At("1h"));
				Assert.Contains("8c", Targets("8e"));
				Move(play, "8e", "8c");
				Assert.Equal(PieceType.KING, At("8c").type);
				Assert.Equal(PieceType.ROOK, At("8d").type);
				Assert.Null(At("8a"));
				Assert.Equal(Kingdom.WHITE, Board.instance.turn);
			}
		}

		[Fact]
		public void EnPassantTakesThePawnThatPassed()
		{
			Mode(true, false, false);
			// Black's d-pawn jumps two squares to stand beside the white pawn on e5. Capturing
			// onto the empty d6 removes the pawn on d5.
			using (var play = Play.Replaying("2e 4e / 7a 6a / 4e 5e / 7d 5d"))
			{
				play.Do("wait 20");
				Piece passed = At("5d");
				Assert.Contains("6d", Targets("5e"));
				Move(play, "5e", "6d");
				Assert.False(passed.isAlive);
				Assert.Null(At("5d"));
				Assert.Equal(PieceType.PAWN, At("6d").type);
				Assert.Equal(Kingdom.WHITE, At("6d").kingdom);
			}
		}

		[Fact]
		public void CaptureInClassicModeKillsWithTheDieEffect()
		{
			Mode(true, false, false);
			using (var play = Play.Replaying("2e 4e / 7d 5d"))
			{
				play.Do("wait 10");
				Piece victim = At("5d"), killer = At("4e");
				// A classic-mode pawn capture plays no duel. The victim dies within 4, the black
				// die effect appears, and after 6 the killer holds d5 with a kill count of 1.
				play.Do("tap " + Block("4e"), "wait 1.5", "tap " + Block("5d"));
				play.Until(() => !victim.isAlive, 4);
				play.Until(() => GameObject.Find("BlackDieEffect(Clone)") != null, 1);
				play.Do("wait 6");
				Assert.False(victim.gameObject.activeSelf);
				Assert.Same(killer, At("5d"));
				Assert.Equal(1, killer.killCount);
				Assert.Equal(Kingdom.BLACK, Board.instance.turn);
			}
			using (var play = Play.Replaying("2e 3e / 7a 6a"))
			{
				play.Do("wait 10");
				Piece victim = At("6a"), bishop = At("1f");
				// A bishop capture shows a fireball before the victim dies, and the turn passes
				// within 15.
				play.Do("tap " + Block("1f"), "wait 1.5", "tap " + Block("6a"));
				play.Until(() => GameObject.Find("FireBall(Clone)") != null, 3);
				play.Until(() => !victim.isAlive, 4);
				play.Until(() => Board.instance.turn == Kingdom.BLACK, 15);
				Assert.Same(bishop, At("6a"));
			}
		}

		[Fact]
		public void PlayerPromotionOpensThePopUpAndItsButtonPromotes()
		{
			Mode(true, false, false);
			// The white h-pawn captures its way to g8 on the ninth half-move. The game waits in
			// PROMOTION_SELECT with the pop-up open until a piece button is tapped.
			using (var play = Play.Replaying("2h 4h / 7g 5g / 4h 5g / 7h 6h / 5g 6h / 7a 6a / 6h 7h / 6a 5a / 7h 8g"))
			{
				play.Do("wait 40");
				Assert.Equal(GlobalDictionary.Phase.PROMOTION_SELECT, Board.instance.phase);
				Piece pawn = At("8g");
				Assert.True(Play.Find("PromotionSelectPopUp(Clone)").activeSelf);
				// Tapping the knight button changes the same Piece object's type and model, not
				// the object itself, then returns the board to WAIT with black to move.
				play.Do("tap \"KnightWhite\"", "wait 4");
				Assert.Equal(PieceType.KNIGHT, pawn.type);
				Assert.Equal("WhiteKnight(Clone)", pawn.model.name);
				Assert.Equal(GlobalDictionary.Phase.WAIT, Board.instance.phase);
				Assert.Equal(Kingdom.BLACK, Board.instance.turn);
			}
		}

		[Fact]
		public void ComputerPromotionMakesAQueenByItself()
		{
			Mode(true, false, true);
			// The black pawn reaches 1g by a capture on the computer's side. It becomes a queen
			// with no pop-up, and the turn goes back to white.
			using (var play = Play.Replaying("2a 3a / 7h 5h / 2g 4g / 5h 4g / 2h 3h / 4g 3h / 3a 4a / 3h 2h / 4a 5a / 2h 1g"))
			{
				play.Do("wait 50");
				Piece pawn = At("1g");
				Assert.Equal(Kingdom.BLACK, pawn.kingdom);
				Assert.Equal(PieceType.QUEEEN, pawn.type);
				Assert.Null(GameObject.Find("PromotionSelectPopUp(Clone)"));
				Assert.Equal(Kingdom.WHITE, Board.instance.turn);
			}
		}

		[Fact]
		public void CheckmateEndsTheGameWithTheResultAndAnAd()
		{
			Mode(true, false, false);
			// Qh4 after f3 and g4 is mate in two moves each. The board is disabled and the
			// black-win pop-up is bound to this board.
			using (var play = Play.Replaying("2f 3f / 7e 5e / 2g 4g / 8d 4h"))
			{
				play.Do("wait 20");
				Assert.False(Board.instance.enabled);
				Assert.Equal(1, Board.instance.blackCheckCount);
				GameObject result = Play.Find("BlackWin(Clone)");
				Assert.Equal(Board.instance, result.GetComponent<ResultPopUp>().board);
				play.Do("wait 2.5");
				// The totals are read 2.5 after the pop-up appears, and the ad and analytics log
				// lines must be written by then.
				Assert.Equal(1, result.GetComponent<ResultPopUp>().totalCheck);
				Assert.Equal(2, result.GetComponent<ResultPopUp>().totalMove);
				Assert.Contains("Ad: interstitial shown", play.Log);
				Assert.Contains("Analytics: event: Classic 2P_0 / GameResult / BLACK_WIN / 1", play.Log);

				// Retry re-enables the same board with the turn count back at 0. Exit then sets
				// Engine.QuitRequested.
				play.Do("tap \"Retry\"", "wait 0.5");
				Assert.True(Board.instance.enabled);
				Assert.Equal(0, Board.instance.turnCount);
				play.Do("wait 20", "tap \"Exit\"");
				Assert.True(Engine.QuitRequested);
			}
			using (var play = Play.Replaying("2e 4e / 7f 5f / 1d 5h / 7a 6a / 5h 8e"))
			{
				// Here the queen takes the king on e8. The game ends on the king's death, not on a
				// mate test, and the board is disabled within 15.
				play.Until(() => !Board.instance.blackKing.isAlive, 60);
				play.Until(() => !Board.instance.enabled, 15);
				Assert.NotNull(GameObject.Find("WhiteWin(Clone)"));
			}
		}

		[Fact]
		public void StalemateEndsTheGameAsADraw()
		{
			Mode(true, false, false);
			using (var play = new Play("--scene", "2"))
			{
				play.Do("wait 2");
				Board b = Board.instance;
				// Black keeps its king alone on 8a; the white queen's move from 5c to 6b leaves it no move.
				foreach (Piece p in b.blacks.Skip(1)) b.Kill(p, b.whiteKing, false);
				b.blackKing.SetPosition(7, 0);
				// The console call moves the queen to 5c. The null check on 1d shows it has left
				// its home square before Move plays the stalemating move.
				play.Do("call \"WHITE_QUEEEN_0\" Piece SetPosition 5c");
				Assert.Null(At("1d"));
				Move(play, "5c", "6b");
				play.Do("wait 2.5");
				Assert.Contains("CHESS : DRAW : Stalemate", play.Log);
				Assert.Contains("Analytics: event: Classic 2P_0 / GameResult / DRAW / 1", play.Log);
				Assert.NotNull(GameObject.Find("Draw(Clone)"));
				Assert.Null(GameObject.Find("BlackWin(Clone)"));
			}
		}

		[Fact]
		public void ComputerPlaysEachLevelAndBothSides()
		{
			// For each level 0 to 2, after white's opening move the computer answers within 8,
			// which brings the count to 2 with white to move.
			for (int level = 0; level < 3; level++)
			{
				Mode(true, false, true, level);
				using (var play = new Play("--scene", "2"))
				{
					Move(play, "2e", "4e");
					play.Do("wait 8");
					Assert.Equal(2, Board.instance.turnCount);
					Assert.Equal(Kingdom.WHITE, Board.instance.turn);
				}
			}
			// With both sides on the computer, at least four half-moves are played in 30.
			Mode(true, true, true, 1);
			using (var play = new Play("--scene", "2"))
			{
				play.Do("wait 30");
				Assert.True(Board.instance.turnCount >= 4);
			}
			Mode(true, false, false);
			using (var play = new Play("--scene", "2"))
			{
				// Setting turnAI with neither side on the computer counts one turn and clears the
				// flag, and no further turn follows in the next 6.
				play.Do("set \"GlobalDictionary\" GlobalDictionary turnAI true", "wait 6");
				Assert.Equal(1, Board.instance.turnCount);
				Assert.False(GlobalDictionary.instance.turnAI);
				play.Do("wait 6");
				Assert.Equal(1, Board.instance.turnCount);
			}
		}

		[Fact]
		public void MovesAreRecordedAndReplayedThenAppended()
		{
			Mode(true, false, false);
			string record;
			using (var play = new Play("--scene", "2"))
			{
				Move(play, "2e", "4e");
				Move(play, "7e", "5e");
				// Each move is stored as its own "from to" line. Carriage returns are removed
				// before comparing, so either line ending passes.
				record = File.ReadAllText(play.File("LastChess.txt"));
			}
			Assert.Equal("2e 4e\n7e 5e\n", record.Replace("\r", ""));
			// Joining the trimmed lines with " / " turns the file back into the replay format. A
			// move made after the replay is appended to the same file.
			using (var play = Play.Replaying(record.Trim().Replace("\n", " / ")))
			{
				play.Do("wait 10");
				Assert.Equal(2, Board.instance.turnCount);
				Assert.Equal(Kingdom.BLACK, At("5e").kingdom);
				Move(play, "2d", "4d");
				Assert.Equal("2e 4e\n7e 5e\n2d 4d\n", File.ReadAllText(play.File("LastChess.txt")).Replace("\r", ""));
			}
			// Loading with no file name plays a fresh game.
			using (var play = new Play("--scene", "2", "--load"))
			{
				// The scene is reloaded and loadFileName is set before the first move.
				play.Do("scene 2", "set \"Board\" Board loadFileName \"\"");
				Move(play, "2e", "4e");
				Assert.Equal(1, Board.instance.turnCount);
			}
		}
	}
}

namespace Tests
{
	/// <summary>
	/// Checks the quit banner in the lobby (scene 1) and in the game (scene 2), the game's camera
	/// views and the AI debug view.
	/// </summary>
	public class ClassicScreenTests
	{
		[Fact]
		public void EscapeOpensTheQuitBannersAndTheirButtonsAct()
		{
			using (var play = new Play("--scene", "1"))
			{
				// In the lobby each Escape toggles the banner. No closes it, and Yes requests quit
				// with no exception logged.
				play.Do("wait 2", "key Escape", "wait 0.1");
				Assert.True(GUIRoot.instance.isQuitShowing);
				Assert.True(Play.Find("QuitBanner").activeSelf);
				play.Do("wait 0.5", "key Escape", "wait 0.1");
				Assert.False(Play.Find("QuitBanner").activeSelf);
				play.Do("key Escape", "wait 0.1");
				Assert.True(Play.Find("QuitBanner").activeSelf);
				play.Do("tap \"No\"");
				Assert.False(Play.Find("QuitBanner").activeSelf);
				play.Do("key Escape", "wait 0.5", "tap \"Yes\"");
				Assert.True(Engine.QuitRequested);
				Assert.DoesNotContain("exception", play.Log);
			}
			GlobalDictionary.classicMode = true;
			GlobalDictionary.blackAIMode = false;
			using (var play = new Play("--scene", "2"))
			{
				// In the game, Restart shows an interstitial ad, reloads level 2 and closes the
				// banner. Lobby loads level 1, where a LobbyManager exists.
				play.Do("wait 3", "key Escape", "wait 0.5", "tap \"Restart\"", "wait 0.1");
				Assert.Contains("Ad: interstitial shown", play.Log);
				Assert.Equal(2, Application.loadedLevel);
				Assert.False(GUIRoot.instance.isQuitShowing);
				play.Do("wait 1", "key Escape", "wait 0.5", "tap \"Lobby\"", "wait 0.1");
				Assert.Equal(1, Application.loadedLevel);
				Assert.NotNull(Object.FindObjectOfType<LobbyManager>());
				Assert.DoesNotContain("exception", play.Log);
			}
			using (var play = new Play("--scene", "2"))
			{
				play.Do("wait 1", "key Escape", "wait 0.5", "tap \"Exit\"");
				Assert.True(Engine.QuitRequested);
			}
		}

		[Fact]
		public void RotateButtonsStepThroughTheViewsAndTwoPlayersStartAtTheSide()
		{
			GlobalDictionary.classicMode = true;
			GlobalDictionary.blackAIMode = false;
			using (var play = new Play("--scene", "2"))
			{
				var cameraControl = Object.FindObjectOfType<ChessCameraControl>();
				Transform main = Camera.main.transform;
				play.Do("wait 0.5");
				// With two players the camera starts at view 1. RotateCCW steps to view 2 and
				// moves the main camera there, and RotateCW steps back.
				Assert.Equal(1, cameraControl.currentViewIndex);
				Assert.Equal(cameraControl.view[1].transform.position, main.position);
				play.Do("tap \"RotateCCW\"", "wait 1");
				Assert.Equal(2, cameraControl.currentViewIndex);
				Assert.Equal(cameraControl.view[2].transform.position, main.position);
				play.Do("tap \"RotateCW\"", "wait 1");
				Assert.Equal(1, cameraControl.currentViewIndex);
			}
			GlobalDictionary.blackAIMode = true;
			using (var play = new Play("--scene", "2"))
			{
				play.Do("wait 0.5");
				// With black on the computer the camera starts at view 0.
				Assert.Equal(0, Object.FindObjectOfType<ChessCameraControl>().currentViewIndex);
			}
		}

		[Fact]
		public void AIDebugViewShowsSquareValuesAndTestsTheComputersMove()
		{
			GlobalDictionary.classicMode = true;
			GlobalDictionary.whiteAIMode = false;
			GlobalDictionary.blackAIMode = true;
			GlobalDictionary.aiLevel = 1;
			using (var play = new Play("--scene", "2"))
			{
				// With the debug view on, value boxes are tinted at alpha 0.3: the one on block
				// [2, 2] blue and the one on block [5, 2] red.
				play.Do("set \"GlobalDictionary\" GlobalDictionary showAIDebug true", "wait 0.2");
				Board board = Board.instance;
				Renderer attacked = board.blocks[2][2].transform.Find("Value Box").renderer;
				Assert.Equal(new Color(0, 0, 1, 0.3f), attacked.material.GetColor("_Color"));
				Renderer blackSide = board.blocks[5][2].transform.Find("Value Box").renderer;
				Assert.Equal(new Color(1, 0, 0, 0.3f), blackSide.material.GetColor("_Color"));
				// e2 to e4 makes the computer log its "TestMoving : BEFORE" step and reply, which
				// brings the count to 2.
				play.Do("tap \"Block [1, 4]\"", "wait 1.5", "tap \"Block [3, 4]\"", "wait 10");
				Assert.Contains("TestMoving : BEFORE", play.Log);
				Assert.Equal(2, board.turnCount);
			}
		}
	}
}
