// Plain stand-in for the Unity engine, which is not rebuilt here: no renderer, no physics, no
// animation. It holds only the members that the game's scripts call, and Host (in Host.cs) does
// the engine's own part: the scene list, the frame loop and the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>Clones the object, its components and its children into the scene, active.</summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = Clone (original, null);
			clone.name = original.name + "(Clone)";
			clone.SetActive (true);
			clone.transform.position = position;
			return clone;
		}

		static GameObject Clone (GameObject original, Transform parent) {
			GameObject clone = new GameObject (original.name) { tag = original.tag };
			clone.SetActive (original.activeSelf);
			clone.transform.position = original.transform.position;
			clone.transform.SetParent (parent);
			foreach (Component component in original.components) {
				Component copy = (Component)component.MemberwiseClone ();
				copy.gameObject = clone;
				clone.components.Add (copy);
			}
			foreach (Transform child in original.transform.children) {
				Clone (child.gameObject, clone.transform);
			}
			return clone;
		}

		/// <summary>Removes the object and its children from the scene.</summary>
		public static void Destroy (GameObject obj) {
			obj.transform.SetParent (null);
			Host.Remove (obj);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		internal bool alive = true;
		public bool activeSelf { get; private set; } = true;

		/// <summary>A new object goes into the scene being loaded.</summary>
		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.scene.Add (this);
		}

		public bool activeInHierarchy => alive && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Active objects of the scene, children included, the newest first.</summary>
		public static GameObject Find (string name) {
			return Host.scene.LastOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		/// <summary>Calls the method on each MonoBehaviour of the object, as the engine delivers clicks, events and contacts.</summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ()) {
				Host.Call (behaviour, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component {
		public Vector3 position;
		internal Transform parent;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 up => new Vector3 (0f, 1f, 0f);

		public void Translate (Vector3 translation) {
			position = position + translation;
		}

		public void SetParent (Transform p) {
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		/// <summary>Runs the routine to its first yield at once; the host resumes it when its wait is over.</summary>
		public void StartCoroutine (IEnumerator routine) {
			Host.Step (new Host.Coroutine { owner = this, routine = routine });
		}

		public void StopAllCoroutines () {
			Host.coroutines.RemoveAll (c => c.owner == this);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public struct Vector2 {
		public float x;
		public float y;
		public static Vector2 right => new Vector2 (1f, 0f);
		public static Vector2 up => new Vector2 (0f, 1f);

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator - (Vector2 a) => new Vector2 (-a.x, -a.y);
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion ();
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static void InitState (int seed) {
			random = new System.Random (seed);
		}

		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}
	}

	public static class Screen {
		public static int height = 1080;
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>The frame's time times timeScale, set by the host at each frame.</summary>
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static Touch? touch;
		internal static List<KeyCode> keys = new List<KeyCode> ();
		public static int touchCount => touch == null ? 0 : 1;

		public static Touch GetTouch (int index) => touch.Value;

		public static bool GetKeyDown (KeyCode key) => keys.Contains (key);
	}

	/// <summary>Reads "jar:file://A!/B" as the file B under the folder A.</summary>
	public class WWW {
		public readonly byte[] bytes;
		public bool isDone => true;

		public WWW (string url) {
			string[] parts = url.Substring ("jar:file://".Length).Split ("!/");
			bytes = File.ReadAllBytes (Path.Combine (parts [0], parts [1]));
		}
	}

	public static class Application {
		/// <summary>The app's own folder, where the build puts assets/mtk.db.</summary>
		public static string dataPath = AppContext.BaseDirectory.TrimEnd ('/', '\\');
		/// <summary>A writable folder under the user's local application data; the host may point it elsewhere.</summary>
		public static string persistentDataPath = Directory.CreateDirectory (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "quizrunner")).FullName;

		public static void LoadLevel (string name) {
			SceneManagement.SceneManager.LoadScene (name);
		}

		public static void Quit () {
			Host.quit = true;
		}
	}

	public enum ForceMode2D { Impulse }

	public class Rigidbody2D : Component {
		public Vector2 velocity;

		/// <summary>An impulse changes the velocity of a body of mass 1.</summary>
		public void AddForce (Vector2 force, ForceMode2D mode) {
			velocity = velocity + force;
		}
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetBool (string name, bool value) {
			bools [name] = value;
		}

		public bool GetBool (string name) => bools.GetValueOrDefault (name);
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
	}

	public enum CapsuleDirection2D { Vertical, Horizontal }

	public class CapsuleCollider2D : Collider2D {
		public Vector2 size;
		public CapsuleDirection2D direction;
	}

	public class TextMesh : Component {
		public string text;
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Clears the scene and builds the named one; a name the host has not listed is an error and the scene stays.</summary>
		public static void LoadScene (string sceneName) {
			if (!Host.scenes.TryGetValue (sceneName, out Action build)) {
				Console.Error.WriteLine ("Scene '" + sceneName + "' couldn't be loaded: it is not in the scene list");
				return;
			}
			foreach (GameObject obj in Host.scene.ToList ()) {
				Host.Remove (obj);
			}
			Host.sceneName = sceneName;
			build ();
		}
	}
}
