// Stand-in for the engine (Unity 4.x API), not the engine itself: the frame loop that plays the
// engine's part for a host (a test or the example). The scripts never call this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Clears the scene, time, input, prefs, level, log and GUI record.
		public static void Reset() {
			objects.Clear();
			doomed.Clear();
			Physics.touching.Clear();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			Application.requestedLevel = null;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.isEditor = false;
			Screen.width = 1280;
			Screen.height = 800;
			GUI.drawn.Clear();
			Debug.lines.Clear();
		}

		public static void Run(int frames, float deltaTime) {
			for (int i = 0; i < frames; i++) Frame(deltaTime);
		}

		// One frame of deltaTime seconds (scaled by Time.timeScale).
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour b in Live(false).Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (MonoBehaviour b in Live(true).Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			Send(Live(true).Where(b => b.started), "FixedUpdate");
			Physics.Step(Time.deltaTime);
			Send(Live(true).Where(b => b.started), "Update");
			foreach (MonoBehaviour b in Live(false)) {
				foreach (Invocation i in b.invokes.ToList())
					if (Time.time >= i.due && b.invokes.Contains(i) && Live(b, false)) {
						i.due += i.rate;
						if (i.rate <= 0) b.invokes.Remove(i);
						Call(b, i.method);
					}
				foreach (Coroutine c in b.coroutines.ToList())
					if (c.startFrame < Time.frameCount && Time.time >= c.resumeAt && Live(b, false) && !Step(b, c))
						b.coroutines.Remove(c);
			}
			Send(Live(true).Where(b => b.started), "LateUpdate");
			foreach (Animation a in Components<Animation>()) a.Advance(Time.deltaTime);
			foreach (var d in doomed.ToList())
				if (d.Value <= Time.time) {
					doomed.Remove(d);
					Remove(d.Key);
				}
			GUI.drawn.Clear();
			Send(Live(true).Where(b => b.started), "OnGUI");
			foreach (MonoBehaviour b in objects.SelectMany(o => o.components).OfType<MonoBehaviour>())
				if (!b.gameObject.activeInHierarchy) b.coroutines.Clear();
			Input.EndFrame();
		}

		// Components of one type on active objects.
		public static List<T> Components<T>() where T : Component {
			return objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		static List<MonoBehaviour> Live(bool enabledOnly) {
			return Components<MonoBehaviour>().Where(b => !enabledOnly || b.enabled).ToList();
		}

		static bool Live(MonoBehaviour b, bool enabledOnly) {
			return !b.destroyed && b.gameObject.activeInHierarchy && (!enabledOnly || b.enabled);
		}

		static void Send(IEnumerable<MonoBehaviour> scripts, string message) {
			foreach (MonoBehaviour b in scripts.ToList())
				if (Live(b, true)) Call(b, message);
		}

		// Sends a physics message with its argument to the scripts of an active object, enabled or
		// not, as the engine does.
		internal static void Send(GameObject target, string message, object argument) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo m = Method(b.GetType(), message, 1);
				if (m != null && Live(b, false)) Invoke(b, m, argument);
			}
		}

		internal static MethodInfo Method(Type type, string name, int parameters) {
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
				methods[key] = m;
			}
			return m;
		}

		// Calls a method by name; one returning IEnumerator starts as a coroutine. False when the
		// script has no such method.
		internal static bool Call(MonoBehaviour b, string name) {
			MethodInfo m = Method(b.GetType(), name, 0);
			if (m == null) return false;
			Invoke(b, m);
			return true;
		}

		// An exception in a script is logged and the frame goes on, as in the engine.
		static void Invoke(MonoBehaviour b, MethodInfo m, params object[] arguments) {
			try {
				IEnumerator routine = m.Invoke(b, arguments.Length == 0 ? null : arguments) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		// Moves a coroutine to its next yield; false once it has ended.
		internal static bool Step(MonoBehaviour b, Coroutine c) {
			try {
				if (!c.routine.MoveNext()) return false;
			} catch (Exception e) {
				Debug.LogError(e);
				return false;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			c.startFrame = Time.frameCount;
			return true;
		}

		internal static void DestroyLater(Object o, float delay) {
			doomed.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		static void Remove(Object o) {
			if (Object.IsNull(o)) return;
			o.destroyed = true;
			Component c = o as Component;
			GameObject g = o as GameObject;
			if (!ReferenceEquals(c, null)) {
				c.gameObject.components.Remove(c);
			} else if (!ReferenceEquals(g, null)) {
				objects.Remove(g);
				g.transform.SetParentLocal(null);
				foreach (Component part in g.components) part.destroyed = true;
				foreach (Transform child in g.transform.children.ToList()) {
					child.SetParentLocal(null);
					Remove(child.gameObject);
				}
			}
		}
	}
}
