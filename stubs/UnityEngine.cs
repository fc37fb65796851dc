// Stand-in for the Unity engine: only the members that src/, the example and the tests call, and
// Engine, a small loop that plays frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name { get; set; }

		public override string ToString () => name;

		/// <summary>
		/// Unity defers destruction to the end of the frame; here the object and everything under
		/// it leave Engine.Objects at once, so Find gives null right away.
		/// </summary>
		public static void Destroy (GameObject obj) { obj.destroyed = true; Engine.Objects.RemoveAll (o => o.IsUnder (obj)); }

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			// Unlike Unity, which copies the original's components and children, this copy has
			// only a Transform and the name with (Clone).
			var copy = new GameObject (original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		internal bool destroyed;
		internal List<Component> components = new ();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.Objects.Add (this);
		}

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal bool IsUnder (GameObject root)
		{
			for (var t = transform; t != null; t = t.parent)
				if (t.gameObject == root)
					return true;
			return false;
		}

		public void SetActive (bool value) { activeSelf = value; }

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new ()
		{
			// Unity runs Awake inside AddComponent on an active object; here Awake waits for the
			// next Engine frame.
			var c = new T { gameObject = this, name = name };
			components.Add (c);
			return c;
		}

		// Physics isn't simulated: the caller sends OnTriggerEnter, OnTriggerExit and OnCollisionEnter.
		public void SendMessage (string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				Engine.Call (b, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		/// <summary>
		/// Unity skips inactive children unless asked to include them; this returns components from
		/// every object under this one, active or not.
		/// </summary>
		public T[] GetComponentsInChildren<T> () => Engine.Objects.Where (o => o.IsUnder (gameObject)).SelectMany (o => o.components.OfType<T> ()).ToArray ();
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		List<(IEnumerator routine, float at)> routines = new ();

		public static void print (object message) { Console.WriteLine (message); }

		// Runs the routine to its first yield; Engine resumes it once its wait is over.
		public void StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ())
				routines.Add ((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0.001f)));
		}

		internal void Resume ()
		{
			foreach (var r in routines.Where (r => r.at <= Time.time).ToList ()) {
				routines.Remove (r);
				StartCoroutine (r.routine);
			}
		}

		public void Invoke (string methodName, float time) { StartCoroutine (Delay (methodName, time)); }

		IEnumerator Delay (string methodName, float time)
		{
			yield return new WaitForSeconds (time);
			Engine.Call (this, methodName);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator - (Vector3 a, Vector3 b) => new (a.x - b.x, a.y - b.y, a.z - b.z);

		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);

		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			float k = maxDistanceDelta / d.magnitude;
			return k >= 1 || float.IsNaN (k) ? target : new (current.x + d.x * k, current.y + d.y * k, current.z + d.z * k);
		}

		public override string ToString () => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	// y is the heading, x the pitch.
	public struct Quaternion {
		System.Numerics.Quaternion q;

		Quaternion (System.Numerics.Quaternion q) { this.q = q; }

		public static Quaternion identity => new (System.Numerics.Quaternion.Identity);

		public static Quaternion LookRotation (Vector3 forward) => new (System.Numerics.Quaternion.CreateFromYawPitchRoll (MathF.Atan2 (forward.x, forward.z), -MathF.Atan2 (forward.y, MathF.Sqrt (forward.x * forward.x + forward.z * forward.z)), 0));

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => new (System.Numerics.Quaternion.Slerp (a.q, b.q, Math.Clamp (t, 0, 1)));

		public static Vector3 operator * (Quaternion rotation, Vector3 point)
		{
			var p = System.Numerics.Vector3.Transform (new (point.x, point.y, point.z), rotation.q);
			return new (p.X, p.Y, p.Z);
		}
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Animation : Behaviour {
		public string playing;

		public void Play (string animation) { playing = animation; }
	}

	public class Animator : Behaviour {
		public Dictionary<string, float> floats = new ();

		public void SetFloat (string name, float value) { floats [name] = value; }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play () { isPlaying = true; }

		public void Stop () { isPlaying = false; }
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider { }

	public class Collision {
		public GameObject gameObject;
	}

	public class CanvasGroup : Behaviour {
		/// <summary>
		/// Unity's CanvasGroup starts with alpha 1 and both flags true; here they start at 0 and
		/// false.
		/// </summary>
		public float alpha;
		public bool interactable, blocksRaycasts;
	}

	// Plays frames: Awakes, then Starts, FixedUpdate on 0.02 s steps, Update each 1/60 s, then
	// coroutines and Invoke timers; only enabled scripts on active objects run.
	public static class Engine {
		public static List<GameObject> Objects = new ();
		static int frames, steps;

		public static void Clear ()
		{
			Objects.Clear ();
			frames = steps = 0;
			Time.time = 0;
		}

		public static void Play (float seconds)
		{
			for (int n = (int) MathF.Round (seconds * 60); n > 0; n--) {
				var live = Live ();
				live.ForEach (b => Ready (b, false));
				live.ForEach (b => Ready (b, true));
				Time.time = ++frames / 60f;
				Time.deltaTime = 0.02f;
				for (; (steps + 1) * 6 <= frames * 5; steps++)
					Send ("FixedUpdate");
				Time.deltaTime = 1 / 60f;
				Send ("Update");
				Live ().ForEach (b => b.Resume ());
			}
		}

		static List<MonoBehaviour> Live () => Objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<MonoBehaviour> ()).Where (b => b.enabled).ToList ();

		static void Ready (MonoBehaviour b, bool start)
		{
			if (!b.awoken) {
				b.awoken = true;
				Call (b, "Awake");
			}
			if (start && !b.started) {
				b.started = true;
				Call (b, "Start");
			}
		}

		static void Send (string methodName)
		{
			foreach (var b in Live ())
				if (b.gameObject.activeInHierarchy) {
					Ready (b, true);
					Call (b, methodName);
				}
		}

		// A script's exception is logged, as Unity does.
		internal static void Call (MonoBehaviour b, string methodName, object value = null)
		{
			try {
				b.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, value == null ? null : new [] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Slider : Component {
		/// <summary>
		/// Unity's Slider clamps value between minValue and maxValue, 0 and 1 by default; here any
		/// value is kept.
		/// </summary>
		public float value;
	}
}

namespace UnityEngine.SceneManagement {
}
