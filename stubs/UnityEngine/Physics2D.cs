// Part of the stand-in for the Unity engine: 2D physics, no more than the game needs. A Rigidbody2D keeps its velocity,
// forces and gravity, and moves; a dynamic body is kept out of solid colliders; overlap queries answer from the colliders'
// boxes and circles; trigger and collision messages are sent where colliders meet in the fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
		public void AddForce(Vector2 force, ForceMode2D mode) =>
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		/// <summary>
		/// The body jumps to the new place at once here, while Unity moves it during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector2 p) => position = p;
	}

	public class Collider2D : Component
	{
		internal bool colliderEnabled = true;
		public bool enabled { get => colliderEnabled; set => colliderEnabled = value; }
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParentReal<Rigidbody2D>();
		internal T GetComponentInParentReal<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (var c in t.gameObject.components) if (!c.destroyed && c is T r) return r;
			return null;
		}
		internal virtual Vector2 LocalExtents => new Vector2(0.5f, 0.5f);
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale; Vector2 e = LocalExtents;
				// Rotation is ignored, so a rotated collider's box does not grow to enclose it as
				// Unity's bounds do.
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(e.x * s.x) * 2f, Math.Abs(e.y * s.y) * 2f, 0f));
			}
		}
		internal virtual bool Contains(Vector2 p) => bounds.Contains(p);
		internal virtual bool Touches(Vector2 c, float r)
		{
			Bounds b = bounds;
			float dx = Math.Max(b.min.x - c.x, Math.Max(0, c.x - b.max.x)), dy = Math.Max(b.min.y - c.y, Math.Max(0, c.y - b.max.y));
			return dx * dx + dy * dy <= r * r;
		}
		public bool OverlapPoint(Vector2 p) => Contains(p);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 center { get => offset; set => offset = value; }
		internal override Vector2 LocalExtents => size * 0.5f;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public Vector2 center { get => offset; set => offset = value; }
		internal override Vector2 LocalExtents => new Vector2(radius, radius);
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override bool Contains(Vector2 p) => Vector2.Distance(p, transform.TransformPoint(offset)) <= WorldRadius;
		internal override bool Touches(Vector2 c, float r) => Vector2.Distance(c, transform.TransformPoint(offset)) <= WorldRadius + r;
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody2D rigidbody => collider.attachedRigidbody;
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public const int DefaultRaycastLayers = -5;
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		static List<Collider2D> Colliders() => Runtime.SceneObjects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.colliderEnabled && !c.destroyed).ToList();
		static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

		public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, DefaultRaycastLayers);
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
			Colliders().LastOrDefault(c => InMask(c, layerMask) && c.Contains(point));
		public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, DefaultRaycastLayers);
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
			Colliders().FirstOrDefault(c => InMask(c, layerMask) && c.Touches(point, radius));

		internal static void Step(float dt)
		{
			var colliders = Colliders();
			foreach (var body in Runtime.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
			{
				if (body.isKinematic || body.destroyed) continue;
				body.velocity += gravity * body.gravityScale * dt;
				// Only position follows velocity here; angularVelocity never turns the body,
				// unlike Unity.
				body.transform.position += (Vector3)(body.velocity * dt);
				// Bodies are pushed only out of colliders with no Rigidbody2D, so two bodies pass
				// through each other, unlike Unity.
				foreach (var own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
					foreach (var solid in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null))
						PushOut(body, own, solid);
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					// Pairs meet by their bounding boxes, so circles count as squares here, while
					// Unity tests the real shapes.
					Bounds ba = a.bounds, bb = b.bounds;
					ba.extents += new Vector3(0.01f, 0.01f); // touching solids count as meeting
					if (!ba.Intersects(bb)) continue;
					now.Add((a, b));
					bool enter = !contacts.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						string message = enter ? "OnTriggerEnter2D" : "OnTriggerStay2D";
						Runtime.Send(a.gameObject, message, b);
						Runtime.Send(b.gameObject, message, a);
					}
					else if (enter)
					{
						// The single contact is the midpoint of the two box centres, with a zero
						// normal, unlike Unity's real contacts.
						var point = new ContactPoint2D { point = (Vector2)(ba.center + bb.center) * 0.5f };
						Runtime.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { point } });
						Runtime.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { point } });
					}
				}
			foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
			{
				if (a.destroyed || b.destroyed) continue;
				if (a.isTrigger || b.isTrigger) { Runtime.Send(a.gameObject, "OnTriggerExit2D", b); Runtime.Send(b.gameObject, "OnTriggerExit2D", a); }
				else { Runtime.Send(a.gameObject, "OnCollisionExit2D", new Collision2D { collider = b }); Runtime.Send(b.gameObject, "OnCollisionExit2D", new Collision2D { collider = a }); }
			}
			contacts = now;
		}

		static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
		{
			Bounds a = own.bounds, b = solid.bounds;
			if (!a.Intersects(b)) return;
			float up = b.max.y - a.min.y, down = a.max.y - b.min.y, right = b.max.x - a.min.x, left = a.max.x - b.min.x;
			float min = Math.Min(Math.Min(up, down), Math.Min(right, left));
			Vector3 p = body.transform.position; Vector2 v = body.velocity;
			if (min == up) { p.y += up; if (v.y < 0) v.y = 0; }
			else if (min == down) { p.y -= down; if (v.y > 0) v.y = 0; }
			else if (min == right) { p.x += right; if (v.x < 0) v.x = 0; }
			else { p.x -= left; if (v.x > 0) v.x = 0; }
			body.transform.position = p; body.velocity = v;
		}
	}
}
