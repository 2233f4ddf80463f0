// Stand-in for the Unity engine: simple box physics. Colliders are axis-aligned boxes around their
// object's position; nothing collides or falls. Raycasts find the nearest box; after each
// FixedUpdate, boxes that begin or end overlapping a trigger send OnTriggerEnter / OnTriggerExit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask _mask) { return _mask.value; }
		public static implicit operator LayerMask(int _value) { LayerMask t_mask; t_mask.value = _value; return t_mask; }
		/// <summary>
		/// Only "Default" is known and every other name gives -1, unlike Unity, which also knows
		/// its built-in layers and those set in the project.
		/// </summary>
		public static int NameToLayer(string _name) { return _name == "Default" ? 0 : -1; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 _center, Vector3 _size) { center = _center; size = _size; }
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Contains(Vector3 _p)
		{
			Vector3 a = min, b = max;
			return _p.x >= a.x && _p.x <= b.x && _p.y >= a.y && _p.y <= b.y && _p.z >= a.z && _p.z <= b.z;
		}

		public bool Intersects(Bounds _o)
		{
			Vector3 a = min, b = max, c = _o.min, d = _o.max;
			return a.x < d.x && b.x > c.x && a.y < d.y && b.y > c.y && a.z < d.z && b.z > c.z;
		}

		// Slab test: the distance along the ray to where it enters the box.
		public bool IntersectRay(Ray _ray, out float _distance)
		{
			_distance = 0f;
			float t_min = 0f, t_max = float.MaxValue;
			float[] o = { _ray.origin.x, _ray.origin.y, _ray.origin.z };
			float[] d = { _ray.direction.x, _ray.direction.y, _ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				t_min = Math.Max(t_min, Math.Min(t1, t2));
				t_max = Math.Min(t_max, Math.Max(t1, t2));
				if (t_min > t_max) return false;
			}
			_distance = t_min;
			return true;
		}
	}

	public struct Ray
	{
		Vector3 ray_origin, ray_direction;
		public Ray(Vector3 _origin, Vector3 _direction) { ray_origin = _origin; ray_direction = _direction.normalized; }
		public Vector3 origin { get { return ray_origin; } set { ray_origin = value; } }
		public Vector3 direction { get { return ray_direction; } set { ray_direction = value.normalized; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The box is axis-aligned around position plus center, ignoring rotation and scale, unlike
		/// Unity, whose bounds enclose the rotated and scaled box in world space.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
		public void MovePosition(Vector3 _position) { transform.position = _position; }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<(Collider, Collider)> touching_order = new List<(Collider, Collider)>();

		internal static void ClearContacts()
		{
			touching.Clear();
			touching_order.Clear();
		}

		static bool IsLive(Collider _c) { return !_c.destroyed && _c.enabled && _c.gameObject.activeInHierarchy; }

		public static bool Raycast(Ray _ray, out RaycastHit _hit, float _max_distance, int _layer_mask)
		{
			return Raycast(_ray, out _hit, _max_distance, _layer_mask, QueryTriggerInteraction.UseGlobal);
		}

		// The nearest live collider on a layer in the mask; a box that holds the origin is not hit,
		// and triggers are hit unless Ignore is asked.
		public static bool Raycast(Ray _ray, out RaycastHit _hit, float _max_distance, int _layer_mask, QueryTriggerInteraction _triggers)
		{
			_hit = new RaycastHit();
			float t_best = float.MaxValue;
			if (_ray.direction.sqrMagnitude < 1e-12f) return false;
			foreach (Collider t_c in Engine.colliders)
			{
				if (!IsLive(t_c) || (_layer_mask & (1 << t_c.gameObject.layer)) == 0) continue;
				if (t_c.isTrigger && _triggers == QueryTriggerInteraction.Ignore) continue;
				Bounds t_b = t_c.bounds;
				float t_d;
				if (t_b.Contains(_ray.origin) || !t_b.IntersectRay(_ray, out t_d)) continue;
				if (t_d <= _max_distance && t_d < t_best)
				{
					t_best = t_d;
					_hit.collider = t_c;
					_hit.distance = t_d;
					_hit.point = _ray.origin + _ray.direction * t_d;
				}
			}
			return _hit.collider != null;
		}

		internal static void StepTriggers()
		{
			List<Collider> t_live = new List<Collider>();
			foreach (Collider t_c in Engine.colliders) if (IsLive(t_c)) t_live.Add(t_c);
			HashSet<(Collider, Collider)> t_now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> t_now_order = new List<(Collider, Collider)>();
			for (int i = 0; i < t_live.Count; i++)
			{
				for (int j = i + 1; j < t_live.Count; j++)
				{
					Collider a = t_live[i], b = t_live[j];
					// Any pair with a trigger counts and no Rigidbody is needed, unlike Unity,
					// which sends trigger messages only when one of the two has a Rigidbody.
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					t_now.Add((a, b));
					t_now_order.Add((a, b));
				}
			}
			foreach ((Collider a, Collider b) in touching_order)
				if (!t_now.Contains((a, b)) && IsLive(a) && IsLive(b)) Notify("OnTriggerExit", a, b);
			foreach ((Collider a, Collider b) in t_now_order)
				if (!touching.Contains((a, b))) Notify("OnTriggerEnter", a, b);
			touching = t_now;
			touching_order = t_now_order;
		}

		static void Notify(string _message, Collider _a, Collider _b)
		{
			Send(_message, _a.gameObject, _b);
			Send(_message, _b.gameObject, _a);
		}

		static void Send(string _message, GameObject _go, Collider _other)
		{
			foreach (Component t_c in _go.components.ToArray())
			{
				MonoBehaviour t_mb = t_c as MonoBehaviour;
				if (t_mb != null && Engine.IsLive(t_mb)) Engine.Call(t_mb, _message, _other);
			}
		}
	}
}
