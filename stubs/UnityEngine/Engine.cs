// Stand-in for the Unity engine (not Unity's code): the frame loop that the host's part runs, time, input,
// plain sphere physics and the engine's services. No renderer, no sound.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The host's part (the start, the tests) builds a scene in code and runs it here frame by frame.
	public static class Engine
	{
		public const float frameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject> ();
		static List<(Behaviour owner, float time, Action action)> timers = new List<(Behaviour, float, Action)> ();

		public static void Reset ()
		{
			objects.Clear ();
			timers.Clear ();
			Physics.contacts.Clear ();
			Input.EndFrame ();
			PlayerPrefs.DeleteAll ();
			Time.time = 0;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
			Application.loadedLevelName = Application.openedURL = null;
			Application.quitRequested = false;
		}

		// Takes an object out of the scene, to serve as a prefab for Instantiate.
		public static GameObject MakePrefab (GameObject prefab)
		{
			objects.Remove (prefab);
			foreach (Transform child in prefab.transform.children)
				MakePrefab (child.gameObject);
			return prefab;
		}

		public static void Frame (int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				// deltaTime is a fixed 0.02 s scaled by timeScale, unlike Unity's measured frame
				// time, so a timeScale of 0 stops Time.time and all velocity-driven motion.
				Time.deltaTime = frameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				foreach (Behaviour b in Live ())
					if (!b.started)
					{
						b.started = true;
						b.Call ("Start");
					}
				// Physics steps exactly once per frame, before Update, whereas Unity runs fixed
				// steps at their own rate, zero or several per frame.
				Physics.Step ();
				foreach (Behaviour b in Live ())
					if (b.started && b.enabled && b.gameObject.activeInHierarchy)
						b.Call ("Update");
				foreach (var timer in timers.ToArray ())
					if (timer.time <= Time.time && timers.Remove (timer) && (timer.owner == null || timer.owner))
						timer.action ();
				Input.EndFrame ();
			}
		}

		internal static void After (Behaviour owner, float delay, Action action)
		{
			timers.Add ((owner, Time.time + delay, action));
		}

		static List<Behaviour> Live ()
		{
			List<Behaviour> live = new List<Behaviour> ();
			foreach (GameObject o in objects.ToArray ())
				if (o.activeInHierarchy)
					foreach (Component c in o.components)
						if (c is Behaviour b && b.enabled)
							live.Add (b);
			return live;
		}

		internal static void Remove (Object o)
		{
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray ())
					Remove (child.gameObject);
				g.transform.parent?.children.Remove (g.transform);
				foreach (Component c in g.components)
					c.destroyed = true;
				objects.Remove (g);
			}
			else if (o is Component c)
				c.gameObject.components.Remove (c);
			o.destroyed = true;
		}

		// A copy of the object with its components' field values and its children.
		internal static GameObject Clone (GameObject original, Transform parent)
		{
			GameObject clone = new GameObject (original.name);
			clone.tag = original.tag;
			clone.SetActive (original.activeSelf);
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components)
			{
				if (c is Transform)
					continue;
				// Every instance field is copied, private ones too, and any referenced list or
				// array is shared with the original. Unity's Instantiate copies only serialized
				// fields and gives the clone its own arrays and lists.
				Component copy = (Component)Activator.CreateInstance (c.GetType ());
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (copy, f.GetValue (c));
				if (copy is Behaviour b)
					b.started = false;
				clone.Add (copy);
			}
			foreach (Transform child in original.transform.children)
				Clone (child.gameObject, clone.transform);
			return clone;
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public static float fixedDeltaTime = Engine.frameTime;
	}

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		// The host puts touches here for the next frame.
		public static List<Touch> touches = new List<Touch> ();
		public static int touchCount => touches.Count;
		public static Touch GetTouch (int index) => touches[index];
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static bool GetKeyUp (KeyCode key) => up.Contains (key);
		// The host presses and releases keys; each counts in the next frame.
		public static void PressKey (KeyCode key) => down.Add (key);
		public static void ReleaseKey (KeyCode key) => up.Add (key);

		internal static void EndFrame ()
		{
			down.Clear ();
			up.Clear ();
			touches.Clear ();
		}
	}

	// Sphere colliders only: bodies move by their velocity, and touching spheres send the messages.
	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		static List<SphereCollider> Colliders ()
		{
			List<SphereCollider> all = new List<SphereCollider> ();
			foreach (GameObject o in Engine.objects)
				if (o.activeInHierarchy && o.GetComponent<SphereCollider> () is SphereCollider c)
					all.Add (c);
			return all;
		}

		// The nearest non-trigger collider along the ray; one the ray starts inside is not hit, as in the engine.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			bool found = false;
			foreach (SphereCollider c in Colliders ())
			{
				Vector3 m = origin - c.transform.position;
				float b = Vector3.Dot (m, d), outside = Vector3.Dot (m, m) - c.radius * c.radius, disc = b * b - outside;
				float t = -b - MathF.Sqrt (MathF.Max (disc, 0));
				// Trigger colliders are skipped here, unlike Unity's default query settings, which
				// let a raycast hit triggers.
				if (!c.isTrigger && outside > 0 && disc >= 0 && t >= 0 && t <= nearest)
				{
					nearest = t;
					found = true;
					hitInfo = new RaycastHit { transform = c.transform, point = origin + d * t };
				}
			}
			return found;
		}

		/// <summary>
		/// Unlike Unity, no Rigidbody is needed for these messages, and solid spheres pass through
		/// each other. Triggers get only OnTriggerStay and OnTriggerExit, never OnTriggerEnter, and
		/// solid contacts get only OnCollisionEnter.
		/// </summary>
		internal static void Step ()
		{
			foreach (GameObject o in Engine.objects)
				if (o.activeInHierarchy && o.GetComponent<Rigidbody> () is Rigidbody body)
					o.transform.position += body.velocity * Time.deltaTime;
			List<SphereCollider> all = Colliders ();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					SphereCollider a = all[i], b = all[j];
					bool trigger = a.isTrigger || b.isTrigger, was = contacts.Contains ((a, b));
					Vector3 pa = a.transform.position, pb = b.transform.position;
					if (Vector3.Distance (pa, pb) <= a.radius + b.radius)
					{
						touching.Add ((a, b));
						if (trigger)
							Send (a, b, "OnTriggerStay", b, a);
						else if (!was)
						{
							ContactPoint[] point = { new ContactPoint { point = pa + (pb - pa).normalized * a.radius } };
							Send (a, b, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = point }, new Collision { gameObject = a.gameObject, contacts = point });
						}
					}
					else if (trigger && was)
						Send (a, b, "OnTriggerExit", b, a);
				}
			contacts = touching;
		}

		static void Send (Collider a, Collider b, string message, object toA, object toB)
		{
			a.gameObject.SendMessage (message, toA, SendMessageOptions.DontRequireReceiver);
			b.gameObject.SendMessage (message, toB, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key) => ints.TryGetValue (key, out int value) ? value : 0;
		public static void SetInt (string key, int value) => ints[key] = value;
		public static void DeleteAll () => ints.Clear ();
	}

	// Scenes are not written here: loading one only records which it would be.
	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName, openedURL;
		public static bool quitRequested;

		public static void LoadLevel (int index)
		{
			loadedLevel = index;
			loadedLevelName = null;
			Debug.Log ("Application.LoadLevel: " + index);
		}

		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			Debug.Log ("Application.LoadLevel: " + name);
		}

		public static void OpenURL (string url)
		{
			openedURL = url;
			Debug.Log ("Application.OpenURL: " + url);
		}

		public static void Quit ()
		{
			quitRequested = true;
			Debug.Log ("Application.Quit");
		}
	}

	public static class Screen
	{
		public static int width => 800;
		public static int height => 480;
	}
}
