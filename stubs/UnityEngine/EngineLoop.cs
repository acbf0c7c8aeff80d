// Stand-in for the Unity engine (the player loop: scenes, frames, messages, coroutines, Invoke, Destroy),
// plus the host-side API EngineLoop that is not Unity; written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		public static float FrameSeconds = 1f / 30f;
		public static Action<string> SceneBuilder;		// builds the named scene's objects
		public static string ActiveScene { get; private set; } = "";
		public static List<string> SceneLoads = new List<string>();
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> Device = new List<string>();	// what the device showed outside the game's canvas, in order
		public static string SaveFolder;	// set by the host: persistentDataPath, where PlayerPrefs are kept between runs
		public static bool QuitRequested;
		public static List<string> Errors = new List<string>();
		public static bool Verbose;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		const double Eps = 1e-5;
		internal static readonly List<GameObject> objects = new List<GameObject>();		// creation order, assets too
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();	// order added
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();	// Awake after the scene is built
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		internal static bool building;
		internal static string pendingScene;

		// Destroys everything (DontDestroyOnLoad objects and assets too) and starts over at time 0.
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			foreach (Coroutine c in coroutines)
				c.done = true;
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); deferred.Clear();
			coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			building = false;
			pendingScene = null;
			ActiveScene = "";
			SceneLoads.Clear(); OpenedUrls.Clear(); Device.Clear(); Errors.Clear();
			QuitRequested = false;
			Time.now = Time.unscaledNow = 0;
			Time.delta = 0;
			Time.frame = 0;
			Time.timeScale = 1;
			Input.down.Clear(); Input.next.Clear();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Read();
			Random.rng = new System.Random(Random.Seed);
			Resources.cache.Clear();
			AudioListener.volume = 1;
		}

		// Unloads the scene (not DontDestroyOnLoad objects), builds the new one, then wakes what it holds.
		public static void LoadScene(string name) {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.keep && !go.asset && (object)go.transform.parentT == null)
					DestroyNow(go);
			ActiveScene = name;
			SceneLoads.Add(name);
			deferred.Clear();
			building = true;
			try {
				SceneBuilder?.Invoke(name);
			} finally {
				building = false;
			}
			foreach (MonoBehaviour mb in deferred.ToArray())
				if (Object.Alive(mb) && !mb.awoken && mb.gameObject.activeInHierarchy && !mb.gameObject.IsAsset)
					Wake(mb);
			deferred.Clear();
		}

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void RunSeconds(float seconds) => Step((int)Math.Ceiling(seconds / FrameSeconds - 1e-4));

		public static void PressKey(KeyCode key) => Input.next.Add(key);

		// To every script of every active object, e.g. OnApplicationFocus(bool).
		public static void Broadcast(string message, object arg) {
			foreach (GameObject go in Live().ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
						Deliver(mb, message, arg, true, out _);
		}

		public static GameObject NewPrefab(string name) => new GameObject(name, true, true);

		public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.IsAsset).ToList();

		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy && !g.IsAsset);

		/// <summary>
		/// Each frame lasts exactly FrameSeconds of game time, however long it takes to run. Only
		/// Start, Update, Invoke targets and coroutines are run here, so LateUpdate, FixedUpdate
		/// and OnGUI are never called, unlike in Unity.
		/// </summary>
		static void Frame() {
			Time.frame++;
			Time.unscaledNow += FrameSeconds;
			Time.delta = FrameSeconds * Time.timeScale;
			Time.now += Time.delta;
			Input.down.UnionWith(Input.next);
			Input.next.Clear();

			foreach (MonoBehaviour mb in pendingStart.ToArray()) {
				if (!Object.Alive(mb)) {
					pendingStart.Remove(mb);
				} else if (mb.enabled && mb.gameObject.activeInHierarchy) {
					pendingStart.Remove(mb);
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine)
						StartCoroutine(mb, routine);
				}
			}

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
					Call(mb, "Update");

			var dueInvokes = invokes.Where(v => v.due <= Time.now + Eps).OrderBy(v => v.due).ToList();
			invokes.RemoveAll(v => v.due <= Time.now + Eps);
			foreach (var (owner, method, _) in dueInvokes)
				if (!owner.destroyed && owner.gameObject.activeInHierarchy && !Deliver(owner, method, null, false, out _))
					Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");

			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done)
					continue;
				if (!Object.Alive(c.owner))
					StopCoroutine(c);
				else if (Ready(c))
					Resume(c);
			}

			var dueDestroys = destroyQueue.Where(d => d.due <= Time.now + Eps).ToList();
			destroyQueue.RemoveAll(d => d.due <= Time.now + Eps);
			foreach (var (obj, _) in dueDestroys)
				DestroyNow(obj);

			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
			Input.down.Clear();
		}

		internal static void Wake(MonoBehaviour mb) {
			mb.awoken = true;
			pendingStart.Add(mb);
			Call(mb, "Awake");
			if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		// The object's activeInHierarchy became `on`: wake or enable its scripts and its active children's, or disable them.
		internal static void Flip(GameObject go, bool on) {
			if (go.destroyed || go.activeInHierarchy != on)
				return;
			bool asset = go.IsAsset;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour mb) || mb.destroyed)
					continue;
				if (!on) {
					if (mb.awoken && mb.enabled)
						Call(mb, "OnDisable");
					StopAll(mb);
				} else if (!mb.awoken) {
					if (!building && !asset)
						Wake(mb);
				} else if (mb.enabled) {
					Call(mb, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Flip(child.gameObject, on);
		}

		static void StopAll(MonoBehaviour mb) {
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)mb).ToArray())
				StopCoroutine(c);
			invokes.RemoveAll(v => v.owner == (object)mb);
		}

		internal static void DestroyNow(Object obj) {
			if (!Object.Alive(obj))
				return;
			if (obj is GameObject go) {
				go.transform.parentT?.children.Remove(go.transform);
				Kill(go);
			} else if (obj is Component c) {
				if (c is Transform)
					return;
				if (c is MonoBehaviour mb)
					Farewell(mb, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			} else {
				obj.destroyed = true;
			}
		}

		static void Kill(GameObject go) {
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					Farewell(mb, active);
			foreach (Transform child in go.transform.children.ToArray())
				Kill(child.gameObject);
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Farewell(MonoBehaviour mb, bool active) {
			if (mb.awoken) {
				if (active && mb.enabled)
					Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
			}
			StopAll(mb);
			behaviours.Remove(mb);
			pendingStart.Remove(mb);
		}

		// ---- coroutines: the first step runs at once, as in Unity ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (mb.destroyed || !mb.gameObject.activeInHierarchy || mb.gameObject.IsAsset) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c) {
			if (c == null)
				return;
			c.done = true;
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c) {
			switch (c.wait) {
			case Coroutine inner: return inner.done;
			case WWW www: return www.isDone;
			case WaitForSeconds _: return Time.frame > c.frame && Time.now + Eps >= c.until;
			// A yielded IEnumerator is only a one-frame wait here and its steps never run, whereas
			// Unity runs it as a nested coroutine. Any other yield instruction also just resumes
			// on the next frame.
			default: return Time.frame > c.frame;	// null or anything else: the next frame
			}
		}

		static void Resume(Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Report(e, c.owner.GetType().Name + "." + Clean(c.routine.GetType().Name));
				more = false;
			}
			if (c.done)
				return;
			if (!more) {
				StopCoroutine(c);
				Coroutine waiter = c.waiter;	// a routine waiting on this one goes on at once
				if (waiter != null && !waiter.done && waiter.wait == c && Object.Alive(waiter.owner))
					Resume(waiter);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = Time.frame;
			if (c.wait is WaitForSeconds w)
				c.until = Time.now + w.seconds;
			else if (c.wait is Coroutine inner && !inner.done)
				inner.waiter = c;
		}

		// ---- messages by name, as Unity calls scripts' methods (private ones too) ----

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name) {
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found))
				return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
			return methodCache[(type, name)] = list.ToArray();
		}

		// Calls the script's method `name` (with the argument when one fits); false when it has none.
		internal static bool Deliver(MonoBehaviour target, string name, object arg, bool hasArg, out object result) {
			result = null;
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Methods(target.GetType(), name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					none = none ?? m;
				else if (hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
					one = one ?? m;
			}
			MethodInfo pick = one ?? none;
			if (pick == null)
				return false;
			try {
				result = pick.Invoke(target, BindingFlags.DoNotWrapExceptions, null, pick == one ? new[] { arg } : null, null);
			} catch (Exception e) {
				Report(e, target.GetType().Name + "." + name);
			}
			return true;
		}

		internal static object Call(MonoBehaviour mb, string name) {
			Deliver(mb, name, null, false, out object result);
			return result;
		}

		// Runs a UI event listener, recording what it throws.
		internal static void Guard(Delegate listener, Action call) {
			try {
				call();
			} catch (Exception e) {
				Type t = listener.Method.DeclaringType;
				while (t != null && t.Name.StartsWith("<"))
					t = t.DeclaringType;
				Report(e, (t?.Name ?? "?") + "." + Clean(listener.Method.Name));
			}
		}

		static string Clean(string compilerName) {
			int end = compilerName.IndexOf('>');
			return compilerName.StartsWith("<") && end > 1 ? compilerName.Substring(1, end - 1) : compilerName;
		}

		internal static void Report(Exception e, string where) {
			string message = where + ": " + e.GetType().Name + ": " + e.Message;
			Errors.Add(message);
			Console.Error.WriteLine(message);
			Console.Error.WriteLine(e.StackTrace);
		}
	}
}
