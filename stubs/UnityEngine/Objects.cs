// Stand-in for the Unity engine (not Unity's code): objects, components and the parts that the scripts use, with no renderer or sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be cloned in this stub, whereas Unity's Instantiate also
			// accepts a component and copies its whole object.
			GameObject clone = Clone((GameObject)original);
			clone.transform.position = position;
			clone.transform.localRotation = rotation;
			return clone;
		}

		static GameObject Clone(GameObject original) {
			var clone = new GameObject(original.name);
			clone.transform.position = original.transform.position;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Skip(1)) clone.components.Add(c.CopyTo(clone));
			foreach (Transform child in original.transform.children) Clone(child.gameObject).transform.parent = clone.transform;
			return clone;
		}

		// The object and its children leave the level at the end of the frame.
		public static void Destroy(Object o) {
			// The flag makes the object test false at once, whereas Unity keeps a destroyed object
			// alive until the end of the current update loop.
			o.destroyed = true;
			if (o is GameObject g) foreach (Transform child in g.transform.children) Destroy(child.gameObject);
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Application.objects.Where(o => o).SelectMany(o => o.components.OfType<T>()).ToArray();
	}

	public sealed class GameObject : Object {
		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Application.objects.Add(this);
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public static GameObject Find(string name) => Application.objects.Find(o => o && o.name == name);

		internal void SendMessage(string method, object value) {
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) m.Call(method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component CopyTo(GameObject g) {
			// Fields are copied shallowly, so references to the original or its parts still point
			// there, whereas Unity remaps references inside the copied hierarchy to the clone.
			var c = (Component)MemberwiseClone();
			c.gameObject = g;
			c.started = false;
			return c;
		}
	}

	public class Transform : Component {
		Vector3 p;
		Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		// A child follows its parent.
		public Vector3 position {
			get => p;
			set {
				foreach (Transform child in children) child.position += value - p;
				p = value;
			}
		}
		public Quaternion rotation => localRotation; // the scripts rotate only objects without a parent
		public Transform parent {
			get => up;
			// The old parent keeps this child in its list, and null throws, whereas Unity moves
			// the child and accepts null to detach it.
			set { up = value; value.children.Add(this); }
		}
		public void Translate(Vector3 v) => position += v;
		public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
		public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
	}

	public class MonoBehaviour : Component {
		public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);
		public void InvokeRepeating(string method, float time, float repeatRate) =>
			Application.scheduled.Add(new Scheduled { by = this, at = Time.time + time, every = repeatRate, method = method });
		public void CancelInvoke() => Application.scheduled.RemoveAll(s => s.by == this && s.routine == null);
		public void StartCoroutine(string method) => Resume((IEnumerator)Call(method));

		internal void Resume(IEnumerator routine) {
			if (routine.MoveNext())
				Application.scheduled.Add(new Scheduled { by = this, at = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine = routine });
		}

		// Messages are found by name, private ones too, and called only where the script declares them.
		internal object Call(string method, params object[] args) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	class Scheduled {
		internal MonoBehaviour by;
		internal float at, every;
		internal string method;
		internal IEnumerator routine;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum ForceMode { Impulse }

	// Mass 1: an impulse adds to the velocity.
	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
		public void AddTorque(Vector3 torque) => angularVelocity += torque;
	}

	public class Collider : Component {
		public bool isTrigger;
	}
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
	}
	public class Collision { }

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}
	public class Material {
		public Color color;
	}
	public class Sprite { }
	public class TextMesh : Component {
		public string text;
	}
	public class Animator : Component {
		public void SetBool(string name, bool value) { } // no animation here
	}
	public class AudioClip { }
	public class AudioSource : Component {
		public AudioClip clip;
		public void Play() { } // no sound device here
	}
	public class HideInInspector : Attribute { }
}
