// Stands in for the Unity engine: only the members that the game's scripts call, and the engine's part that they rely on
// (build settings, scene loading, the frame loop and coroutines). Scenes are laid out by the host through Engine.layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a null reference is false here; Unity's operator also treats a destroyed object as
		/// false.
		/// </summary>
		public static implicit operator bool (Object o) { return o != null; }
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject> ();
		public List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			scene.Add (this);
			transform = AddComponent<Transform> ();
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			var component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public static GameObject Find (string name) { return scene.Find (o => o.activeSelf && o.name == name); }

		public static GameObject FindWithTag (string tag) { return scene.Find (o => o.activeSelf && o.tag == tag); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) { Engine.Run (routine); }
	}

	public class Transform : Component {
		public Transform lookingAt;

		/// <summary>
		/// Only records the target and rotates nothing, unlike Unity, which turns the transform to
		/// face it.
		/// </summary>
		public void LookAt (Transform target) { lookingAt = target; }
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class BoxCollider : Behaviour {}
	public class SpriteRenderer : Behaviour {}
	public class Camera : Behaviour {}
	public struct RaycastHit {}
	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("sound: " + clip.name); }
	}

	public class TextMesh : Component {
		public string text;
	}

	public class HideInInspector : Attribute {}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input {
		public static KeyCode pressed;

		/// <summary>
		/// Holds at most one key per frame, which Frame resets to None, unlike Unity, which tracks
		/// every key.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) { return key == pressed; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine ("log: " + message); }
	}

	public static class Resources {
		// The game's sounds are missing art: a blank placeholder of that name.
		public static T Load<T> (string path) where T : Object, new() { return new T { name = path }; }
	}

	public static class PlayerPrefs {
		public static Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key) { return values.GetValueOrDefault (key); }

		public static void SetInt (string key, int value) { values[key] = value; }

		public static void DeleteAll () { values.Clear (); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 1 / 3f;
	}

	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;
		public static string bundleIdentifier = "com.Company.ProductName";
		public static string companyName = "DefaultCompany";

		public static void LoadLevel (int index) { Engine.pending = index; }

		/// <summary>
		/// An unknown name gives index -1, so nothing loads and nothing is logged, unlike Unity,
		/// which logs an error.
		/// </summary>
		public static void LoadLevel (string name) { Engine.pending = Array.IndexOf (Engine.scenes, name); }

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			Engine.quit = true;
		}

		public static void OpenURL (string url) { Console.WriteLine ("open URL: " + url); }
	}

	// The engine's part: the build settings, scene loading at the end of a frame, and the frame loop.
	public static class Engine {
		public static string[] scenes;
		public static Action<string> layout;
		public static int pending = -1;
		public static bool quit;
		static double now;
		static List<(IEnumerator routine, double until)> routines = new List<(IEnumerator, double)> ();

		public static void Run (IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				routines.Add ((routine, Until (routine.Current)));
			}
		}

		static double Until (object yielded) { return now + (yielded is WaitForSeconds wait ? wait.seconds : 0); }

		static void Call (MonoBehaviour behaviour, string method)
		{
			behaviour.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (behaviour, null);
		}

		// One frame of 0.1 s: Awake, Start once, Update on the enabled behaviours of active objects, then the coroutines.
		public static void Frame ()
		{
			// Each frame is a fixed 0.1 s scaled by timeScale. Unity measures the real frame time
			// and caps it at maximumDeltaTime, which this stub never reads.
			Time.deltaTime = 0.1f * Time.timeScale;
			now += Time.deltaTime;
			var behaviours = GameObject.scene.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
			foreach (var b in behaviours.Where (b => !b.awoken)) {
				b.awoken = true;
				Call (b, "Awake");
			}
			foreach (var b in behaviours.Where (b => b.enabled && !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			foreach (var b in behaviours.Where (b => b.enabled)) {
				Call (b, "Update");
			}
			foreach (var r in routines.ToList ().Where (r => now >= r.until)) {
				routines.Remove (r);
				Run (r.routine);
			}
			Input.pressed = KeyCode.None;
			if (pending >= 0) {
				Load ();
				Frame ();
			}
		}

		// Destroys the old scene's objects and their coroutines, then lays out the new one.
		static void Load ()
		{
			int index = pending;
			pending = -1;
			Application.loadedLevelName = scenes[index];
			Application.loadedLevel = index;
			GameObject.scene.Clear ();
			routines.Clear ();
			Console.WriteLine ("scene loaded: " + Application.loadedLevelName);
			layout (Application.loadedLevelName);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public float fillAmount;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
