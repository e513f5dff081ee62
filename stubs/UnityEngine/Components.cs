// Stand-in for the Unity engine (not Unity's code): the built-in components and small types that the scripts use.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, VelocityChange }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape, LeftArrow, RightArrow }
	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public class HideInInspector : System.Attribute { }

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// Its velocity moves the body each frame.
	public class Rigidbody : Component
	{
		/// <summary>
		/// Velocity changes only through AddForce or direct assignment, so there is no gravity or
		/// drag here, unlike Unity, where a Rigidbody falls under gravity by default.
		/// </summary>
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += mode == ForceMode.VelocityChange ? force : force * (Time.fixedDeltaTime / mass);
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
		public Transform transform => gameObject.transform;
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Vector3 point;
	}

	public class AnimationState
	{
		public float length;
	}

	// Named clips with a length; Play and CrossFade make one the playing clip.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState> ();
		public string playing;
		public AnimationState this[string name] => clips[name];
		public void AddClip (string name, float length) => clips[name] = new AnimationState { length = length };
		public void Play (string animation) => playing = animation;
		/// <summary>
		/// CrossFade switches clips at once, just like Play, unlike Unity, which blends the clips
		/// over a fade time.
		/// </summary>
		public void CrossFade (string animation) => playing = animation;
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) => bools[name] = value;
		public bool GetBool (string name) => bools.TryGetValue (name, out bool value) && value;
	}

	public class AudioClip : Object { }

	// No sound here.
	public class AudioSource : Behaviour
	{
		public void PlayOneShot (AudioClip clip) { }
	}

	public class ParticleSystem : Component { }

	public class TextMesh : Component { }

	// While enabled it walks its transform straight toward its destination at its speed.
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination;
		public float speed = 3.5f;
		public float remainingDistance => Vector3.Distance (transform.position, destination);

		void Update ()
		{
			transform.position = Vector3.MoveTowards (transform.position, destination, speed * Time.deltaTime);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}
