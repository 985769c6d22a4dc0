// Plain stand-in for the Unity engine: colliders, rays, overlaps and the trigger and collision
// events. There are no dynamics: objects move only by the scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal Vector3 World(Vector3 center) => transform.position + transform.rotation * center;
		/// <summary>The point of this collider nearest to p.</summary>
		internal abstract Vector3 Closest(Vector3 p);
		internal abstract bool Cast(Ray ray, float maxDistance, out RaycastHit hit);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		/// <summary>
		/// Center and radius ignore the transform's scale in this stub, while Unity scales a sphere
		/// collider's radius by the largest axis of its object's scale.
		/// </summary>
		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 c = World(center), d = p - c;
			return d.magnitude <= radius ? p : c + d.normalized * radius;
		}

		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			Vector3 c = World(center), oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - radius * radius;
			float disc = b * b - cc;
			// A ray that starts inside the collider doesn't hit it.
			if (cc <= 0 || disc < 0) return false;
			float t = -b - MathF.Sqrt(disc);
			if (t < 0 || t > maxDistance) return false;
			hit.point = ray.origin + ray.direction * t;
			hit.normal = (hit.point - c).normalized;
			hit.distance = t;
			return true;
		}
	}

	/// <summary>An axis-aligned box.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box takes its center from the rotated transform, but its extent stays on the world
		/// axes and ignores scale, while a Unity BoxCollider turns and scales with its transform.
		/// </summary>
		internal Vector3 Min => World(center) - size / 2;

		internal override Vector3 Closest(Vector3 p)
		{
			Vector3 min = Min;
			for (int i = 0; i < 3; i++)
				p[i] = Mathf.Clamp(p[i], min[i], min[i] + size[i]);
			return p;
		}

		/// <summary>Slab test. textureCoord runs 0 to 1 across the face hit.</summary>
		internal override bool Cast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = default;
			Vector3 min = Min, o = ray.origin, d = ray.direction;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (MathF.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > min[i] + size[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (min[i] + size[i] - o[i]) / d[i];
				if (MathF.Min(t1, t2) > enter) { enter = MathF.Min(t1, t2); axis = i; }
				exit = MathF.Min(exit, MathF.Max(t1, t2));
			}
			if (enter > exit || enter < 0 || enter > maxDistance) return false;
			hit.point = o + d * enter;
			hit.normal[axis] = -MathF.Sign(d[axis]);
			hit.distance = enter;
			int u = axis == 0 ? 2 : 0, v = axis == 1 ? 2 : 1;
			// Unity fills textureCoord only for mesh colliders and gives zero for a box, while
			// this stub sets it on every box hit.
			hit.textureCoord = new Vector2((hit.point[u] - min[u]) / size[u], (hit.point[v] - min[v]) / size[v]);
			return true;
		}
	}

	/// <summary>Acts as a box collider.</summary>
	public class MeshCollider : BoxCollider { }

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public Vector2 textureCoord;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics
	{
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders(int layerMask) =>
			Engine.All<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);

		/// <summary>The nearest hit within maxDistance on the mask's layers.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in Colliders(layerMask))
				if (c.Cast(ray, maxDistance, out RaycastHit h) && (hitInfo.collider is null || h.distance < hitInfo.distance))
				{
					h.collider = c;
					hitInfo = h;
				}
			return hitInfo.collider is object;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Colliders(-1).Where(c => Vector3.Distance(c.Closest(position), position) <= radius).ToArray();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		internal static void Reset()
		{
			Array.Clear(ignored);
			touching.Clear();
		}

		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t is object; t = t.parent)
				if (t.GetComponent<Rigidbody>() is Rigidbody r && r) return r;
			return null;
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is BoxCollider x && b is BoxCollider y)
			{
				Vector3 p = x.Min, q = y.Min;
				for (int i = 0; i < 3; i++)
					if (p[i] >= q[i] + y.size[i] || q[i] >= p[i] + x.size[i]) return false;
				return true;
			}
			if (a is BoxCollider) (a, b) = (b, a);
			SphereCollider s = (SphereCollider)a;
			Vector3 c = s.World(s.center);
			return Vector3.Distance(b.Closest(c), c) < s.radius;
		}

		/// <summary>
		/// Sends OnTriggerEnter or OnCollisionEnter once for each pair that starts to overlap, where
		/// one side has a Rigidbody, to each collider's object and its Rigidbody's object.
		/// </summary>
		internal static void Events()
		{
			// Only enter messages are raised here, and a pair missing from now just drops out of
			// touching, while Unity also sends stay and exit messages.
			List<Collider> cols = Colliders(-1).ToList();
			List<Rigidbody> bodies = cols.Select(Body).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ignored[a.gameObject.layer, b.gameObject.layer] || (ra is null && rb is null) || ra == rb || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					Enter(a, b, ra);
					Enter(b, a, rb);
				}
			touching = now;
		}

		static void Enter(Collider self, Collider other, Rigidbody body)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			object arg = trigger ? other : new Collision { collider = other };
			self.gameObject.SendMessage(message, arg);
			if (body && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, arg);
		}
	}
}
