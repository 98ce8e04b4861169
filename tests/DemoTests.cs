/*
 * Drives the effects demo scene only through its OnGUI controls. Click taps a control found by its
 * text in GUI.drawn, Shown joins the texts of GUIText objects named "Name ...", and Spawned joins
 * the names of root-level clones. The tests check that one example is spawned at a time, that
 * browsing wraps at both ends, that the projectile, background and HUD toggles work, and that the
 * settings panel edits the spawned example's component.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Nordarex.PDM;

namespace Tests
{
	public class DemoTests
	{
		// Clicks the OnGUI control that the last frame drew with this text.
		static void Click(Play play, string text, float at = 0.5f)
		{
			Rect r = GUI.drawn.Last(d => d.Value == text).Key;
			// GUI rectangles are measured from the top of the screen and taps from the bottom, so
			// y is flipped. The at argument picks a point across the width, 0.5 being the centre.
			play.Do(string.Format("tap {0} {1}", r.x + r.width * at, Screen.height - (r.y + r.height / 2)));
		}

		static string Shown()
		{
			return string.Join(",", Object.FindObjectsOfType<GUIText>().Where(t => t.name.StartsWith("Name ")).Select(t => t.text));
		}

		static string Spawned()
		{
			return string.Join(",", Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)") && t.parent == null).Select(t => t.name));
		}

		[Fact]
		public void NextBackAndRespawnBrowseTheExamplesOneAtATime()
		{
			using (var play = new Play("--scene", "Effects Demo"))
			{
				play.Do("wait 0.2");
				var demo = Object.FindObjectOfType<PDM_Demo_NEBULA>();
				Assert.Equal("Example 0(Clone)", Spawned());
				Assert.Equal("Example 0", Shown());
				Click(play, "Next");
				Assert.Equal("Example 1(Clone)", Spawned());
				Assert.Equal("Example 1", Shown());
				Assert.Equal(2, demo.PROJECTILES_COUNTER);
				Click(play, "Back");
				Click(play, "Back");
				// Two Backs from Example 1 pass Example 0 and wrap to the last one, Example 23.
				// Next from Example 23 wraps back to Example 0.
				Assert.Equal("Example 23(Clone)", Spawned());
				Assert.Equal("Example 23", Shown());
				Assert.Equal(0, demo.PROJECTILES_COUNTER);
				Click(play, "Respawn");
				Assert.Equal("Example 23(Clone)", Spawned());
				Assert.Equal("Example 23", Shown());
				Click(play, "Next");
				Assert.Equal("Example 0(Clone)", Spawned());

				// Projectiles mode shows Nebula, hides LeafFloor and leaves no root clone, and a
				// second click hides Nebula again.
				Click(play, "Projectiles");
				Assert.True(Play.Find("Nebula").activeSelf);
				Assert.Equal("", Spawned());
				Assert.False(Play.Find("LeafFloor").activeSelf);
				Click(play, "Projectiles");
				Assert.False(Play.Find("Nebula").activeSelf);

				Click(play, "Toggle Background");
				Assert.False(Play.Find("Background").activeSelf);
				Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
				Click(play, "HUD ON");
				Assert.False(demo.HUD_ON);
				// Once the HUD is turned off, the browsing buttons are no longer drawn.
				Assert.DoesNotContain(GUI.drawn, d => d.Value == "Next");
			}
		}

		[Fact]
		public void SettingsPanelReachesTheExamplesComponents()
		{
			using (var play = new Play("--scene", "Effects Demo"))
			{
				play.Do("wait 0.2");
				for (int i = 0; i < 15; i++) Click(play, "Next");
				var attractor = Object.FindObjectsOfType<AttractParticles>().Single();
				Assert.Equal("Example 15(Clone)", attractor.name);
				Click(play, "Add Turbulance");
				Assert.True(attractor.Turbulance);
				play.Do("wait 0.1");
				// The slider is the first control drawn after the "Turb. strength" label. Tapping
				// its middle should give 0.1 + 69.9 × 0.5 = 35.05, checked to 0 decimals.
				Rect slider = GUI.drawn.SkipWhile(d => !d.Value.StartsWith("Turb. strength")).Skip(1).First().Key;
				play.Do(string.Format("tap {0} {1}", slider.x + slider.width * 0.5f, Screen.height - (slider.y + slider.height / 2)), "wait 0.1");
				Assert.Equal(0.1f + 69.9f * 0.5f, attractor.Turbulance_strength, 0);
				Click(play, "Settings");
				Assert.DoesNotContain(GUI.drawn, d => d.Value == "Remove Turbulance");
			}
		}
	}
}
