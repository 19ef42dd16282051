// Stand-in for the engine (Unity 4.x API), not the engine itself: time, input, screen, GUI,
// prefs, application and log. What the engine would take from the device, the host sets here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 800;
	}

	public enum RuntimePlatform { WindowsPlayer, WindowsEditor, Android, IPhonePlayer }

	public static class Application {
		public static string loadedLevelName = "";
		public static int loadedLevel;
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool isEditor;
		// The level last asked for by LoadLevel (its name or index); the stand-in loads nothing.
		public static object requestedLevel;

		public static void LoadLevel(string name) { requestedLevel = name; }
		public static void LoadLevel(int index) { requestedLevel = index; }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug {
		// Every line logged since the last reset.
		public static readonly List<string> lines = new List<string>();

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(string line) {
			lines.Add(line);
			Console.WriteLine(line);
		}
		/// <summary>
		/// The draw calls here do nothing, while in Unity they draw lines in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>
	/// As with Debug's draw calls, these draw nothing here, while Unity shows them in the scene
	/// view.
	/// </summary>
	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public enum KeyCode { None, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public Touch(TouchPhase phase, Vector2 position) { this.phase = phase; this.position = position; }
	}

	public static class Input {
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }

		// Host side: what the player does. Down and up states last one frame.
		public static void SetMouseButton(int button, bool held) {
			if (held && !mouseHeld[button]) mouseDown[button] = true;
			if (!held && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = held;
		}
		public static void SetButton(string name, bool held) {
			if (held && !buttons.Contains(name)) buttonsDown.Add(name);
			if (held) buttons.Add(name); else buttons.Remove(name);
		}
		public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		// After a frame, a touch that began or moved is held still, and an ended one is gone.
		internal static void EndFrame() {
			Array.Clear(mouseDown, 0, 3);
			Array.Clear(mouseUp, 0, 3);
			buttonsDown.Clear();
			touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => new Touch(TouchPhase.Stationary, t.position)).ToArray();
		}

		internal static void Reset() {
			Array.Clear(mouseHeld, 0, 3);
			EndFrame();
			buttons.Clear();
			keys.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
			touches = new Touch[0];
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { }
	public class Font : Object { }

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour {
		// The camera on the active object tagged MainCamera.
		public static Camera main {
			// Unity gives the first enabled camera tagged MainCamera; this takes the object
			// FindGameObjectWithTag returns and its Camera without checking that the camera is
			// enabled.
			get {
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}
	}

	public struct LayerMask {
		public int value;
	}

	public class GUIStyle { }

	public class GUISkin {
		public Font font;
	}

	/// <summary>
	/// HitTest here uses pixelInset alone, while in Unity the object's transform position also
	/// places the texture on screen and enters the test.
	/// </summary>
	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
		// True for a screen point inside pixelInset.
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin();
		// What OnGUI drew in the last frame: each box or label's rect and text.
		public static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();

		public static void Box(Rect position, string text, GUIStyle style) { drawn.Add(new KeyValuePair<Rect, string>(position, text)); }
		public static void Label(Rect position, string text) { drawn.Add(new KeyValuePair<Rect, string>(position, text)); }
	}
}
