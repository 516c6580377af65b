// Stand-in for the Unity engine: the value types, sound, animation and UI components the game's
// scripts call. Nothing is drawn or heard; what would be prints one line.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion ();
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1;
		}
	}

	public class SpriteRenderer : Component {
		public Color color = new Color (1, 1, 1);
	}

	/// <summary>
	/// Plays no animation: it keeps the parameters that are on, and prints each trigger.
	/// </summary>
	public class Animator : Component {
		List<string> on = new List<string> ();

		public void SetTrigger (string parameter) {
			Console.WriteLine (gameObject.name + " " + parameter);
			on.Add (parameter);
		}

		public void SetBool (string parameter, bool value) {
			on.Remove (parameter);
			if (value) {
				on.Add (parameter);
			}
		}

		public bool GetBool (string parameter) {
			return on.Contains (parameter);
		}
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip (string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		float playingUntil;

		public bool isPlaying {
			get { return Time.time < playingUntil; }
		}

		public void Play () {
			PlayDelayed (0);
		}

		/// <summary>
		/// isPlaying is true from the call, through the delay, until the clip's length has passed.
		/// </summary>
		public void PlayDelayed (float delay) {
			Sound (clip, delay);
		}

		public void PlayOneShot (AudioClip oneShot) {
			Sound (oneShot, 0);
		}

		public void Stop () {
			playingUntil = 0;
		}

		void Sound (AudioClip sound, float delay) {
			Console.WriteLine ("play " + sound.name);
			playingUntil = Time.time + delay + sound.length;
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		string shown;

		public string text {
			get { return shown; }
			set {
				shown = value;
				Console.WriteLine (gameObject.name + " " + value);
			}
		}
	}

	public class Image : Component {
	}
}
