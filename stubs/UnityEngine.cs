// A plain stand-in for the Unity engine (UnityEngine), the host that loads the scripts in src/; Unity is
// not served here. It is no physics engine and no renderer: values are held and never simulated. It has
// only the members that src/, the example and the tests call; Engine does the host's part of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> doomed = new List<Object>();
		static List<(IEnumerator routine, int frame, float due)> routines = new List<(IEnumerator, int, float)>();
		internal static HashSet<string> buttons = new HashSet<string>();
		static int frame;
		static float time;

		// One frame: Start for the behaviours not started yet, Update for the started ones, the coroutines
		// that are due, then the frame's Destroy calls.
		public static void Frame(float deltaTime, params string[] buttonsDown)
		{
			Time.deltaTime = deltaTime;
			buttons = new HashSet<string>(buttonsDown);
			frame++;
			for (int i = 0; i < behaviours.Count; i++)
				if (!behaviours[i].started && behaviours[i])
				{
					behaviours[i].started = true;
					behaviours[i].Call("Start", null);
				}
			foreach (MonoBehaviour each in behaviours.ToArray())
				if (each.started && each)
					each.Call("Update", null);
			foreach (var each in routines.ToArray())
				if (each.frame < frame && each.due <= time)
				{
					routines.Remove(each);
					Run(each.routine);
				}
			foreach (Object each in doomed.ToArray())
				each.Remove();
			doomed.Clear();
			time += deltaTime;
			buttons.Clear();
		}

		public static void Reset()
		{
			behaviours.Clear();
			doomed.Clear();
			routines.Clear();
			frame = 0;
			time = 0;
		}

		// Runs a coroutine up to its next yield and keeps it for the frame that it waits for.
		internal static void Run(IEnumerator routine)
		{
			if (!routine.MoveNext())
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add((routine, frame, time + (wait == null ? 0 : wait.seconds)));
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return !(o is null) && !o.destroyed; }
		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { Engine.doomed.Add(o); }
		public static void DestroyImmediate(Object o) { o.Remove(); }
		internal virtual void Remove() { destroyed = true; }

		// Clones the original's GameObject and children, a field copy of each component, and returns the
		// clone's counterpart of the original.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Clone(source, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		static GameObject Clone(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.Attach(parent);
			foreach (Component each in source.components.Where(c => !(c is Transform)))
			{
				Component component = (Component)each.MemberwiseClone();
				if (component is MonoBehaviour behaviour)
					behaviour.started = false;
				copy.Add(component);
			}
			foreach (Transform child in source.transform)
				Clone(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(type.IsInstanceOfType).ToArray(); }

		internal Component Add(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
				Engine.behaviours.Add(behaviour);
			return component;
		}

		// Destroying a GameObject destroys its children and its components.
		internal override void Remove()
		{
			foreach (Transform child in transform)
				child.gameObject.Remove();
			foreach (Component each in components.ToArray())
				each.Remove();
			base.Remove();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public HingeJoint hingeJoint { get { return gameObject.GetComponent<HingeJoint>(); } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public ParticleEmitter particleEmitter { get { return gameObject.GetComponent<ParticleEmitter>(); } }
		public string tag { get { return gameObject.tag; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		// Calls the named method, public or not, on every MonoBehaviour of this GameObject.
		public void SendMessage(string methodName, object value = null)
		{
			// A method name that no behaviour has is skipped here without a word, while Unity's
			// SendMessage with its default options logs an error when nothing receives the
			// message.
			foreach (MonoBehaviour each in gameObject.GetComponents(typeof(MonoBehaviour)))
				each.Call(methodName, value);
		}

		internal override void Remove()
		{
			base.Remove();
			gameObject.components.Remove(this);
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.Run(routine); }
		public static void print(object message) { Console.WriteLine(message); }

		internal void Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	// World position and rotation follow the parent; the parent's scale is not applied.
	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// These are fields here, so one axis can be assigned alone. In Unity the local position,
		/// rotation and scale are properties that return struct copies, so assigning one member of
		/// them does not compile.
		/// </summary>
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform up;
		List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return up is null ? localPosition : up.position + up.rotation * localPosition; }
			set { localPosition = up is null ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
		}

		public Quaternion rotation
		{
			get { return up is null ? localRotation : up.rotation * localRotation; }
			set { localRotation = up is null ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				Attach(value);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		internal void Attach(Transform parent)
		{
			up?.children.Remove(this);
			up = parent;
			up?.children.Add(this);
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal override void Remove()
		{
			Attach(null);
			base.Remove();
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
	}

	public class Collider : Component
	{
		public PhysicMaterial material;
	}

	public class PhysicMaterial : Object { }

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 axis;
		public Vector3 anchor;
	}

	public class HingeJoint : Joint
	{
		/// <summary>
		/// A field here, so its members can be set in place; Unity's motor is a property that
		/// returns a copy, and a changed JointMotor has to be assigned back whole.
		/// </summary>
		public JointMotor motor;
		public bool useMotor;
	}

	public class FixedJoint : Joint { }

	public struct JointMotor
	{
		public float targetVelocity;
		public float force;
		public bool freeSpin;
	}

	public class ConstantForce : Component
	{
		public Vector3 torque;
	}

	public class AudioClip : Object { }

	// The sound device's stand-in: a played clip is written on the console.
	public class AudioSource : Component
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			// The volume argument is ignored.
			Console.WriteLine("play " + clip.name + " at " + position);
		}
	}

	public class Collision
	{
		public Rigidbody rigidbody;
		public Transform transform;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		/// <summary>
		/// Reading this gives the held Mesh, while Unity's mesh getter gives the filter its own
		/// copy of a shared mesh.
		/// </summary>
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain field; Unity's material getter copies a shared material for this renderer.
		/// </summary>
		public Material material;
	}

	public class Material : Object
	{
		public Color color;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
	}

	public class ParticleEmitter : Component
	{
		public Vector3 worldVelocity { get; set; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x + 0f, y + 0f, z + 0f); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Rotates v as q v q⁻¹.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// The shortest turn from (0,0,1) to the direction; straight back is a half turn about y.
		public static Quaternion LookRotation(Vector3 direction)
		{
			// Unity's LookRotation also keeps the result's up toward world up, so its roll can
			// differ from this shortest turn.
			Vector3 d = direction.normalized;
			Quaternion q = new Quaternion(-d.y, d.x, 0, 1 + d.z);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.w * q.w);
			return n > 1e-6f ? new Quaternion(q.x / n, q.y / n, 0, q.w / n) : new Quaternion(0, 1, 0, 0);
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Input
	{
		public static bool GetButtonDown(string buttonName) { return Engine.buttons.Contains(buttonName); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
