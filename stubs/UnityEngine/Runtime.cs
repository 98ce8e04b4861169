// Stand-in for the Unity engine (UnityEngine): simulated time, the input the host sets, the
// screen, the application, PlayerPrefs, Random, Debug and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Simulates frame time, input, screen size, application state, saved preferences, random
	/// numbers and logging for scripts. The host sets the input and the display size, and internal
	/// calls advance time and close each input frame.
	/// </summary>
	public static class Time
	{
		static float frameTime, levelStart;
		internal static bool inFixed;
		public static float frameStep = 1f / 30f;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; private set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameTime; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Each frame adds the fixed frameStep to realtimeSinceStartup, and frameStep times
		/// timeScale to time, whereas Unity reads the real clock.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			frameTime = frameStep * timeScale;
			time += frameTime;
			realtimeSinceStartup += frameStep;
		}
		internal static void LevelLoaded() { levelStart = time; }
		internal static void Reset() { time = 0; levelStart = 0; frameCount = 0; realtimeSinceStartup = 0; frameTime = 0; timeScale = 1f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly bool[] buttons = new bool[3], lastButtons = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled = true;

		// The host sets the state for the coming frame.
		public static void SetButton(int button, bool down) { buttons[button] = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void SetTouches(params Touch[] touches) { touchList = touches; }
		internal static void EndFrame()
		{
			Array.Copy(buttons, lastButtons, 3);
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
		}
		internal static void Reset()
		{
			Array.Clear(buttons); Array.Clear(lastButtons); keys.Clear(); lastKeys.Clear();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}

		public static bool GetMouseButton(int b) { return buttons[b]; }
		public static bool GetMouseButtonDown(int b) { return buttons[b] && !lastButtons[b]; }
		public static bool GetMouseButtonUp(int b) { return !buttons[b] && lastButtons[b]; }
		public static bool GetKey(KeyCode k) { return k != KeyCode.None && keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return GetKey(k) && !lastKeys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return k != KeyCode.None && !keys.Contains(k) && lastKeys.Contains(k); }
		// Unity's default axes: the arrow keys, or A/D and W/S, give -1 or 1 while held.
		public static float GetAxis(string axis)
		{
			if (axis == "Horizontal") return Held(KeyCode.RightArrow, KeyCode.D) - Held(KeyCode.LeftArrow, KeyCode.A);
			if (axis == "Vertical") return Held(KeyCode.UpArrow, KeyCode.W) - Held(KeyCode.DownArrow, KeyCode.S);
			// An unknown axis name gives 0 here, while Unity throws. Unity also eases its axes
			// toward -1 or 1 rather than jumping there.
			return 0f;
		}
		static float Held(KeyCode key, KeyCode other) { return GetKey(key) || GetKey(other) ? 1f : 0f; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		static int pendingWidth, pendingHeight;
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool fullScreen;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		// The host's display; a resolution set by the game takes effect on the next frame.
		public static void SetSize(int w, int h) { width = w; height = h; pendingWidth = 0; }
		public static void SetResolution(int w, int h, bool full) { pendingWidth = w; pendingHeight = h; fullScreen = full; }
		internal static void Apply()
		{
			if (pendingWidth <= 0) return;
			width = pendingWidth;
			height = pendingHeight;
			pendingWidth = 0;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static string persistentDataPath = "data";
		public static string dataPath = "data";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		/// <summary>
		/// Preferences live in a key=value text file under persistentDataPath, rather than in
		/// Unity's per-platform store such as the registry.
		/// </summary>
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
						{
							int eq = line.IndexOf('=');
							if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}
		// Forgets what was read, for a host that moves persistentDataPath.
		public static void Reload() { values = null; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so each run gives the same sequence, whereas Unity picks a different seed
		/// at every start.
		/// </summary>
		static System.Random rng = new System.Random(0);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int seed { set { InitState(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}

	public static class Debug
	{
		// The host can silence the log (tests), and listen to it.
		public static bool quiet;
		public static event Action<string> logged;
		static void Write(string kind, object message)
		{
			string line = kind + Convert.ToString(message, CultureInfo.InvariantCulture);
			logged?.Invoke(line);
			if (!quiet) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored, while Unity uses it to highlight that object in the
		/// editor.
		/// </summary>
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }
		public static void LogError(object message, Object context) { Write("error: ", message); }
		public static void LogException(Exception e) { Write("exception: ", e); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class SelectionBase : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public class PropertyAttribute : Attribute { }
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
