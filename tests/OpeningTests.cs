/*
 * Drives the title, showcase, options, music and boot scenes, each through a fresh Play, and
 * checks the state left after game time passes. Taps, holds and keys go through the host console,
 * while some steps call components or Engine.Frame directly to sample state frame by frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OpeningTests
	{
		[Fact]
		public void TitleFliesAlongThePathOnATapAndLoadsThePlay()
		{
			using (var play = new Play("--scene", "Title"))
			{
				// The path idles until the first tap, then starts from its first node's camera,
				// fades the title out and disables it; the play level, 2, loads within eight
				// seconds.
				var path = Object.FindObjectOfType<CameraWorkPath>();
				GUITexture title = Play.Find("TitleText").guiTexture;
				play.Do("wait 1");
				Assert.False(path.isPlaying);
				play.Do("tap 640 360");
				Assert.True(path.isPlaying);
				Assert.Equal(path.pathNode[0].cameraSetting.transform.position, Camera.main.transform.position);
				play.Do("wait 0.5");
				Assert.True(title.color.a < 1f);
				play.Do("wait 1");
				Assert.False(title.enabled);
				play.Until(() => Application.loadedLevel == 2, 8);
			}
			using (var play = new Play("--scene", "Title"))
			{
				// Left alone for 5.5 seconds the path starts on its own, and a tap during it loads
				// level 2 at once.
				play.Do("wait 5.5");
				Assert.True(Object.FindObjectOfType<CameraWorkPath>().isPlaying);
				play.Do("tap 640 360");
				Assert.Equal(2, Application.loadedLevel);
			}
		}

		[Fact]
		public void ShowcaseMorphsRandomPiecesAndTheLogosFlicker()
		{
			using (var play = new Play("--scene", "1"))
			{
				ChessMorph[] morphs = Object.FindObjectsOfType<ChessMorph>();
				Assert.Equal(32, morphs.Length);
				play.Do("wait 1");
				GUITexture[] logos = Play.Get<LogoAnimator>("LogoAnimator").logos;
				// The logos cross-fade, so their alphas sum to at most 1, with a small margin for
				// float error.
				Assert.True(logos.Sum(l => l.color.a) <= 1.0001f);
				play.Do("wait 2.5");
				// At 3.5 seconds, four pieces are champions with their champion objects shown, and
				// only the first logo is visible.
				Assert.Equal(4, morphs.Count(m => m.state == ChessMorph.MorphState.CHAMPION));
				Assert.All(morphs.Where(m => m.state == ChessMorph.MorphState.CHAMPION), m => Assert.True(m.champion.activeSelf));
				Assert.Equal(new[] { 1f, 0f, 0f }, logos.Select(l => l.color.a));
				play.Until(() => morphs.All(m => m.state == ChessMorph.MorphState.PIECE), 3);
				// A tap moves to phase 2, whose four champions then stay.
				play.Do("tap 640 680");
				// The four champions of phase 2 must appear within two seconds and keep that state
				// four seconds on.
				play.Until(() => morphs.Count(m => m.state == ChessMorph.MorphState.CHAMPION) == 4, 2);
				ChessMorph[] shown = morphs.Where(m => m.state == ChessMorph.MorphState.CHAMPION).ToArray();
				play.Do("wait 4");
				Assert.All(shown, m => Assert.Equal(ChessMorph.MorphState.CHAMPION, m.state));
			}
		}

		[Fact]
		public void OptionsTurnMusicAndSoundOffAndTheChoiceIsKept()
		{
			// Set before the play starts so the scene already sees it when it loads.
			OptionManager.loadInitialData = true;
			string data;
			using (var play = new Play("--scene", "1"))
			{
				data = play.File("");
				var options = Play.Get<OptionManager>("Options");
				play.Do("wait 0.5");
				Assert.False(options.board.activeSelf);
				play.Do("hold \"Option\" 0.2");
				// Right after the hold the rotator reads -1440; a frame later it has turned on
				// from there and the board is open.
				Assert.Equal(-1440f, options.optionRotator.rotation.z);
				play.Do("wait 0.1");
				Assert.True(options.optionRotator.rotation.z > -1440f);
				Assert.True(options.board.activeSelf);
				play.Do("tap \"BGM\"", "tap \"SFX\"", "wait 0.2");
				// Tapping BGM and SFX zeroes both volumes, down to the jukebox speaker and the GUI
				// audio; a second BGM tap restores 0.5.
				Assert.Equal(0f, GlobalDictionary.bgmVolume);
				Assert.Equal(0f, GlobalDictionary.sfxVolume);
				Assert.False(options.bgmButton.isSelected);
				Assert.Equal(0f, GlobalDictionary.instance.jukeBox.currentSpeaker.volume);
				Assert.Equal(0f, GUIRoot.instance.audio.volume);
				play.Do("tap \"BGM\"", "wait 0.2");
				Assert.Equal(0.5f, GlobalDictionary.bgmVolume);
				play.Do("tap \"Option\"", "wait 0.1");
				Assert.False(options.board.activeSelf);
				// Closing the board stores BGM on as 1 and SFX off as 0, also in PlayerPrefs.txt
				// in the data folder.
				Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
				Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
				Assert.Contains("SFX=0", System.IO.File.ReadAllText(System.IO.Path.Combine(data, "PlayerPrefs.txt")));
			}
		}

		[Fact]
		public void JukeBoxCrossFadesBetweenTracksAndStops()
		{
			using (var play = new Play("--scene", "1"))
			{
				JukeBox jukeBox = GlobalDictionary.instance.jukeBox;
				play.Do("wait 0.5");
				Assert.Equal("Opening BGM", jukeBox.speakerB.clip.name);
				Assert.True(jukeBox.speakerB.isPlaying);
				// Half a second in, speakerB is still fading in the opening track; a second later
				// it is current at full BGM volume.
				Assert.True(jukeBox.speakerB.volume > 0 && jukeBox.speakerB.volume < GlobalDictionary.bgmVolume);
				play.Do("wait 1");
				Assert.Same(jukeBox.speakerB, jukeBox.currentSpeaker);
				Assert.Equal(GlobalDictionary.bgmVolume, jukeBox.speakerB.volume);
				jukeBox.PlayBattleBGM();
				play.Do("wait 1.5");
				// The battle track crosses over to speakerA and stops speakerB.
				Assert.Same(jukeBox.speakerA, jukeBox.currentSpeaker);
				Assert.Equal("Battle BGM", jukeBox.speakerA.clip.name);
				Assert.False(jukeBox.speakerB.isPlaying);
				jukeBox.StopBGM();
				// Twenty single frames sample speakerA's volume; sorting descending must leave the
				// order unchanged, so the volume never rises while it fades below full.
				float[] fade = Enumerable.Range(0, 20).Select(i => { Engine.Frame(); return jukeBox.speakerA.volume; }).ToArray();
				Assert.Equal(fade.OrderByDescending(v => v), fade);
				Assert.True(fade[19] < GlobalDictionary.bgmVolume);
				play.Do("wait 1");
				Assert.False(jukeBox.speakerA.isPlaying || jukeBox.speakerB.isPlaying);
			}
		}

		[Fact]
		public void BootHelpersLoadTheOpeningSetTheDisplayAndQuitOnEscape()
		{
			using (var play = new Play("--scene", "2"))
			{
				// From scene 2, ObbHandler loads level 1, named 01 Opening.
				play.Do("add \"Obb\" ObbHandler", "wait 0.1");
				Assert.Equal(1, Application.loadedLevel);
				Assert.Equal("01 Opening", Application.loadedLevelName);

				play.Do("add \"Display\" DisplayManager", "set \"Display\" DisplayManager screenChangeMonitor true", "wait 0.1");
				var display = Play.Get<DisplayManager>("Display");
				// DisplayManager keeps the screen awake and reads a width of 1280; with
				// screenChangeMonitor on it notices the change to 1024, and its instance outlives
				// the scene load.
				Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
				Assert.Equal(1280, display.width);
				Screen.SetResolution(1024, 576, true);
				play.Do("wait 0.1");
				Assert.True(display.screenChanged);
				Assert.Equal(1024, display.width);
				play.Do("scene 1");
				Assert.Same(display, DisplayManager.instance);

				play.Do("add \"Killer\" KillApp", "key Escape");
				Assert.True(Engine.QuitRequested);
			}
		}
	}
}
