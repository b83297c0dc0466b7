// Stand-in for Unity's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, coroutines and the script attributes): the members the game's scripts call, with
// Unity's activation, message and Instantiate rules carried out by Host. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string m_Name;
		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, so passing a Component fails this cast. Unity
			// would instead clone that Component's whole GameObject and return the matching
			// Component.
			GameObject source = (GameObject)original;
			GameObject copy = Host.Clone(source);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(source.activeSelf);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Destroy takes effect within this call: a component leaves the list at once, and a
			// GameObject is marked destroyed and detached at once. Unity defers destruction until
			// the end of the current frame.
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				c.gameObject.components.Remove(c);
				if (mb != null) { mb.destroyed = true; Host.Refresh(mb); }
				return;
			}
			bool was = go.activeInHierarchy;
			go.destroyed = true;
			Host.Changed(go, was);
			go.transform.parent = null;
			Host.Forget(go);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_Active = true, destroyed;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.m_GameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			Host.Changed(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			Host.FillDefaults(c);
			components.Add(c);
			if (c is MonoBehaviour) Host.Refresh((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// As in Unity, only objects active in the hierarchy are searched.
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Host.Subtree(this))
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, null); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { Host.Send(m_GameObject, methodName, null); }
		public void SendMessage(string methodName, object value) { Host.Send(m_GameObject, methodName, value); }

		// Unity 4's shortcuts.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Transform : Component
	{
		[NonSerialized] Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world pose, as in Unity.
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform value, bool keepWorldPose)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			bool was = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = value;
			if (value != null) value.children.Add(this);
			if (keepWorldPose)
			{
				position = p;
				rotation = r;
			}
			Host.Changed(gameObject, was);
		}

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 l = localPosition + localRotation * Vector3.Scale(localScale, p);
			return m_Parent == null ? l : m_Parent.TransformPoint(l);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(l.x / localScale.x, l.y / localScale.y, l.z / localScale.z);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		// Unity 4's two-argument form: angle in radians, about the object's own position.
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour) Host.Refresh((MonoBehaviour)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, live, destroyed;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			return Begin((IEnumerator)Host.Invoke(this, Host.Find(GetType(), methodName), null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines)
				if (c.methodName == methodName) c.done = true;
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, methodName = methodName, frame = Time.frameCount };
			coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int frame;
		object wait;
		double resumeAt;

		// Runs up to the next yield and notes what it waits for.
		internal void Step()
		{
			if (done) return;
			if (!routine.MoveNext()) { done = true; return; }
			wait = routine.Current;
			WaitForSeconds w = wait as WaitForSeconds;
			if (w != null) resumeAt = Time.t + w.seconds;
		}

		internal bool Ready
		{
			get
			{
				// Only WaitForSeconds and a Coroutine are actually waited on. Any other yielded
				// value, null included, counts as ready whenever the host next checks, so Unity's
				// other yield instructions get no timing of their own here.
				if (wait is WaitForSeconds) return Time.t >= resumeAt - 1e-4;
				Coroutine inner = wait as Coroutine;
				return inner == null || inner.done;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
