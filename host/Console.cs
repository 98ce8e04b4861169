// The user's side of the host: reads commands, sets the input of each frame and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Each command eats its words from one shared list in order: helpers such as Point remove what
	/// they read, so the next value the caller wants is always back at index 0.
	/// </summary>
	public class Console
	{
		readonly TextWriter output;
		public Console(TextWriter output) { this.output = output; }

		/// <summary>
		/// Rounds the time to whole frames of Time.frameStep and runs at least one, stopping early
		/// once the engine asks to quit; for example 0.5 s at a step of 1/30 runs 15 frames.
		/// </summary>
		public static void Frames(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / Time.frameStep));
			for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
		}

		// Returns false once the game or the user quits.
		public bool Run(string line)
		{
			// A quoted span becomes one word that keeps a leading quote mark as a tag, so `tap
			// "Start Button"` gives ["tap", "\"Start Button"]; Name strips the tag later, and
			// Point uses it to tell an object name from a number.
			List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? "\"" + m.Groups[1].Value : m.Value).ToList();
			// Blank lines and lines starting with # run nothing, not even a frame.
			if (words.Count == 0 || words[0].StartsWith("#")) return true;
			string command = words[0];
			words.RemoveAt(0);
			try
			{
				switch (command)
				{
					case "tap": Tap(Point(words)); break;
					case "hold": Hold(words); break;
					case "drag": Drag(words); break;
					// Press and release each run one frame so the game sees the button change;
					// release keeps the last mouse position.
					case "press": Press(Point(words), 0, true); Engine.Frame(); break;
					case "release": Press(Input.mousePosition, 0, false); Engine.Frame(); break;
					case "key": Key(words[0]); break;
					case "wait": Frames(Number(words[0])); break;
					// A whole number loads the level by index, any other word by name with its
					// quote tag removed; boxing both to object lets one LoadLevel call take
					// either.
					case "scene": int level; Engine.LoadLevel(int.TryParse(words[0], out level) ? (object)level : Name(words[0])); break;
					case "add": Add(words); break;
					case "set": Set(words); break;
					case "call": Call(words); break;
					case "show": Show(Find(Name(words[0]))); break;
					case "quit": return false;
					default: output.WriteLine("unknown command: " + command); break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException || e is ArgumentOutOfRangeException || e is TargetInvocationException)
			{
				// Run keeps going after an error; for a reflected call the inner exception is the
				// called method's own, so its message is the one shown.
				output.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			// Checked after every command, because the frames a command ran may have made the game
			// quit.
			if (Engine.QuitRequested) output.WriteLine("Application quit.");
			return !Engine.QuitRequested;
		}

		/// <summary>
		/// Invariant culture, so "0.5" reads the same on any machine.
		/// </summary>
		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static string Name(string s) { return s.TrimStart('"'); }

		public static GameObject Find(string name)
		{
			// Searches every root including inactive children and prefers an active object of that
			// name, else the first inactive one in root order; none at all throws, which Run
			// reports as an error.
			GameObject[] all = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).Where(g => g.name == name).ToArray();
			GameObject go = all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
			if (go == null) throw new ArgumentException("no object named " + name);
			return go;
		}

		// A point in screen pixels, or an object seen through the camera that draws its layer.
		static Vector3 Point(List<string> words)
		{
			// A quoted first word is an object, taken to its screen point; otherwise two numbers x
			// and y are read, each word removed as it is used.
			string first = words[0];
			words.RemoveAt(0);
			if (first.StartsWith("\"")) return Project(Find(Name(first)));
			float x = Number(first), y = Number(words[0]);
			words.RemoveAt(0);
			return new Vector3(x, y, 0);
		}

		public static Vector3 Project(GameObject go)
		{
			// Takes the enabled camera of highest depth whose culling mask holds the object's
			// layer, so a UI-layer button is projected by the GUI camera and not by the main
			// camera, which leaves UI out; depth is dropped.
			Camera cam = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Camera>())
				.Where(c => c.enabled && (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).FirstOrDefault();
			if (cam == null) throw new ArgumentException("no camera draws " + go.name);
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			return new Vector3(p.x, p.y, 0);
		}

		/// <summary>
		/// Only sets the state the next frame will read; no frame runs here.
		/// </summary>
		static void Press(Vector3 at, int button, bool down)
		{
			Input.mousePosition = at;
			Input.SetButton(button, down);
		}

		// The press, the release, and the frame in which the game reads the click.
		public static void Tap(Vector3 at)
		{
			Press(at, 0, true);
			Engine.Frame();
			Press(at, 0, false);
			Engine.Frame();
			Engine.Frame();
		}

		void Hold(List<string> words)
		{
			// Reads `hold <point> <seconds> [right]`: once Point has consumed the point, the
			// seconds are words[0] and an optional "right" at words[1] picks button 1; the release
			// gets one extra frame.
			Vector3 at = Point(words);
			float seconds = Number(words[0]);
			int button = words.Count > 1 && words[1] == "right" ? 1 : 0;
			Press(at, button, true);
			Frames(seconds);
			Press(at, button, false);
			Engine.Frame();
		}

		void Drag(List<string> words)
		{
			// The start and end points are consumed in that order and the seconds default to 0.3;
			// n is at least 2 and the loop runs n + 1 held frames ending exactly on the end point
			// (i = n gives t = 1), for example 0.3 s at 1/30 is 10 held frames and then a release
			// frame.
			Vector3 from = Point(words), to = Point(words);
			float seconds = words.Count > 0 ? Number(words[0]) : 0.3f;
			int n = Math.Max(2, (int)Math.Round(seconds / Time.frameStep));
			for (int i = 0; i <= n; i++)
			{
				Press(Vector3.Lerp(from, to, (float)i / n), 0, true);
				Engine.Frame();
			}
			Press(to, 0, false);
			Engine.Frame();
		}

		static void Key(string name)
		{
			// The key name is matched without regard to case; an unknown name throws
			// ArgumentException. The key is down for one frame and up for the next.
			var key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
			Input.SetKey(key, true);
			Engine.Frame();
			Input.SetKey(key, false);
			Engine.Frame();
		}

		static Type ComponentType(string name)
		{
			// Looks in the assembly holding Board and in the engine's, matching short or full
			// name; the first component type found wins when two share a short name.
			Type t = new[] { typeof(Board).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
				.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
			if (t == null) throw new ArgumentException("no component " + name);
			return t;
		}

		void Add(List<string> words)
		{
			string name = Name(words[0]);
			GameObject go;
			// Uses an existing object of that name, else makes a new root object for the
			// component.
			try { go = Find(name); }
			catch (ArgumentException) { go = new GameObject(name); }
			go.AddComponent(ComponentType(words[1]));
			output.WriteLine("added " + words[1] + " to " + name);
		}

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

		static Component Target(List<string> words)
		{
			// The second and third words name the object and the component type; a missing
			// component throws.
			Component c = Find(Name(words[0])).GetComponent(ComponentType(words[1]));
			if (c == null) throw new ArgumentException(words[0] + " has no " + words[1]);
			return c;
		}

		void Set(List<string> words)
		{
			Component c = Target(words);
			// All words after the field name are joined with spaces, so a value may span several
			// words, and a quoted value loses its tag.
			string field = words[2], text = Name(string.Join(" ", words.Skip(3)));
			// A public field, instance or static, is tried first; a property of that name is the
			// fallback.
			MemberInfo member = (MemberInfo)c.GetType().GetField(field, Members) ?? c.GetType().GetProperty(field);
			if (member == null) throw new ArgumentException(words[1] + " has no field " + field);
			Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
			object value = Parse(type, text);
			if (member is FieldInfo fi) fi.SetValue(c, value);
			else ((PropertyInfo)member).SetValue(c, value);
			output.WriteLine(words[1] + "." + field + " = " + Format(value));
		}

		// A public method, each argument a word (quoted where it holds spaces) read as set reads it.
		void Call(List<string> words)
		{
			Component c = Target(words);
			// Arguments are the words after the method name with their tags removed; the first
			// public method with that name and that many parameters is used, so among overloads of
			// equal count the first returned wins.
			string[] args = words.Skip(3).Select(Name).ToArray();
			MethodInfo method = c.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == words[2] && m.GetParameters().Length == args.Length);
			if (method == null) throw new ArgumentException(words[1] + " has no method " + words[2] + " taking " + args.Length);
			// Each word is parsed to its parameter's type as Set does it; an exception inside the
			// method arrives wrapped in TargetInvocationException, which Run catches.
			object result = method.Invoke(c, method.GetParameters().Select((p, i) => Parse(p.ParameterType, args[i])).ToArray());
			if (method.ReturnType != typeof(void)) output.WriteLine(Format(result));
		}

		static float[] Numbers(string text)
		{
			// Takes "(1, 2, 3)", "1,2,3" or "1 2 3" alike: only the outer parentheses are trimmed,
			// and commas and spaces both split.
			return text.Trim('(', ')').Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
		}

		static object Parse(Type type, string text)
		{
			if (type == typeof(string)) return text;
			bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
			if (type.IsArray || list)
			{
				Type element = list ? type.GetGenericArguments()[0] : type.GetElementType();
				// Items are split on commas, trimmed, unquoted and empty ones dropped, then parsed
				// one by one as the element type; "1, 2,,3" for int[] gives [1, 2, 3], and a List
				// is built from that array through its collection constructor.
				string[] items = text.Split(',').Select(x => x.Trim().Trim('"')).Where(x => x.Length > 0).ToArray();
				Array array = Array.CreateInstance(element, items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(Parse(element, items[i]), i);
				return list ? Activator.CreateInstance(type, array) : array;
			}
			if (type == typeof(Vector2)) { float[] v = Numbers(text); return new Vector2(v[0], v[1]); }
			if (type == typeof(Rect)) { float[] v = Numbers(text); return new Rect(v[0], v[1], v[2], v[3]); }
			// Three numbers give an opaque colour; a fourth sets alpha.
			if (type == typeof(Color)) { float[] v = Numbers(text); return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f); }
			// A text file under the data folder, as the asset it would be.
			if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, text))) { name = text };
			// Textures, clips and materials are new blank placeholders named by the text, not
			// looked up among existing ones.
			if (type == typeof(Texture) || type == typeof(Texture2D)) return Art.Texture(text);
			if (type == typeof(AudioClip)) return Art.Sound(text, 1f);
			if (type == typeof(Material)) return new Material((Shader)null) { name = text };
			if (type == typeof(bool)) return bool.Parse(text);
			if (type.IsEnum) return Enum.Parse(type, text, true);
			if (type == typeof(Vector3)) { float[] v = Numbers(text); return new Vector3(v[0], v[1], v[2]); }
			// For example "3" for an int or "0.25" for a double, read in invariant culture.
			if (type.IsPrimitive) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			if (type == typeof(GameObject)) return Find(text);
			// A component reference is the named object's component of that type, null when it has
			// none.
			if (typeof(Component).IsAssignableFrom(type)) return Find(text).GetComponent(type);
			throw new ArgumentException("cannot set a " + type.Name);
		}

		static string Format(object v)
		{
			// Up to three decimals, so 0.5f prints "0.5" and 1f prints "1".
			if (v is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
			// A destroyed material fails the engine's truth test and falls through, printing
			// "null" on the next line.
			if (v is Material m && m) return m.name + " {" + string.Join(", ", m.Values.Select(p => p.Key + " = " + Format(p.Value))) + "}";
			if (v is UnityEngine.Object o) return o ? o.name : "null";
			if (v is Array a) return "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]";
			return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		void Show(GameObject go)
		{
			Transform t = go.transform;
			// Position and rotation are world values; scale is local.
			output.WriteLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
			if (t.childCount > 0) output.WriteLine("  children: " + string.Join(", ", t.Cast<Transform>().Select(c => c.name)));
			foreach (Component c in go.GetComponents(typeof(Component)))
			{
				if (c is Transform) continue;
				output.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
				// Public instance and static fields, constants left out.
				foreach (FieldInfo f in c.GetType().GetFields(Members).Where(f => !f.IsLiteral))
					output.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
			}
		}
	}
}
