// Stand-in for the Unity engine's physics: box colliders as axis-aligned boxes, rays, sphere
// overlaps, and trigger messages after each fixed step. Enough for a game on a grid of tiles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool _enabled = true;

		public bool isTrigger;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		internal bool Live { get { return !destroyed && _enabled && go.InScene && go.activeInHierarchy; } }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal virtual void GetBounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Axis-aligned: the rotation is left out, which fits a grid of tiles.
		/// </summary>
		internal override void GetBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
			min = c - half;
			max = c + half;
		}
	}

	/// <summary>
	/// A marker: a trigger pair needs a Rigidbody on one side.
	/// </summary>
	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		internal static readonly List<Collider> colliders = new List<Collider>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Live(int layerMask)
		{
			colliders.RemoveAll(c => c.destroyed);
			return colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();
		}

		/// <summary>
		/// Slab test. A ray that starts inside the box does not hit it, as in Unity.
		/// </summary>
		static bool Intersect(Ray ray, Collider c, float maxDistance, out float distance)
		{
			c.GetBounds(out Vector3 min, out Vector3 max);
			distance = 0;
			float tmin = 0, tmax = maxDistance;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			bool inside = true;
			for (int i = 0; i < 3; i++)
			{
				inside &= o[i] > lo[i] && o[i] < hi[i];
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax)
					return false;
			}
			distance = tmin;
			return !inside;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Live(layerMask))
			{
				if (Intersect(ray, c, maxDistance, out float d))
					hits.Add(new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d });
			}
			// Hits come back sorted nearest first here. Unity's RaycastAll gives them in no
			// defined order, so code that relies on this order can behave differently in Unity.
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Live(layerMask).Where(c =>
			{
				c.GetBounds(out Vector3 min, out Vector3 max);
				var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
				return (closest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		/// <summary>
		/// After each fixed step: OnTriggerEnter to both sides of each new overlapping pair that
		/// has a trigger and a Rigidbody, OnTriggerExit to the active sides of a pair that ended.
		/// </summary>
		internal static void Step()
		{
			// Only enter and exit messages are sent. Unity also sends OnTriggerStay on each step
			// while a pair keeps overlapping, and this stub never does.
			IEnumerable<Collider> live = Live(~0);
			var shape = new Dictionary<Collider, (Vector3 min, Vector3 max, Rigidbody body)>();
			foreach (Collider c in live)
			{
				c.GetBounds(out Vector3 min, out Vector3 max);
				shape[c] = (min, max, c.attachedRigidbody);
			}
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in live)
			{
				(Vector3 amin, Vector3 amax, Rigidbody body) = shape[a];
				if (body == null)
					continue;
				foreach (Collider b in live)
				{
					(Vector3 bmin, Vector3 bmax, Rigidbody other) = shape[b];
					if (a == b || (!a.isTrigger && !b.isTrigger) || other == body)
						continue;
					if (amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z)
						now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			}
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider a, Collider b) in now)
			{
				if (!before.Contains((a, b)))
				{
					Send(a, b, "OnTriggerEnter");
					Send(b, a, "OnTriggerEnter");
				}
			}
			foreach ((Collider a, Collider b) in before)
			{
				if (!now.Contains((a, b)))
				{
					Send(a, b, "OnTriggerExit");
					Send(b, a, "OnTriggerExit");
				}
			}
		}

		static void Send(Collider to, Collider other, string message)
		{
			if (!to.destroyed && to.gameObject.activeInHierarchy)
				Host.Send(to.gameObject, message, other);
		}
	}
}
