// The engine's own part of the Unity stand-in, kept small: the scene list, the objects of the
// loaded scene, the frame loop (Awake, Start, Update, then due coroutines), the touches and keys
// of the next frames, and whether Quit was called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public double wake;
		}

		/// <summary>The scene builders, by the names that SceneManager.LoadScene takes.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		public static string sceneName;
		/// <summary>The objects of the loaded scene, in the order they were made.</summary>
		public static readonly List<GameObject> scene = new List<GameObject> ();
		/// <summary>One touch a frame, in order.</summary>
		public static readonly Queue<Touch> touches = new Queue<Touch> ();
		/// <summary>Keys that are down in the next frame.</summary>
		public static readonly List<KeyCode> keys = new List<KeyCode> ();
		public static bool quit;
		/// <summary>Scaled time since the start.</summary>
		public static double clock { get; private set; }
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();

		public static void Frame (float seconds = 0.02f) {
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			Input.touch = touches.Count > 0 ? touches.Dequeue () : null;
			Input.keys = keys.ToList ();
			keys.Clear ();
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.awoken)) {
				b.awoken = true;
				Call (b, "Awake");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => !b.started && b.enabled)) {
				b.started = true;
				Call (b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours ().Where (b => b.started && b.enabled)) {
				if (b.gameObject.activeInHierarchy) {
					Call (b, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToList ()) {
				if (c.wake <= clock && coroutines.Remove (c)) {
					Step (c);
				}
			}
		}

		/// <summary>Runs frames of 0.02 s for the given seconds.</summary>
		public static void Run (float seconds) {
			for (int k = 0; k < Math.Round (seconds / 0.02f); k++) {
				Frame ();
			}
		}

		static List<MonoBehaviour> Behaviours () {
			return scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		}

		/// <summary>Calls a message (Awake, Update, OnTriggerEnter2D, a button's method) by name, as the engine does.</summary>
		internal static void Call (MonoBehaviour behaviour, string methodName, object value = null) {
			MethodInfo method = behaviour.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke (behaviour, method.GetParameters ().Length == 0 ? null : new[] { value });
		}

		/// <summary>Resumes a coroutine to its next yield, and keeps it while it waits.</summary>
		internal static void Step (Coroutine c) {
			if (c.owner.gameObject.activeInHierarchy && c.routine.MoveNext ()) {
				c.wake = clock + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0f);
				coroutines.Add (c);
			}
		}

		internal static void Remove (GameObject obj) {
			obj.alive = false;
			scene.Remove (obj);
			coroutines.RemoveAll (c => c.owner.gameObject == obj);
			foreach (Transform child in obj.transform.children.ToList ()) {
				Remove (child.gameObject);
			}
		}
	}
}
