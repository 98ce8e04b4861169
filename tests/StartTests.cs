/*
 * Checks the start of a game across the boot, lobby and play scenes, each test in its own Play.
 * Statics such as ChessSetting.isInitiated and the GlobalDictionary modes are set before a play is
 * made, so the scene starts from them.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void BootLowersTheResolutionShowsItsTargetAndLoadsTheLobby()
		{
			// Cleared so the boot scene runs its first-time setup again; a Play without arguments
			// opens level 0.
			ChessSetting.isInitiated = false;
			using (var play = new Play())
			{
				Assert.False(Play.Find("Logo").activeSelf);
				play.Do("wait 0.5");
				// Within half a second the boot lowers the resolution to 1024 by 576 and shows the
				// logo; two seconds later level 1, the lobby, is loaded.
				Assert.Equal(1024, Screen.width);
				Assert.Equal(576, Screen.height);
				Assert.True(Play.Find("Logo").activeSelf);
				Assert.Equal(0, Application.loadedLevel);
				play.Do("wait 2");
				Assert.Equal(1, Application.loadedLevel);
			}
		}

		[Fact]
		public void LobbyTwoPlayersForcesClassicAndStartLoadsThePlay()
		{
			using (var play = new Play("--scene", "1"))
			{
				play.Do("wait 0.2", "tap \"Hard\"", "wait 0.1");
				// Hard sets AI level 2 in battle mode with black played by the AI; 2P then
				// switches to classic two-player with no AI and deselects battle and hard.
				Assert.Equal(2, GlobalDictionary.aiLevel);
				Assert.False(GlobalDictionary.classicMode);
				Assert.True(GlobalDictionary.blackAIMode);

				play.Do("tap \"2P\"", "wait 0.1");
				var lobby = Play.Get<LobbyManager>("Lobby");
				Assert.True(lobby.classicButton.isSelected);
				Assert.False(lobby.battleButton.isSelected);
				Assert.False(lobby.hardButton.isSelected);
				Assert.Equal(LobbyManager.PlayMode.CLASSIC_2P, lobby.mode);
				Assert.True(GlobalDictionary.classicMode);
				Assert.False(GlobalDictionary.blackAIMode);

				Vector3 sword = Play.Find("Sword").transform.position;
				play.Do("tap \"Start\"", "wait 1");
				// Start first slides the sword left while the lobby stays loaded, then loads the
				// play level with its board.
				Assert.True(Play.Find("Sword").transform.position.x < sword.x);
				Assert.Equal(1, Application.loadedLevel);
				play.Do("wait 2.5");
				Assert.Equal(2, Application.loadedLevel);
				Assert.NotNull(Play.Find("Board").GetComponent<Board>());
				// A copy the engine builds outside the scene leaves the live dictionary in place.
				System.Activator.CreateInstance(typeof(GlobalDictionary), true);
				Assert.Same(Play.Get<GlobalDictionary>("GlobalDictionary"), GlobalDictionary.instance);
			}
		}

		[Fact]
		public void FirstMoveTakesThePawnTwoSquaresAndPassesTheTurn()
		{
			GlobalDictionary.classicMode = true;
			GlobalDictionary.whiteAIMode = false;
			GlobalDictionary.blackAIMode = false;
			using (var play = new Play("--scene", "2"))
			{
				play.Do("wait 0.5");
				Board board = Board.instance;
				Assert.Equal(32, board.pieces.Length);
				// Each piece must own the block at its own row and column.
				Assert.All(board.pieces, p => Assert.Same(p, board.blocks[p.Row()][p.Column()].blockOwner));
				Assert.NotNull(board.whites[12].morphControl);

				play.Do("tap \"WHITE_PAWN_4\"", "wait 1.5");
				// Tapping the pawn focuses whites[12]; from row 1 it may move two rows to [3][4]
				// but not three to [4][4].
				Assert.Same(board.whites[12], board.focusedPiece);
				Assert.True(board.blocks[3][4].isMovable);
				Assert.False(board.blocks[4][4].isMovable);
				Assert.True(board.blocks[1][4].whiteSelectEffect.activeSelf);
				Assert.True(board.blocks[3][4].whiteMovableEffect.activeSelf);
				Assert.False(board.blocks[4][4].whiteMovableEffect.activeSelf);
				Assert.Equal(Vector3.zero, Play.Find("WhiteTurnIndicator(Clone)").transform.localPosition);

				play.Do("tap \"Block [3, 4]\"", "wait 5");
				Assert.Equal("4e", board.whites[12].position);
				Assert.Same(board.whites[12], board.blocks[3][4].blockOwner);
				Assert.Null(board.blocks[1][4].blockOwner);
				// After the move the turn passes to black with a count of 1, the white indicator
				// drops to y -100 and black's takes its place.
				Assert.Equal(GlobalDictionary.Kingdom.BLACK, board.turn);
				Assert.Equal(1, board.turnCount);
				Assert.Equal(-100f, Play.Find("WhiteTurnIndicator(Clone)").transform.localPosition.y);
				Assert.Equal(Vector3.zero, Play.Find("BlackTurnIndicator(Clone)").transform.localPosition);
			}
		}
	}
}
