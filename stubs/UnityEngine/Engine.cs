// Stand-in for the Unity engine (UnityEngine): the player loop that the host drives. It keeps the
// scene's objects, calls the lifecycle methods in Unity's order, runs coroutines, advances
// simulated time, destroys at the end of the frame and loads the levels the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool buildingAssets;
		static bool loading;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static readonly Dictionary<string, int> levelNames = new Dictionary<string, int>();
		static object pendingLevel;
		static int fixedSteps;
		static float fixedClock;

		public static bool QuitRequested { get; internal set; }

		// While the returned scope is open, new GameObjects are assets (prefabs): they never run.
		public static IDisposable Assets() { var scope = new Scope { was = buildingAssets }; buildingAssets = true; return scope; }
		sealed class Scope : IDisposable { public bool was; public void Dispose() { buildingAssets = was; } }

		public static void RegisterLevel(int index, string name, Action build)
		{
			levels[index] = build;
			levelNames[name] = index;
		}

		// Clears the whole scene and the clock: a fresh start of the player.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			fixedSteps = 0;
			fixedClock = 0;
		}

		internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToArray(); }
		public static GameObject[] Roots() { return SceneObjects().Where(g => g.transform.parent == null).ToArray(); }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
			return methods[(type, name)] = m;
		}

		internal static object Send(Component c, string message)
		{
			if (!(c is MonoBehaviour)) return null;
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null) return null;
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// Awake, then OnEnable, for a component that comes alive.
		internal static void Awaken(Component c)
		{
			if (loading || !(c is Behaviour b) || b.awoken || c.destroyed) return;
			b.awoken = true;
			Send(c, "Awake");
			if (b.enabledFlag && c.gameObject.Live && !c.destroyed) Send(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (loading) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!go.Live) return;
				if (c is Behaviour b)
				{
					if (!b.awoken) Awaken(c);
					else if (b.enabledFlag) Send(c, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeFlag) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && b.awoken)
				{
					if (b.enabledFlag) Send(c, "OnDisable");
					if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeFlag) Deactivate(child.gameObject);
		}

		internal static void QueueDestroy(Object o, float when) { destroyQueue.Add(new KeyValuePair<Object, float>(o, when)); }

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool live = go.Live;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, live);
				go.destroyed = true;
				go.transform.SetParentRaw(null);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.Live);
				c.gameObject.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool live)
		{
			if (c is Behaviour b && b.awoken)
			{
				if (live && b.enabledFlag) Send(c, "OnDisable");
				Send(c, "OnDestroy");
			}
			if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
			c.destroyed = true;
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var co = new Coroutine { owner = owner, routine = routine, method = method };
			if (routine == null) { co.done = true; return co; }
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void Step(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			co.steppedFixed = fixedSteps;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			co.waiting = co.routine.Current;
			if (co.waiting is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (Object.IsNull(co.owner) || !co.owner.gameObject.Live) continue;
				if (ready(co)) Step(co);
			}
		}

		static bool ReadyAfterUpdate(Coroutine co)
		{
			if (co.waiting is WaitForFixedUpdate || co.waiting is WaitForEndOfFrame) return false;
			if (co.waiting is Coroutine inner) return inner.done;
			if (co.steppedFrame >= Time.frameCount) return false;
			if (co.waiting is WaitForSeconds) return Time.time >= co.waitUntil - 1e-4f;
			return true;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.Live)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && mb.awoken && mb.enabledFlag && !mb.destroyed) list.Add(mb);
			return list;
		}

		static void Call(string message)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.started && mb.enabledFlag && !mb.destroyed && mb.gameObject.Live)
					Send(mb, message);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Running())
			{
				if (mb.started || !mb.enabledFlag || mb.destroyed || !mb.gameObject.Live) continue;
				mb.started = true;
				if (Send(mb, "Start") is IEnumerator routine)
					StartCoroutine(mb, routine, "Start");
			}
		}

		// One frame of the player loop.
		public static void Frame()
		{
			Time.Advance();
			Screen.Apply();
			fixedClock += Time.deltaTime;
			while (fixedClock >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedClock -= Time.fixedDeltaTime;
				fixedSteps++;
				RunStarts();
				Time.inFixed = true;
				Call("FixedUpdate");
				Time.inFixed = false;
				Resume(co => co.waiting is WaitForFixedUpdate && co.steppedFixed < fixedSteps);
			}
			RunStarts();
			Call("Update");
			Resume(ReadyAfterUpdate);
			Animation.TickAll(objects, Time.deltaTime);
			Call("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once per frame here, right after GUI.drawn is cleared, whereas Unity
			// calls it at least twice a frame, for the layout and repaint events, and again for
			// each input event.
			Call("OnGUI");
			Resume(co => co.waiting is WaitForEndOfFrame);
			foreach (var d in destroyQueue.ToArray())
				if (Time.time >= d.Value - 1e-4f)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			Input.EndFrame();
			if (pendingLevel != null) LoadNow();
		}

		internal static void RequestLevel(object level) { pendingLevel = level; }

		public static void LoadLevel(object level) { pendingLevel = level; LoadNow(); }

		static void LoadNow()
		{
			object level = pendingLevel;
			pendingLevel = null;
			int index = level is string s ? (levelNames.TryGetValue(s, out int i) ? i : -1) : (int)level;
			if (!levels.ContainsKey(index))
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded because it is not registered.");
				return;
			}
			foreach (GameObject go in Roots())
				if (!go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = levelNames.First(p => p.Value == index).Key;
			Time.LevelLoaded();
			// Like a scene file: every field is set before the first Awake.
			loading = true;
			try { levels[index](); }
			finally { loading = false; }
			foreach (GameObject go in Roots())
				if (go.Live) Activate(go);
		}
	}
}
