// Stand-in for what Unity's player does around the scripts: scenes, frames, messages, coroutines.
// For the host (example) and the tests only; the game's code never calls it.
//   Register(scene, builder)  the code that makes a scene's objects (Application.LoadLevel runs it)
//   LoadLevel(scene)          loads now: destroys scene objects not kept, runs the builder, Awake
//                             (objects made during a builder get Awake once it returns, as a loaded scene)
//   SetInput(mouse, button, keys)  input of the next frame: mouse and button stay, keys are down one frame
//   Frame(seconds) / Run(seconds, fps)  run one frame / frames for that long
//   MakeTemplate(name)        a prefab: not in the scene, no messages, not found; Instantiate copies it
//   Active<T>()               components of type T on active scene objects, in creation order
//   scene, quit               current scene name; whether Application.Quit was called
//   Reset()                   forgets everything (objects, builders, time, input, coroutines, prefs cache)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class PlayerLoop {
		public static string scene = "";
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static string level;
		static List<Coroutine> routines = new List<Coroutine>();
		static List<Coroutine> invokes = new List<Coroutine>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool loading;
		static int frame;
		static float fixedLeft;
		static Vector3 nextMouse;
		static bool nextButton;
		static KeyCode[] nextKeys = new KeyCode[0];

		public static void Register(string scene, Action builder) { builders[scene] = builder; }

		public static void LoadLevel(string name) {
			level = null;
			Action builder;
			if (!builders.TryGetValue(name, out builder)) {
				Debug.LogError("Level '" + name + "' is not registered");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.kept) g.Kill();
			scene = name;
			loading = true;
			try { builder(); }
			catch (Exception e) { Debug.LogError(e); }
			finally { loading = false; }
			AwakeAll(objects.ToArray());
		}

		public static void SetInput(Vector3 mouse, bool button, params KeyCode[] keys) {
			nextMouse = mouse;
			nextButton = button;
			nextKeys = keys;
		}

		public static GameObject MakeTemplate(string name) { return new GameObject(name, true); }

		public static List<T> Active<T>() where T : class {
			List<T> list = new List<T>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is T && !c.destroyed) list.Add(c as T);
			return list;
		}

		public static void Run(float seconds, float fps = 30) {
			int n = (int)Math.Round(seconds * fps);
			for (int i = 0; i < n; i++) Frame(1 / fps);
		}

		// One frame: Awake/Start, fixed steps, mouse-down, Update, coroutines and Invokes, LateUpdate,
		// OnGUI, then the end of frame (end-of-frame coroutines, destruction, level load).
		public static void Frame(float seconds) {
			frame++;
			Time.frameDelta = seconds * Time.timeScale;
			Time.time += Time.frameDelta;
			Input.wasButton = Input.button;
			Input.button = nextButton;
			Input.mousePosition = nextMouse;
			Input.keys = nextKeys;
			nextKeys = new KeyCode[0];

			AwakeAll(objects.ToArray());
			for (bool again = true; again;) {
				again = false;
				foreach (MonoBehaviour m in Active<MonoBehaviour>())
					if (m.awoken && !m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) {
						m.started = again = true;
						Call(m, "Start", null);
					}
			}

			fixedLeft += Time.frameDelta;
			while (Time.fixedDeltaTime > 0 && fixedLeft >= Time.fixedDeltaTime) {
				float step = Time.fixedDeltaTime;
				fixedLeft -= step;
				Time.inFixed = true;
				Send("FixedUpdate");
				Physics.Step(step);
				Time.inFixed = false;
			}
			if (Input.GetMouseButtonDown(0)) Physics.MouseDown(Input.mousePosition);
			Send("Update");
			Resume(false);
			foreach (Coroutine c in invokes.ToArray())
				if (c.frame < frame && c.at <= Time.time) {
					invokes.Remove(c);
					if (!c.owner.destroyed) Call(c.owner, c.method, null);
				}
			Send("LateUpdate");
			GUI.BeginPass();
			Send("OnGUI");

			Resume(true);
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time) {
					doomed.Remove(d);
					if (!d.Key.destroyed) d.Key.Kill();
				}
			if (level != null) LoadLevel(level);
		}

		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) g.Kill();
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			invokes.Clear();
			builders.Clear();
			level = null;
			scene = "";
			quit = loading = Time.inFixed = false;
			frame = 0;
			fixedLeft = 0;
			Time.time = Time.frameDelta = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			SetInput(Vector3.zero, false);
			Input.button = Input.wasButton = false;
			Input.mousePosition = Vector3.zero;
			Input.keys = new KeyCode[0];
			PlayerPrefs.Reload();
			Social.Active = null;
			Application.systemLanguage = SystemLanguage.English;
			GUI.BeginPass();
		}

		// Awake for the components of go's tree that have not had it, unless a scene is being built.
		internal static void Awaken(GameObject go) {
			if (!loading && !go.template && !go.destroyed) AwakeAll(go.Tree(true).ToArray());
		}
		static void AwakeAll(GameObject[] list) {
			foreach (GameObject g in list)
				if (!g.destroyed && !g.template && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) {
						MonoBehaviour m = c as MonoBehaviour;
						if (m != null && !m.awoken && !m.destroyed) {
							m.awoken = true;
							Call(m, "Awake", null);
						}
					}
		}

		// After a parent change: a child of a template belongs to the template, else to the scene.
		internal static void Moved(GameObject go) {
			Transform p = go.transform.parent;
			bool t = p != null && p.gameObject.template;
			if (t == go.template) return;
			foreach (GameObject g in go.Tree()) {
				g.template = t;
				if (t) objects.Remove(g);
				else objects.Add(g);
			}
			Awaken(go);
		}

		// The per-frame message to every started, enabled behaviour on an active scene object.
		static void Send(string method) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null && m.started && m.enabled && !m.destroyed && Method(m.GetType(), method) != null)
						Call(m, method, null);
				}
			}
		}

		// Calls a message by name (public or private, 0 or 1 parameter); an IEnumerator result runs
		// as a coroutine; an exception is logged and the loop goes on.
		internal static void Call(Component c, string method, object arg) {
			MethodInfo mi = Method(c.GetType(), method);
			if (mi == null) return;
			try {
				object r = mi.Invoke(c, mi.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			catch (ArgumentException e) { Debug.LogError(e); }
		}
		static MethodInfo Method(Type type, string name) {
			(Type, string) key = (type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { found = mi; break; }
			return methods[key] = found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			if (Step(c)) routines.Add(c);
			return c;
		}
		// Runs the coroutine to its next yield; false when it has ended.
		static bool Step(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) return false;
			}
			catch (Exception e) {
				Debug.LogError(e);
				return false;
			}
			object y = c.routine.Current;
			c.frame = frame;
			c.endOfFrame = y is WaitForEndOfFrame;
			c.at = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : float.MinValue;
			return true;
		}
		// Resumes the due coroutines (or those waiting for the end of the frame); a destroyed or
		// inactive owner ends them.
		static void Resume(bool endOfFrame) {
			foreach (Coroutine c in routines.ToArray()) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) routines.Remove(c);
				else if (c.endOfFrame == endOfFrame && (endOfFrame || c.frame < frame && c.at <= Time.time))
					if (!Step(c)) routines.Remove(c);
			}
		}

		// An Invoke is kept as a Coroutine that names the method.
		internal static void Invoke(MonoBehaviour owner, string method, float time) {
			invokes.Add(new Coroutine { owner = owner, method = method, at = Time.time + time, frame = frame });
		}
	}
}
