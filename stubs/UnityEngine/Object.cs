// Stand-in for the Unity engine: objects, components and behaviours, with only the members the
// game's scripts call. It renders nothing; Engine.cs runs their frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	public class Object {
		internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object obj) {
			return obj != null && !obj.destroyed;
		}

		/// <summary>
		/// An active copy of a GameObject with copies of its components; Awake runs on them, Start later.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject is accepted and its children are not copied, whereas Unity's
			// Instantiate also clones a component's object and the whole hierarchy.
			GameObject source = (GameObject) original;
			GameObject copy = new GameObject (source.name);
			copy.transform.position = position;
			foreach (Component component in source.components) {
				copy.Attach ((Component) component.MemberwiseClone ());
			}
			foreach (MonoBehaviour behaviour in copy.components.OfType<MonoBehaviour> ().ToList ()) {
				behaviour.Call ("Awake");
			}
			return copy;
		}

		/// <summary>
		/// Takes effect at once, where Unity waits until the end of the frame; a Component argument
		/// throws here, where Unity removes just that component.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject gameObject = (GameObject) obj;
			gameObject.destroyed = true;
			gameObject.components.ForEach (component => component.destroyed = true);
			Engine.objects.Remove (gameObject);
			gameObject.transform.children.ForEach (child => Destroy (child.gameObject));
		}

		public static void DontDestroyOnLoad (Object target) {
			((GameObject) target).kept = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool activeSelf = true;
		internal bool kept;
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add (this);
		}

		internal bool active {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.active); }
		}

		internal bool survivesLoad {
			get { return kept || (transform.parent != null && transform.parent.gameObject.survivesLoad); }
		}

		/// <summary>
		/// Gives the component its own copy of every List field, an empty one where it has none, as
		/// Unity's serializer leaves them.
		/// </summary>
		internal void Attach (Component component) {
			component.gameObject = this;
			foreach (FieldInfo field in component.GetType ().GetFields (members)) {
				if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition () == typeof(List<>)) {
					object items = field.GetValue (component);
					field.SetValue (component, items == null ? Activator.CreateInstance (field.FieldType) : Activator.CreateInstance (field.FieldType, items));
				}
			}
			components.Add (component);
		}

		/// <summary>
		/// Components without a parameterless constructor, such as CrowdieRow, are made without one.
		/// </summary>
		public T AddComponent<T> () where T : Component {
			Type type = typeof(T);
			T component = (T) (type.GetConstructor (Type.EmptyTypes) != null ? Activator.CreateInstance (type) : RuntimeHelpers.GetUninitializedObject (type));
			Attach (component);
			if (active && component is MonoBehaviour) {
				(component as MonoBehaviour).Call ("Awake");
			}
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Inactive children are searched too, unlike Unity, whose default skips them.
		/// </summary>
		public T[] GetComponentsInChildren<T> () {
			List<T> found = components.OfType<T> ().ToList ();
			foreach (Transform child in transform.children) {
				found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			}
			return found.ToArray ();
		}

		public void SetActive (bool value) {
			activeSelf = value;
			if (value) {
				Console.WriteLine ("show " + name);
			}
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (obj => obj.active && obj.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponents<T> () {
			return gameObject.components.OfType<T> ().ToArray ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			// Null throws here and an old parent keeps this in its children, while Unity accepts
			// null and detaches from the old parent.
			set {
				parentTransform = value;
				value.children.Add (this);
			}
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal void Call (string methodName) {
			MethodInfo method = GetType ().GetMethod (methodName, members);
			if (method != null) {
				((Action) method.CreateDelegate (typeof(Action), this)) ();
			}
		}

		/// <summary>
		/// Runs the named IEnumerator method, with value as its argument where it takes one, up to its
		/// first yield.
		/// </summary>
		public Coroutine StartCoroutine (string methodName, object value = null) {
			MethodInfo method = GetType ().GetMethod (methodName, members);
			object[] arguments = method.GetParameters ().Length == 0 ? null : new object[] { value };
			Coroutine coroutine = new Coroutine { owner = this, routine = (IEnumerator) method.Invoke (this, arguments) };
			Engine.coroutines.Add (coroutine);
			coroutine.Resume ();
			return coroutine;
		}

		public void StopCoroutine (Coroutine coroutine) {
			coroutine.done = true;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal bool done;

		internal void Resume () {
			done = !routine.MoveNext ();
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
