// Stand-in for the Unity engine: its frame loop and the static services the game's scripts call.
// The terminal is its screen and speaker, one line each. Engine is the host's side: it registers
// scenes built in code, presses keys and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Engine {
		public const float Step = .02f;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static int frame;

		public static bool QuitCalled { get; internal set; }

		public static void RegisterScene (string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>
		/// GetKeyDown is true for the key in the next frame, GetKeyUp in the frame after.
		/// </summary>
		public static void Press (KeyCode key) {
			Input.pressed.Add (key);
		}

		/// <summary>
		/// Clears everything, kept objects too, and loads the first scene at time 0.
		/// </summary>
		public static void Begin (string scene) {
			objects.ToList ().ForEach (Object.Destroy);
			coroutines.Clear ();
			Input.pressed.Clear ();
			frame = 0;
			Time.time = 0;
			QuitCalled = false;
			Load (scene);
		}

		public static void Frame () {
			frame++;
			// Time advances exactly one Step per frame whatever the real time is, while Unity's
			// Time.time follows elapsed time.
			Time.time = frame * Step;
			Input.up = Input.down;
			Input.down = Input.pressed;
			Input.pressed = new List<KeyCode> ();

			List<MonoBehaviour> waiting;
			while ((waiting = Behaviours ().Where (behaviour => !behaviour.started).ToList ()).Count > 0) {
				foreach (MonoBehaviour behaviour in waiting) {
					behaviour.started = true;
					behaviour.Call ("Start");
				}
			}
			// FixedUpdate runs exactly once per frame, before Update, while Unity runs it as many
			// times as elapsed time calls for.
			foreach (string method in new[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour behaviour in Behaviours ()) {
					if (behaviour && behaviour.started) {
						behaviour.Call (method);
					}
				}
			}
			foreach (Coroutine coroutine in coroutines.ToList ()) {
				if (coroutine.owner && !coroutine.done && Time.time >= coroutine.resumeAt) {
					coroutine.Resume ();
				}
			}
			coroutines.RemoveAll (coroutine => coroutine.done || !coroutine.owner);
			if (SceneManagement.SceneManager.pending != null) {
				objects.Where (obj => !obj.survivesLoad).ToList ().ForEach (Object.Destroy);
				Load (SceneManagement.SceneManager.pending);
			}
		}

		static void Load (string scene) {
			SceneManagement.SceneManager.pending = null;
			SceneManagement.SceneManager.active.name = scene;
			Console.WriteLine ("scene " + scene);
			scenes[scene] ();
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.Where (obj => obj.active).SelectMany (obj => obj.components.OfType<MonoBehaviour> ()).ToList ();
		}
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	public enum KeyCode { Space, Escape }

	public static class Input {
		internal static List<KeyCode> pressed = new List<KeyCode> ();
		internal static List<KeyCode> down = new List<KeyCode> ();
		internal static List<KeyCode> up = new List<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return up.Contains (key);
		}
	}

	public static class Application {
		public static void Quit () {
			Engine.QuitCalled = true;
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}

		public static float Range (float min, float max) {
			// Max is never returned here, while Unity's float Range can return max.
			return min + (float) random.NextDouble () * (max - min);
		}
	}
}

namespace UnityEngine.SceneManagement {

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		internal static string pending;
		internal static Scene active;

		public static void LoadScene (string sceneName) {
			pending = sceneName;
		}

		public static Scene GetActiveScene () {
			return active;
		}
	}
}
