/*
 * Tests small helper components in scene 2 through console commands. "add" gives a named object a
 * component, "set" writes a member, "call" invokes a method, and "wait" advances time before the
 * assertions. Level sets classic mode before the Play starts. Near compares vectors within 0.001.
 * The checks cover lifetimes, deactivation, relays, particle auto-destruction, motion and aiming,
 * blinking and fading, GUI textures, cameras, and components with no behaviour.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The effect, motion and camera helpers, placed from the console in the play level.
	public class HelperTests
	{
		static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

		static Play Level() { GlobalDictionary.classicMode = true; Play play = new Play("--scene", "2"); play.Do("wait 0.2"); return play; }

		[Fact]
		public void LifetimeAndActivationHelpersKeepTheirTimes()
		{
			using (var play = Level())
			{
				// 0.1 after being added, the start-time helpers have already removed or
				// deactivated their objects. The one given a timeToLive of 1 survives until the
				// next wait passes that time.
				play.Do("add \"Cleaned\" Cleanup", "add \"Doomed\" DestroyAfter", "set \"Doomed\" DestroyAfter timeToLive 1", "add \"Gone\" DestroyOnStart",
					"add \"Sleepy\" DeactiveAfter", "add \"Off\" DeactiveOnStart", "wait 0.1");
				Assert.Null(GameObject.Find("Gone"));
				Assert.Null(GameObject.Find("Cleaned"));
				Assert.False(Play.Find("Off").activeSelf);
				Assert.False(Play.Find("Sleepy").activeSelf);
				Assert.NotNull(GameObject.Find("Doomed"));
				play.Do("wait 1");
				Assert.Null(GameObject.Find("Doomed"));

				play.Do("add \"N0\" Transform", "add \"N1\" Transform", "add \"N2\" Transform", "add \"Relay\" Transform");
				// The relay is kept inactive while its component and nodes are set. When switched
				// on it starts with the nodes in place: N1 is the only active node at 0.25 and N0
				// at 0.65.
				Play.Find("Relay").SetActive(false);
				play.Do("add \"Relay\" SimpleRelay", "set \"Relay\" SimpleRelay node \"N0\", \"N1\", \"N2\"");
				Play.Find("Relay").SetActive(true);
				play.Do("wait 0.25");
				Assert.Equal(new[] { false, true, false }, new[] { "N0", "N1", "N2" }.Select(n => Play.Find(n).activeSelf));
				play.Do("wait 0.4");
				Assert.Equal(new[] { true, false, false }, new[] { "N0", "N1", "N2" }.Select(n => Play.Find(n).activeSelf));

				// The auto-destruct parent outlives its own 0.5 duration while the looping child
				// plays. It is removed within 0.6 of the child being stopped.
				play.Do("add \"Sparks\" CFX_AutoDestructShuriken", "set \"Sparks\" ParticleSystem duration 0.5", "set \"Sparks\" ParticleSystem startLifetime 0.5",
					"add \"Glow\" ParticleSystem", "set \"Glow\" ParticleSystem loop true", "set \"Glow\" Transform parent \"Sparks\"", "wait 1.6");
				Assert.NotNull(GameObject.Find("Sparks"));
				play.Do("call \"Glow\" ParticleSystem Stop", "wait 0.6");
				Assert.Null(GameObject.Find("Sparks"));

				GameObject after = Play.Find("Board");
				play.Do("add \"Flag\" Transform", "add \"Anim\" Animation");
				Animation anim = Play.Find("Anim").animation;
				anim.AddClip(new AnimationClip("Wave", 1f), "Wave");
				// With a 1-second clip, the target is still active at 0.5 and inactive by 1.2.
				play.Do("set \"Anim\" Animation clip Wave", "add \"Anim\" SetActiveAfterAnimationPlaying", "set \"Anim\" SetActiveAfterAnimationPlaying deactiveTarget \"Flag\"", "wait 0.5");
				Assert.True(Play.Find("Flag").activeSelf);
				play.Do("wait 0.7");
				Assert.False(Play.Find("Flag").activeSelf);
			}
		}

		[Fact]
		public void MotionHelpersMoveAndAim()
		{
			using (var play = Level())
			{
				play.Do("add \"Target\" Transform", "set \"Target\" Transform localPosition 10 0 0", "add \"Other\" Transform", "set \"Other\" Transform localPosition 0 0 10",
					"add \"Follower\" FollowSmooth", "set \"Follower\" FollowSmooth target \"Target\"", "add \"Looker\" LookAt", "set \"Looker\" LookAt target \"Target\"",
					"add \"Between\" LookBetween", "set \"Between\" LookBetween target1 \"Target\"", "set \"Between\" LookBetween target2 \"Other\"",
					"add \"Synch\" RotationSynch", "set \"Synch\" RotationSynch target \"Looker\"", "add \"Spinner\" SimpleRotator", "set \"Spinner\" SimpleRotator initialAngularVelocity 0 90 0",
					"add \"Gear\" SimpleRotation", "set \"Gear\" SimpleRotation rotation 0 0 45", "wait 1");
				// After 1 the follower has moved most of the way toward the target at x 10. The
				// between-looker faces the normalized sum of its two targets' directions, (1, 0,
				// 1).
				Assert.InRange(Play.Find("Follower").transform.position.x, 8f, 10f);
				Near(Vector3.right, Play.Find("Looker").transform.forward);
				Near(new Vector3(1, 0, 1).normalized, Play.Find("Between").transform.forward);
				Assert.True(Play.Find("Looker").transform.rotation == Play.Find("Synch").transform.rotation);
				// Spinner's angular velocity of 90 around y gives 90 degrees after 1, and Gear
				// shows its set 45 degrees around z.
				Assert.Equal(90f, Play.Find("Spinner").transform.eulerAngles.y, 0);
				Assert.Equal(45f, Play.Find("Gear").transform.eulerAngles.z, 0);

				play.Do("add \"Aim\" Transform", "set \"Aim\" Transform localPosition 0 0 5", "add \"Aim\" LookAtPosition", "set \"Aim\" LookAtPosition target 0 0 10", "wait 0.1");
				Near(Vector3.forward, Play.Find("Aim").transform.forward);

				play.Do("add \"Fixed\" PositionFixer", "set \"Fixed\" PositionFixer y false", "add \"Soft\" MoveAttenuation", "set \"Soft\" MoveAttenuation x false", "wait 0.1",
					"set \"Fixed\" Transform localPosition 3 4 5", "set \"Soft\" Transform localPosition 4 4 0", "wait 0.01");
				// Moved to (3, 4, 5), the fixer keeps only y, giving (0, 4, 0). Moved to (4, 4,
				// 0), the attenuated object reads (2, 0, 0).
				Near(new Vector3(0, 4, 0), Play.Find("Fixed").transform.localPosition);
				Near(new Vector3(2, 0, 0), Play.Find("Soft").transform.localPosition);

				play.Do("add \"Mover\" EffectMove", "wait 0.1", "call \"Mover\" EffectMove SetMove " + (int)eCOMBAT_DIR.COMBAT_DIR_LEFT, "wait 1");
				// SetMove with the left direction carries the object to x -5 in 1.
				Assert.Equal(-5f, Play.Find("Mover").transform.position.x, 0);

				play.Do("add \"Shaker\" Shake", "wait 0.1", "set \"Shaker\" Shake enabled true", "set \"Shaker\" Shake shakeNow true", "wait 0.05");
				// The shake rotates the object within 0.05 and leaves it at the identity rotation
				// again by 0.55.
				Assert.True(Quaternion.identity != Play.Find("Shaker").transform.localRotation);
				play.Do("wait 0.5");
				Assert.True(Quaternion.identity == Play.Find("Shaker").transform.localRotation);
			}
		}

		[Fact]
		public void VisualHelpersBlinkFadeAndCount()
		{
			using (var play = Level())
			{
				play.Do("add \"Blinker\" MeshRenderer", "add \"Blinker\" BlinkEffect", "add \"Clock\" MeshRenderer", "add \"Clock\" ClockSetter", "set \"Clock\" ClockSetter speed 2",
					"add \"Lamp\" LightIntensitySwing", "set \"Lamp\" LightIntensitySwing speed 3.1416", "add \"In\" GUITextureFadeIn", "add \"Out\" GUITextureFadeOut",
					"add \"InOut\" GUITextureFadeInOut", "add \"Label\" GUIText", "add \"Fps\" FPSCounter", "set \"Fps\" FPSCounter fpsText \"Label\"", "wait 0.2");
				// The blinker is off at 0.2 and on again by 0.5. The clock shader value equals the
				// level time times the speed of 2, to 3 decimals.
				Assert.False(Play.Find("Blinker").renderer.enabled);
				Assert.Equal(Time.timeSinceLevelLoad * 2, Play.Find("Clock").renderer.material.GetFloat("_Clock"), 3);
				play.Do("set \"Out\" GUITextureFadeOut fadeOutWhenAwake true", "wait 0.3");
				Assert.True(Play.Find("Blinker").renderer.enabled);
				// Mid-fade alphas are checked in ranges. By 1.8 the fade-in is fully opaque and
				// the in-out texture has disabled itself.
				Assert.InRange(Play.Get<GUITexture>("In").color.a, 0.3f, 0.7f);
				Assert.InRange(Play.Get<GUITexture>("InOut").color.a, 0.5f, 1f);
				play.Do("wait 1.3");
				Assert.Equal(1f, Play.Get<GUITexture>("In").color.a);
				Assert.False(Play.Get<GUITexture>("InOut").enabled);
				Assert.Equal("FPS 30", Play.Get<GUIText>("Label").text);
				Assert.InRange(Play.Get<Light>("Lamp").intensity, 0f, 2f);

				play.Do("add \"T0\" GUITexture", "add \"T1\" GUITexture", "add \"Flip\" GUITextrureAnimation", "set \"Flip\" GUITextrureAnimation textures \"T0\", \"T1\"",
					"set \"Flip\" GUITextrureAnimation interval 0.5", "wait 0.1");
				Assert.True(Play.Get<GUITexture>("T0").enabled);
				Assert.False(Play.Get<GUITexture>("T1").enabled);
				play.Do("wait 0.6");
				Assert.True(Play.Get<GUITexture>("T1").enabled);

				play.Do("add \"Holder\" Transform", "set \"Holder\" Transform localPosition 5 5 5", "add \"Child\" GUITransform", "set \"Child\" GUITransform myParent \"Holder\"", "wait 0.1");
				Assert.Same(Play.Find("Holder").transform, Play.Find("Child").transform.parent);
				// GUITransform parents the object to its holder at (5, 5, 5) but leaves it at the
				// world origin.
				Near(Vector3.zero, Play.Find("Child").transform.position);

				play.Do("add \"Muzzle\" Transform", "add \"Spark\" Transform", "add \"Emitter\" PlayEffect", "set \"Emitter\" PlayEffect Effect \"Spark\"",
					"set \"Emitter\" PlayEffect Node \"Muzzle\"", "wait 1.6");
				// PlayEffect has spawned exactly one clone of its effect within 1.6.
				Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Spark(Clone)");
			}
		}

		[Fact]
		public void CameraHelpersSwitchFollowAndFlip()
		{
			using (var play = Level())
			{
				play.Do("add \"CamA\" Camera", "add \"CamB\" Camera", "add \"Switcher\" CameraController", "set \"Switcher\" CameraController Cameras \"CamA\", \"CamB\"",
					"tap 557 70");
				Assert.False(Play.Get<Camera>("CamA").enabled);
				Assert.True(Play.Get<Camera>("CamB").enabled);
				Assert.Contains(GUI.drawn, d => d.Value == "NEXT");

				play.Do("add \"Copy\" Camera", "add \"Copy\" CameraSynch", "set \"Copy\" CameraSynch targetCamera \"CamB\"", "set \"CamB\" Camera fieldOfView 30",
					"set \"CamB\" Transform localPosition 1 2 3", "wait 0.1");
				Assert.Equal(30f, Play.Get<Camera>("Copy").fieldOfView);
				Near(new Vector3(1, 2, 3), Play.Find("Copy").transform.position);

				play.Do("add \"Side\" CameraFlipFor1P2P", "set \"Side\" Transform localPosition 4 1 0", "set \"Side\" Transform localEulerAngles 0 45 0",
					"wait 0.1", "set \"Side\" CameraFlipFor1P2P flipNow true", "wait 0.1");
				Near(new Vector3(-4, 1, 0), Play.Find("Side").transform.localPosition);
				Assert.Equal(315f, Play.Find("Side").transform.localEulerAngles.y, 1);
			}
		}

		[Fact]
		public void ComponentsWithoutBehaviourCanBeAdded()
		{
			using (var play = Level())
			{
				// "show" prints the object's fields to the output, including DontChangeThis = 0.
				// The added Dump becomes Dump.instance, and no error text is printed.
				play.Do("add \"Quiet\" Visual", "add \"Quiet\" Dump", "add \"Quiet\" Loot", "add \"Quiet\" HUISlideSwitch", "add \"Quiet\" HUIMeshGenerator", "wait 0.5", "show \"Quiet\"");
				Assert.Same(Play.Get<Dump>("Quiet"), Dump.instance);
				Assert.Contains("DontChangeThis = 0", play.output.ToString());
				Assert.DoesNotContain("error", play.output.ToString());
			}
		}
	}
}
