// Stand-in for the Unity engine (UnityEngine): colliders as world boxes, trigger events each frame, ray and line casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }
		public Vector3 size { get => extents * 2; set => extents = value / 2; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tmin = 0, tmax = float.MaxValue;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) return false; continue; }
				float a = (min[i] - o) / d, b = (max[i] - o) / d;
				if (a > b) (a, b) = (b, a);
				tmin = Math.Max(tmin, a); tmax = Math.Min(tmax, b);
				if (tmin > tmax) return false;
			}
			// A ray that starts inside a box hits it at distance 0 here, unlike Unity, whose
			// raycasts miss colliders that contain their origin.
			distance = tmin;
			return true;
		}
	}

	public struct Ray
	{
		Vector3 m_dir;
		public Vector3 origin { get; set; }
		public Vector3 direction { get => m_dir; set => m_dir = value.normalized; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_dir = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + m_dir * distance;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Bodies are never moved by gravity or forces here, unlike Unity. A Rigidbody only lets a
		/// pair of colliders raise trigger messages.
		/// </summary>
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() is Rigidbody r && r) return r; return null; } }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		protected Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 lo = Vector3.one * float.MaxValue, hi = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				var p = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
				lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
			}
			return new Bounds((lo + hi) / 2, hi - lo);
		}
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			if (!bounds.IntersectRay(ray, out var d) || d > maxDistance) return false;
			hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
			return true;
		}
		internal bool Live => enabled && !m_destroyed && gameObject.activeInHierarchy && gameObject.m_inScene;
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		/// <summary>
		/// The box is widened to the axis-aligned box around its rotated corners, so casts and
		/// trigger overlaps use that larger box, unlike Unity, which tests the rotated box itself.
		/// </summary>
		public override Bounds bounds => Box(center, size);
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly HashSet<(Collider, Collider)> s_contacts = new HashSet<(Collider, Collider)>();
		static IEnumerable<Collider> All() => Object.FindObjectsOfType<Collider>().Where(c => c.Live);

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hit = default;
			bool any = false;
			foreach (var c in All())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out var h, maxDistance) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
			return any;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = DefaultRaycastLayers)
			=> Raycast(new Ray(start, end - start), out hit, (end - start).magnitude, layerMask);

		internal static void Step()
		{
			var all = All().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && a.bounds.Intersects(b.bounds))
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
				}
			foreach (var p in now) Both(p, s_contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in s_contacts.ToList()) if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Both(p, "OnTriggerExit");
			s_contacts.Clear();
			s_contacts.UnionWith(now);
		}
		static void Both((Collider a, Collider b) p, string message)
		{
			EngineHost.Send(p.a.gameObject, message, p.b);
			if (p.b.Live) EngineHost.Send(p.b.gameObject, message, p.a);
		}
	}
}
