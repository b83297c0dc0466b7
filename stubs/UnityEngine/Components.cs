// Stand-in for Unity's built-in components (Camera, Animation, AudioSource, Renderer, Collider,
// CharacterController, ParticleSystem) and Physics.Raycast over box colliders. Nothing is drawn,
// played or simulated: each holds the state the game's scripts read and write. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A perspective camera over Screen.width x Screen.height, or an orthographic one when the host
	// sets orthographic (orthographicSize: half the view's height in world units), as NGUI's UI
	// camera is.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 1f;

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }
		// Half the view's height at that depth.
		float HalfHeight(float depth) { return orthographic ? orthographicSize : TanHalf * depth; }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * TanHalf * Aspect, (p.y / Screen.height * 2f - 1f) * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z);
			return new Vector3((l.x / (h * Aspect) + 1f) * Screen.width / 2f, (l.y / h + 1f) * Screen.height / 2f, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			Vector3 l = new Vector3((p.x / Screen.width * 2f - 1f) * h * Aspect, (p.y / Screen.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * l;
		}
	}

	// Clips are names; the host sends their end events.
	public class Animation : Behaviour
	{
		[NonSerialized] string m_Playing;
		[NonSerialized] readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		public bool Play(string animation) { m_Playing = animation; return true; }
		public void Stop() { m_Playing = null; }
		public bool isPlaying { get { return m_Playing != null; } }
		public bool IsPlaying(string name) { return m_Playing == name; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class AnimationState
	{
		public float time;
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1f, volume = 1f, time;
		[NonSerialized] bool m_Playing;
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	// Every collider is a box (center, size) in its object's local space.
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center, size = Vector3.one;
	}

	public class CharacterController : Collider
	{
		public bool isGrounded;
		public void Move(Vector3 motion) { transform.position += motion; }
	}

	public class ParticleSystem : Component
	{
		public int particleCount;
		public void Emit(int count) { particleCount += count; }
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject;
		public Vector3 point, normal;
	}

	public static class Physics
	{
		// Nearest enabled collider of an active object that the ray enters from outside.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (GameObject go in Host.objects)
			{
				if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.components)
				{
					Collider box = c as Collider;
					float distance;
					Vector3 normal;
					if (box == null || !box.enabled || !Enter(box, ray, out distance, out normal) || distance > best) continue;
					best = distance;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, normal = normal, distance = distance, collider = box };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Enter(Collider box, Ray ray, out float distance, out Vector3 normal)
		{
			Transform t = box.transform;
			Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			float side = 0f;
			normal = Vector3.zero;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; side = ds[i] > 0f ? -1f : 1f; }
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0f) return false;
			Vector3 local = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
			normal = t.TransformDirection(local);
			distance = near;
			return true;
		}
	}
}
