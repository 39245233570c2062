// Stand-in for Unity's 2D physics, plain: non-kinematic, unparented bodies move by their velocity,
// which gravity and AddForce change; a moving collider that starts to overlap another sends
// OnCollisionEnter2D to both objects' scripts. Colliders are taken as their bounding boxes.
// A collider with no Rigidbody2D on it or a parent is static: a moving body that overlaps it is
// put back out on the side of least overlap and loses the speed that drove it in. Bodies pass
// through each other. No bounce, friction or joint forces. Raycast and OverlapCircle answer from
// the same boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1;
		public float gravityScale { get; set; } = 1;
		public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
		internal bool simulated => !isKinematic && transform.parent == null;
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		internal abstract Vector2 half { get; }
		internal Vector2 center => (Vector2)transform.position + offset;
		internal Vector2 min => center - half;
		internal Vector2 max => center + half;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1, 1);
		internal override Vector2 half => size / 2;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 half => new Vector2(radius, radius);
	}

	/// <summary>Only holds its settings: no joint forces.</summary>
	public class SpringJoint2D : Behaviour
	{
		public float frequency { get; set; }
		public float distance { get; set; }
	}

	public struct ContactPoint2D { public Vector2 point; }

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider ? collider.transform : null;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics2D
	{
		/// <summary>Every layer but 2 (Ignore Raycast).</summary>
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity = new Vector2(0, -9.81f);
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders(int layerMask) =>
			Engine.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

		static Rigidbody2D Body(Collider2D c)
		{
			for (var t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
			return null;
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			var moved = new Dictionary<Rigidbody2D, Vector2>();
			foreach (var rb in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null).ToList())
			{
				// A body that follows its transform has no velocity of its own.
				if (!rb.simulated) { rb.velocity = Vector2.zero; continue; }
				rb.velocity += gravity * rb.gravityScale * dt;
				moved[rb] = rb.velocity * dt;
				rb.transform.position += (Vector3)moved[rb];
			}
			var all = Colliders(~0);
			var bodies = all.Select(Body).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					bool moving = ra != null && ra.simulated || rb != null && rb.simulated;
					if (!moving || ra != null && ra == rb || !Overlap(a, b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						// The contact point is the centre of the overlap.
						var point = new Vector2(Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x), Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y)) / 2;
						var contacts = new[] { new ContactPoint2D { point = point } };
						foreach (var mb in a.GetComponents<MonoBehaviour>()) Engine.Send(mb, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = contacts });
						foreach (var mb in b.GetComponents<MonoBehaviour>()) Engine.Send(mb, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = contacts });
					}
					var body = ra ?? rb;
					if (ra == null || rb == null) PushOut(body, body == ra ? a : b, body == ra ? b : a, moved.GetValueOrDefault(body));
				}
			touching = now;
		}

		/// <summary>Puts a body that overlaps a static collider back out on the side of least overlap,
		/// and takes away the speed that drove it in: no bounce. A fast body is never put out through
		/// the far side of what it came in by this step.</summary>
		static void PushOut(Rigidbody2D body, Collider2D c, Collider2D wall, Vector2 moved)
		{
			// How far the body must go to leave by the left, the right, the bottom and the top, and
			// how far this step took it in that way; side s ^ 1 is the opposite of side s.
			float[] depth = { c.max.x - wall.min.x, wall.max.x - c.min.x, c.max.y - wall.min.y, wall.max.y - c.min.y };
			float[] step = { moved.x, -moved.x, moved.y, -moved.y };
			int side = Enumerable.Range(0, 4).OrderBy(s => depth[s ^ 1] <= step[s ^ 1] ? 1 : 0).ThenBy(s => depth[s]).First();
			var normal = new Vector2(side == 0 ? -1 : side == 1 ? 1 : 0, side == 2 ? -1 : side == 3 ? 1 : 0);
			body.transform.position += (Vector3)(normal * depth[side]);
			float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
			if (into < 0) body.velocity -= normal * into;
		}

		static bool Overlap(Collider2D a, Collider2D b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			var best = new RaycastHit2D { distance = float.PositiveInfinity };
			foreach (var c in Colliders(layerMask))
			{
				// Slab test against the collider's box; a ray that starts inside hits at 0.
				float near = 0, far = distance;
				bool hit = Slab(origin.x, d.x, c.min.x, c.max.x, ref near, ref far) && Slab(origin.y, d.y, c.min.y, c.max.y, ref near, ref far);
				if (hit && near < best.distance) best = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
			}
			return best.collider ? best : default;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
			Colliders(layerMask).FirstOrDefault(c =>
				Vector2.Distance(point, new Vector2(Mathf.Clamp(point.x, c.min.x, c.max.x), Mathf.Clamp(point.y, c.min.y, c.max.y))) <= radius);
	}
}
