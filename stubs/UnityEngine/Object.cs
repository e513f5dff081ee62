// Stand-in for the Unity engine (not Unity's code): objects, components and the behaviours' messages.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Like the engine's, an object tests false once it is destroyed.
		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		public static void Destroy (Object obj, float t = 0)
		{
			Engine.After (null, t, () => Engine.Remove (obj));
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Engine.Clone (original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			Add (c);
			return c;
		}

		internal void Add (Component c)
		{
			c.gameObject = this;
			components.Add (c);
			// Only Awake is called here, whereas Unity also sends OnEnable to an enabled
			// behaviour.
			c.Call ("Awake");
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			if (activeInHierarchy)
				foreach (Component c in components)
					if (c is T t)
						found.Add (t);
			foreach (Transform child in transform.children)
				found.AddRange (child.gameObject.GetComponentsInChildren<T> ());
			return found.ToArray ();
		}

		// Calls the method on every component that has it; an error is logged when none has and one is required.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray ())
				received |= c.Call (methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name) => Engine.objects.Find (o => o.name == name && o.activeInHierarchy);
		public static GameObject FindGameObjectWithTag (string tag) => Engine.objects.Find (o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal bool Call (string methodName, object value = null)
		{
			MethodInfo m = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || m.GetParameters ().Length > 1)
				return false;
			m.Invoke (this, m.GetParameters ().Length == 1 ? new[] { value } : null);
			return true;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke (string methodName, float time)
		{
			Engine.After (this, time, () => Call (methodName));
		}

		public void StartCoroutine (string methodName)
		{
			Resume ((IEnumerator)GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null));
		}

		void Resume (IEnumerator routine)
		{
			// Any yield other than WaitForSeconds resumes after 0 s. When it is reached during
			// Update, it resumes in that same frame's timer pass, whereas Unity resumes a yield
			// return null on the next frame.
			if (routine.MoveNext ())
				Engine.After (this, routine.Current is WaitForSeconds wait ? wait.seconds : 0, () => Resume (routine));
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		// Setting the parent keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];

		public void LookAt (Vector3 worldPosition)
		{
			if ((worldPosition - position).magnitude > 0)
				rotation = Quaternion.LookRotation (worldPosition - position);
		}
	}
}
