/*
 * Drives each HUI control and tool through the host console in the lobby scene, each test in a
 * fresh Play from Lobby. Components are added with add, filled with set, and given frames with
 * wait before the asserts. Input goes in as taps, holds, drags and keys at pixel positions worked
 * out from a 1280 by 720 screen whose centre, 640 360, is the GUI origin.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The HUI controls and the tools, placed from the console in the lobby, which has the GUI root.
	public class HuiTests
	{
		static Play Lobby() { Play play = new Play("--scene", "1"); play.Do("wait 0.2"); return play; }

		// A button image at the centre of the GUI, 100 by 60 pixels.
		static string[] Image(string name)
		{
			// The scale gives the image a 100 by 60 extent, so a tap within 50 pixels sideways and
			// 30 up or down of its position hits it.
			return new[] { "add \"" + name + "\" MeshRenderer", "set \"" + name + "\" Transform localScale 100 60 1" };
		}

		[Fact]
		public void AtlasIsPackedWrittenAndReadBackAsUVs()
		{
			using (var play = Lobby())
			{
				// makeNow is set only after the other fields are in and a frame has passed, and
				// the atlas.png and atlas.txt read below come from the play's data folder.
				play.Do("add \"Atlas\" AtlasMaker", "set \"Atlas\" AtlasMaker textures Logo0, Logo1", "set \"Atlas\" AtlasMaker newFileName atlas", "wait 0.1", "set \"Atlas\" AtlasMaker makeNow true", "wait 0.1");
				byte[] png = File.ReadAllBytes(play.File("atlas.png"));
				Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, png.Take(4));
				string[] lines = File.ReadAllLines(play.File("atlas.txt"));
				// There is one line per packed texture, in the order given, so Logo1 is the second
				// line and its data starts with its 64 by 64 size.
				Assert.Equal(2, lines.Length);
				Assert.StartsWith("Logo1[:::]64 64 ", lines[1]);
				Rect[] rects = Play.Get<AtlasMaker>("Atlas").newRects;
				// The second rect's centre lying outside the first shows the two textures were not
				// packed over each other.
				Assert.False(rects[0].Contains(rects[1].center));

				play.Do("add \"Quad\" HUISetUV", "set \"Quad\" HUISetUV meshName Logo1", "set \"Quad\" HUISetUV baseFile atlas.txt", "wait 0.1");
				Vector3 size;
				// The separator is five characters long, so adding 5 leaves only the numbers after
				// it for GetUV.
				Vector2[] uv = HUISetUV.GetUV(lines[1].Substring(lines[1].IndexOf("[:::]") + 5), out size);
				Assert.Equal(new Vector3(64, 64, 1), Play.Find("Quad").transform.localScale);
				Assert.Equal(uv, Play.Find("Quad").GetComponent<MeshFilter>().mesh.uv);
				// uv[0] must sit at Logo1's rect x and y, and uv[1] at the opposite corner, xMax
				// and yMax.
				Assert.Equal(new Vector2(rects[1].x, rects[1].y), uv[0]);
				Assert.Equal(new Vector2(rects[1].xMax, rects[1].yMax), uv[1]);

				// Without a base file, the given uvData sets the quad.
				play.Do("add \"Fixed\" HUISetUV", "set \"Fixed\" HUISetUV uvData \"32 16 0 0 0.5 0.25\"", "wait 0.1");
				// The first two uvData numbers, 32 and 16, become the quad's scale, with z kept at
				// 1.
				Assert.Equal(new Vector3(32, 16, 1), Play.Find("Fixed").transform.localScale);
			}
		}

		/// <summary>
		/// Both capture tools are checked the same way, each in a fresh play: six child cameras
		/// once built, then one PNG per face after write is set.
		/// </summary>
		[Fact]
		public void CubeCapturesSaveSixFaces()
		{
			foreach (string tool in new[] { "CubeCapture", "Environmental" })
				using (var play = Lobby())
				{
					play.Do("add \"Rig\" " + tool, "set \"Rig\" " + tool + " resolution 16", "wait 0.1");
					Assert.Equal(6, Play.Find("Rig").GetComponentsInChildren<Camera>().Length);
					play.Do("set \"Rig\" " + tool + " write true", "wait 0.1");
					foreach (string face in new[] { "Forward", "Backward", "Left", "Right", "Top", "Bottom" })
						Assert.True(File.Exists(play.File(face + " View.png")), face);
				}
		}

		[Fact]
		public void ButtonsClickByTouchAndKey()
		{
			using (var play = Lobby())
			{
				play.Do(Image("BImg"));
				play.Do("add \"B\" HUIButton", "set \"B\" HUIButton buttonImg \"BImg\"", "set \"B\" HUIButton assignedKey Space", "wait 0.1");
				var button = Play.Get<HUIButton>("B");
				// 640 360 is BImg's centre, so this tap clicks; 100 100 lies far outside its 100
				// by 60 extent and adds no click.
				play.Do("tap 640 360");
				Assert.Equal(1, button.clickCount);
				// The expression is true only if two calls in a row both report the click, so it
				// holds when reading a click uses it up.
				Assert.False(button.IsClicked() && button.IsClicked());
				play.Do("tap 100 100");
				Assert.Equal(1, button.clickCount);
				play.Do("key Space");
				Assert.Equal(2, button.pressCount);
				Assert.Equal(2, button.releaseCount);

				play.Do(Image("SImg"));
				play.Do("set \"SImg\" Transform localPosition 300 0 0", "add \"S\" HUIOnOffSwitch", "set \"S\" HUIOnOffSwitch buttonImg \"SImg\"", "wait 0.1");
				// SImg sits 300 pixels right of centre, so 940 360 hits the switch, and each tap
				// toggles its pressed state.
				play.Do("tap 940 360");
				Assert.True(Play.Get<HUIOnOffSwitch>("S").IsPressed());
				play.Do("tap 940 360");
				Assert.False(Play.Get<HUIOnOffSwitch>("S").IsPressed());

				play.Do(Image("TImg"));
				play.Do("set \"TImg\" Transform localPosition -300 0 0", "add \"Label\" GUIText", "add \"T\" HUITextButton", "set \"T\" HUITextButton buttonImg \"TImg\"",
					"set \"T\" HUITextButton uiText \"Label\"", "set \"T\" HUITextButton text Go", "set \"T\" HUITextButton pressedColor 1 0 0 1", "wait 0.1");
				GUIText label = Play.Get<GUIText>("Label");
				Assert.Equal("Go", label.text);
				// TImg sits 300 pixels left of centre, at 340 360 on screen, so this hold hits it
				// and counts one click.
				play.Do("hold 340 360 0.2");
				Assert.Equal(new Color(0, 0, 0, 0), label.color);
				Assert.Equal(1, Play.Get<HUITextButton>("T").clickCount);
			}
		}

		[Fact]
		public void CoolDownButtonWaitsItsFrames()
		{
			using (var play = Lobby())
			{
				play.Do(Image("CImg"));
				play.Do("add \"F0\" MeshRenderer", "add \"F1\" MeshRenderer", "add \"C\" HUISimpleCoolDownButton", "set \"C\" HUISimpleCoolDownButton buttonImg \"CImg\"",
					"set \"C\" HUISimpleCoolDownButton coolUpAnimation \"F0\", \"F1\"", "set \"C\" HUISimpleCoolDownButton coolTime 1", "wait 0.1");
				var button = Play.Get<HUISimpleCoolDownButton>("C");
				Assert.Equal(0.5f, button.timeSlice);
				play.Do("tap 640 360", "wait 0.1");
				// IsPressed reports the tap once, the next call reads false, and the button stays
				// inactive while it cools.
				Assert.True(button.IsPressed());
				Assert.False(button.IsPressed());
				Assert.False(button.IsActive());
				play.Do("wait 0.5");
				// About 0.6 seconds into the cooldown the first 0.5-second slice has passed, so F1
				// shows and F0 is hidden.
				Assert.True(Play.Find("F1").activeSelf);
				Assert.False(Play.Find("F0").activeSelf);
				play.Do("wait 0.6");
				// After about 1.2 seconds the full second is over: the button is active again and
				// F0 is back.
				Assert.True(button.IsActive());
				Assert.True(Play.Find("F0").activeSelf);
			}
		}

		[Fact]
		public void GaugeSlideBarDigitsAndCounters()
		{
			using (var play = Lobby())
			{
				play.Do("add \"Fill\" MeshRenderer", "add \"Smooth\" MeshRenderer", "add \"G\" HUIGuageHorizontal", "set \"G\" HUIGuageHorizontal guageTarget \"Fill\"",
					"set \"G\" HUIGuageHorizontal guageSmoothTarget \"Smooth\"", "wait 0.1", "set \"G\" HUIGuageHorizontal guage 0.25", "wait 0.1");
				// A gauge of 0.25 shifts the fill texture by 1 - 0.25 = 0.75 along x, while the
				// smooth target still lags between 0 and that offset until it catches up.
				Assert.Equal(new Vector2(0.75f, 0), Play.Find("Fill").renderer.material.GetTextureOffset("_MainTex"));
				float smooth = Play.Find("Smooth").renderer.material.GetTextureOffset("_MainTex").x;
				Assert.InRange(smooth, 0.01f, 0.74f);
				play.Do("wait 2");
				Assert.InRange(Play.Find("Smooth").renderer.material.GetTextureOffset("_MainTex").x, 0.7f, 0.75f);
				// Disabling and re-enabling must leave the gauge working: 0.5 gives an offset of 1
				// - 0.5 = 0.5.
				play.Do("set \"G\" HUIGuageHorizontal enabled false", "wait 0.2", "set \"G\" HUIGuageHorizontal enabled true", "set \"G\" HUIGuageHorizontal guage 0.5", "wait 0.1");
				Assert.Equal(new Vector2(0.5f, 0), Play.Find("Fill").renderer.material.GetTextureOffset("_MainTex"));

				play.Do("add \"Tip\" HUISetUV", "set \"Tip\" Transform localPosition 100 -200 0", "add \"BarFill\" HUISetUV", "set \"BarFill\" Transform localScale 200 20 1",
					"add \"BarGauge\" MeshRenderer", "add \"Bar\" HUISlideBar", "set \"Bar\" HUISlideBar endTip \"Tip\"", "set \"Bar\" HUISlideBar guageFill \"BarFill\"",
					"set \"Bar\" HUISlideBar guage \"G\"", "set \"Bar\" HUISlideBar value 1", "set \"BarFill\" HUISetUV doNotUpdateScale true", "set \"Tip\" HUISetUV doNotUpdateScale true");
				// Turning Bar off and on runs its enable handling again now that all the fields
				// above are set.
				Play.Find("Bar").SetActive(false);
				Play.Find("Bar").SetActive(true);
				// Tip starts 100 right of and 200 below centre, screen 740 160, at value 1;
				// dragging it 100 pixels left to the centre line is half of the 200-wide fill, so
				// value ends near 0.5 and the tip at world x 0.
				play.Do("wait 0.1", "drag 740 160 640 160", "wait 0.1");
				var bar = Play.Get<HUISlideBar>("Bar");
				Assert.InRange(bar.value, 0.45f, 0.55f);
				Assert.Equal(0f, Play.Find("Tip").transform.position.x, 3);

				for (int i = 0; i < 10; i++) play.Do("add \"N" + i + "\" MeshRenderer");
				play.Do("add \"D\" HUIDigit", "set \"D\" HUIDigit number " + string.Join(", ", Enumerable.Range(0, 10).Select(i => "N" + i)), "set \"D\" HUIDigit speed 4", "wait 0.1");
				Assert.True(Play.Find("N0").activeSelf);
				Assert.False(Play.Find("N3").activeSelf);
				// Show makes the new digit visible at once; within half a second the old one is
				// hidden and D has turned to within 15 degrees of the new face.
				play.Do("call \"D\" HUIDigit Show 3");
				Assert.True(Play.Find("N3").activeSelf);
				play.Do("wait 0.5");
				Assert.False(Play.Find("N0").activeSelf);
				Assert.True(Quaternion.Angle(Play.Find("D").transform.rotation, Play.Find("N3").transform.rotation) < 15);
				// A flip cut short by the next one still hides its old digit.
				play.Do("call \"D\" HUIDigit Show 5", "call \"D\" HUIDigit Show 7", "wait 0.5");
				// Only N7 may stay visible, so the cut-short flip to 5 and the old 3 are both
				// hidden.
				Assert.Equal(new[] { "N7" }, Enumerable.Range(0, 10).Select(i => "N" + i).Where(n => Play.Find(n).activeSelf));

				play.Do("add \"Counter\" DigitCounter", "set \"Counter\" DigitCounter digit " + string.Join(", ", Enumerable.Range(0, 10).Select(i => "N" + i)), "wait 0.1");
				Play.Get<DigitCounter>("Counter").SetNumber(42);
				Transform anchor = Play.Find("Counter").transform.Find("Anchor");
				// SetNumber(42) puts one clone per digit under the Anchor child, tens first: N4
				// then N2.
				Assert.Equal(new[] { "N4(Clone)", "N2(Clone)" }, anchor.Cast<Transform>().Select(t => t.name));
			}
		}

		[Fact]
		public void TransformSwitchAndWheelMoveBetweenPoses()
		{
			using (var play = Lobby())
			{
				play.Do("add \"OnPose\" Transform", "set \"OnPose\" Transform localPosition 0 5 0", "add \"OffPose\" Transform", "set \"OffPose\" Transform localPosition 0 -5 0",
					"add \"Panel\" TransformSwitch", "set \"Panel\" TransformSwitch on \"OnPose\"", "set \"Panel\" TransformSwitch off \"OffPose\"", "wait 0.1");
				Transform panel = Play.Find("Panel").transform;
				// Early on the panel is still near the off pose at y -5; three seconds later it
				// has reached the on pose exactly.
				Assert.True(panel.position.y < -4);
				play.Do("wait 3");
				Assert.Equal(new Vector3(0, 5, 0), panel.position);
				// Under a turned parent the poses are still reached in the world.
				play.Do("add \"Pivot\" Transform", "set \"Pivot\" Transform localEulerAngles 0 0 90", "add \"Turned\" TransformSwitch", "set \"Turned\" Transform parent \"Pivot\"",
					"set \"Turned\" TransformSwitch on \"OnPose\"", "set \"Turned\" TransformSwitch off \"OffPose\"", "wait 3");
				Transform turned = Play.Find("Turned").transform;
				Assert.True(Vector3.Distance(new Vector3(0, 5, 0), turned.position) < 0.01f);
				Assert.True(Quaternion.Angle(Quaternion.identity, turned.rotation) < 0.1f);

				play.Do("add \"W0\" Transform", "add \"W1\" Transform", "set \"W1\" Transform localPosition 10 0 0", "add \"W2\" Transform", "set \"W2\" Transform localPosition 20 0 0",
					"add \"Wheel\" TransformWheel", "set \"Wheel\" TransformWheel transforms \"W0\", \"W1\", \"W2\"", "wait 0.1",
					"set \"Wheel\" TransformWheel targetIndex 1", "set \"Wheel\" TransformWheel havingTarget true", "wait 5");
				// Aiming the wheel at index 1 moves every transform one slot: W0 ends where W1
				// stood at x 10, and W2 where W0 stood at x 0.
				Assert.Equal(1, Play.Get<TransformWheel>("Wheel").currentIndex);
				Assert.Equal(10f, Play.Find("W0").transform.position.x, 1);
				Assert.Equal(0f, Play.Find("W2").transform.position.x, 1);
			}
		}
	
		[Fact]
		public void TouchButtonsJoystickAndDragTrail()
		{
			using (var play = Lobby())
			{
				play.Do("add \"Up\" GUITexture", "set \"Up\" Transform localPosition 0.5 0.5 0", "set \"Up\" Transform localScale 0.2 0.1 1", "add \"Down\" GUITexture",
					"add \"TB\" TouchButton", "set \"TB\" TouchButton buttonImg \"Up\"", "set \"TB\" TouchButton pressedImg \"Down\"", "wait 0.1");
				var button = Play.Get<TouchButton>("TB");
				// Width 0.2 × 1280 = 256 and height 0.1 × 720 = 72; the corner is the centre 640
				// 360 less half of each, giving 512 324.
				Assert.Equal(new Rect(512, 324, 256, 72), button.buttonRect);
				play.Do("tap 640 360");
				Assert.Equal(1, button.pressCount);
				Assert.Equal(1, button.releaseCount);
				Assert.True(Play.Find("Up").activeSelf);
				play.Do("press 640 360", "wait 0.1", "release");
				Assert.Equal(2, button.pressCount);
				Assert.Equal(2, button.releaseCount);

				play.Do("add \"GUp\" GUITexture", "set \"GUp\" Transform localPosition 0.2 0.5 0", "set \"GUp\" Transform localScale 0.1 0.1 1", "add \"GDown\" GUITexture",
					"add \"GB\" GuagedTouchButton", "set \"GB\" GuagedTouchButton buttonImg \"GUp\"", "set \"GB\" GuagedTouchButton pressedImg \"GDown\"",
					"set \"GB\" GuagedTouchButton guagingImg Cover", "wait 0.1", "set \"GB\" GuagedTouchButton guage 0.5", "tap 256 360");
				var gauged = Play.Get<GuagedTouchButton>("GB");
				// At a gauge of 0.5 the tap is refused and GUp is hidden; a full gauge of 1 lets
				// the next tap count.
				Assert.Equal(0, gauged.pressCount);
				Assert.False(Play.Find("GUp").activeSelf);
				play.Do("set \"GB\" GuagedTouchButton guage 1", "tap 256 360");
				Assert.Equal(1, gauged.pressCount);

				play.Do("add \"Anchor\" GUITexture", "add \"Stick\" GUITexture", "add \"Joy\" TouchJoystick", "set \"Joy\" TouchJoystick touchArea 0 0 0.5 1",
					"set \"Joy\" TouchJoystick anchor \"Anchor\"", "set \"Joy\" TouchJoystick joyStick \"Stick\"", "set \"Joy\" TouchJoystick anchorWidth 0.2",
					"set \"Joy\" TouchJoystick anchorHeight 0.2", "set \"Joy\" TouchJoystick defaultAnchorX 0.15", "set \"Joy\" TouchJoystick defaultAnchorY 0.3", "wait 0.1");
				var joy = Play.Get<TouchJoystick>("Joy");
				// From 200 to 328 is 128 pixels, 0.1 of the 1280 width and half the 0.2 anchor
				// width, giving x 0.5 with no vertical part.
				play.Do("press 200 300", "press 328 300");
				Assert.Equal(0.5f, joy.x, 3);
				Assert.Equal(0f, joy.y, 3);
				Assert.Equal(0.15f + 0.05f, Play.Find("Stick").transform.position.x, 3);
				play.Do("release");
				Assert.Equal(0f, joy.strength);
				Assert.Equal(0.15f, Play.Find("Anchor").transform.position.x, 3);
				// The left arrow key pushes the joystick fully left with no touch at all.
				Input.SetKey(KeyCode.LeftArrow, true);
				play.Do("wait 0.1");
				Assert.Equal(-1f, joy.x);
				Input.SetKey(KeyCode.LeftArrow, false);

				play.Do("add \"Spark\" TrailRenderer", "add \"DT\" DragTrail", "set \"DT\" DragTrail orthoCamera \"GUI Camera\"", "set \"DT\" DragTrail trailEffet \"Spark\"", "wait 0.1");
				// Dragging 200 pixels right of centre through the GUI Camera puts the trail clone
				// at x 200, and release destroys it.
				play.Do("press 640 360", "press 840 360");
				var trail = Play.Get<DragTrail>("DT");
				Assert.Equal("Spark(Clone)", trail.trail.name);
				Assert.Equal(200f, trail.trail.transform.position.x, 1);
				play.Do("release");
				Assert.Null(GameObject.Find("Spark(Clone)"));
			}
		}
	}
}
