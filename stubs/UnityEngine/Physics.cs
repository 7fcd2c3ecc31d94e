// Stand-in of the Unity engine (not Unity itself): plain physics with no engine behind it. Bodies move and slow
// down; contacts are not detected here but come from the host (the example's trigger and collide lines).
using System;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		internal const float Step = 0.02f;

		public Vector3 velocity { get; set; }

		public Vector3 angularVelocity { get; set; }

		public float drag { get; set; }

		public RigidbodyConstraints constraints { get; set; }

		// Mass 1: a force over one physics step.
		public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Step;

		internal void Move()
		{
			if (constraints == RigidbodyConstraints.FreezeAll)
				return;
			transform.position += velocity * Step;
			float keep = Math.Max(0, 1 - drag * Step);
			velocity *= keep;
			angularVelocity *= keep;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		// Distance along the ray (unit direction) to where it enters; -1 on a miss or when the origin lies inside.
		internal virtual float Enter(Vector3 o, Vector3 d) => -1;
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override float Enter(Vector3 o, Vector3 d)
		{
			var oc = o - transform.position;
			float b = oc.x * d.x + oc.y * d.y + oc.z * d.z, c = oc.x * oc.x + oc.y * oc.y + oc.z * oc.z - radius * radius;
			float disc = b * b - c;
			if (c <= 0 || disc < 0)
				return -1;
			float t = -b - MathF.Sqrt(disc);
			return t >= 0 ? t : -1;
		}
	}

	// Axis-aligned about the object's position.
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);

		internal override float Enter(Vector3 o, Vector3 d)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] from = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float[] mid = { transform.position.x, transform.position.y, transform.position.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				float lo = mid[i] - half[i], hi = mid[i] + half[i];
				if (MathF.Abs(dir[i]) < 1e-6f)
				{
					if (from[i] < lo || from[i] > hi)
						return -1;
					continue;
				}
				float t1 = (lo - from[i]) / dir[i], t2 = (hi - from[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near > 0 ? near : -1;
		}
	}

	public class Collision
	{
		public Collision(GameObject other) => gameObject = other;

		public GameObject gameObject { get; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		// The nearest active collider along the ray, skipping any that the origin lies inside.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			var d = direction * (1 / direction.magnitude);
			var hits = Engine.Objects.SelectMany(g => g.components.OfType<Collider>())
				.Select(c => c.Enter(origin, d)).Where(t => t >= 0).ToList();
			hit = new RaycastHit();
			if (hits.Count == 0)
				return false;
			hit.point = origin + d * hits.Min();
			return true;
		}
	}

	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
	}
}
