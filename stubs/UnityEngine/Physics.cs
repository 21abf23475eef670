// Stand-in for the Unity engine's 3D queries and 2D physics (not the real library): box colliders,
// ray casts against them, plain 2D bodies that move by their velocity and the 2D contact messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>A box in the object's local space; its bounds are the world box around it.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + new Vector3(
						(i & 1) == 0 ? -size.x / 2 : size.x / 2,
						(i & 2) == 0 ? -size.y / 2 : size.y / 2,
						(i & 4) == 0 ? -size.z / 2 : size.z / 2);
					b.Encapsulate(transform.TransformPoint(corner));
				}
				return b;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		/// <summary>Every enabled collider of an active object on the mask's layers that the ray meets, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) {
			var hits = new List<RaycastHit>();
			foreach (Collider c in Engine.components.OfType<Collider>().ToArray()) {
				if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float distance;
				// The ray meets the world-aligned bounds, so a rotated box is hit where its
				// enclosing box would be and the normal is a face of that enclosing box; Unity
				// tests the box itself.
				if (!b.IntersectRay(ray, out distance) || distance > maxDistance) continue;
				Vector3 point = ray.GetPoint(distance);
				hits.Add(new RaycastHit { collider = c, point = point, distance = distance, normal = FaceNormal(b, point) });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		static Vector3 FaceNormal(Bounds b, Vector3 point) {
			Vector3 d = point - b.center;
			Vector3 e = b.extents;
			float x = e.x > 0 ? Mathf.Abs(d.x) / e.x : 0, y = e.y > 0 ? Mathf.Abs(d.y) / e.y : 0, z = e.z > 0 ? Mathf.Abs(d.z) / e.z : 0;
			if (x >= y && x >= z) return new Vector3(Mathf.Sign(d.x), 0, 0);
			if (y >= z) return new Vector3(0, Mathf.Sign(d.y), 0);
			return new Vector3(0, 0, Mathf.Sign(d.z));
		}
	}

	public enum ForceMode2D { Force }

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		/// <summary>
		/// The box is scaled but not rotated here, unlike Unity, which turns it with the transform.
		/// </summary>
		public override Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				Vector3 c = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0);
				return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0));
			}
		}
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool isKinematic { get; set; }
		public float gravityScale = 1f;
		public float mass = 1f;
		public float angularVelocity;
		Vector2 force;

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

		public void AddForce(Vector2 force, ForceMode2D mode) {
			this.force = this.force + force * (1 / mass);
		}

		/// <summary>
		/// Torque is added straight to the angular velocity, scaled by the frame time, with mass
		/// and mode ignored; Unity divides it by the body's inertia.
		/// </summary>
		public void AddTorque(float torque, ForceMode2D mode) {
			angularVelocity += torque * Time.deltaTime;
		}

		internal void Move(float dt) {
			if (!isKinematic) {
				velocity = velocity + (Vector2.up * (Physics2D.gravity * gravityScale) + force) * dt;
				transform.position = transform.position + (Vector3)(velocity * dt);
				if (angularVelocity != 0) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
			}
			force = Vector2.zero;
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		/// <summary>
		/// A fixed float on the y axis here; Unity's gravity is a settable Vector2.
		/// </summary>
		public const float gravity = -9.81f;
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) {
			ignored.Add((collider1, collider2));
			ignored.Add((collider2, collider1));
		}

		internal static void Reset() {
			touching.Clear();
			ignored.Clear();
		}

		static bool Overlap(Bounds a, Bounds b) {
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		/// <summary>Moves the bodies, then sends the enter messages for the boxes that started to overlap.</summary>
		internal static void Step(float dt) {
			foreach (Rigidbody2D body in Engine.components.OfType<Rigidbody2D>().ToArray()) {
				if (!body.destroyed && body.gameObject.activeInHierarchy) body.Move(dt);
			}
			Collider2D[] colliders = Engine.components.OfType<Collider2D>()
				.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++) {
				Collider2D a = colliders[i];
				Rigidbody2D ra = a.attachedRigidbody;
				Bounds ba = a.bounds;
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider2D b = colliders[j];
					Rigidbody2D rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb || ignored.Contains((a, b))) continue;
					if (!Overlap(ba, b.bounds)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			}
			touching.Clear();
			touching.UnionWith(now);
			foreach (var pair in entered) {
				Collider2D a = pair.Item1, b = pair.Item2;
				if (a.destroyed || b.destroyed) continue;
				if (a.isTrigger || b.isTrigger) {
					Send(a, "OnTriggerEnter2D", b);
					Send(b, "OnTriggerEnter2D", a);
				} else if (Dynamic(a) || Dynamic(b)) {
					Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
					Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
		}

		static bool Dynamic(Collider2D c) {
			Rigidbody2D body = c.attachedRigidbody;
			return body != null && !body.isKinematic;
		}

		static void Send(Collider2D to, string message, object argument) {
			var targets = new List<GameObject> { to.gameObject };
			Rigidbody2D body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
			foreach (GameObject go in targets) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour && c.gameObject.activeInHierarchy) Engine.Call(c, message, argument);
				}
			}
		}
	}
}
