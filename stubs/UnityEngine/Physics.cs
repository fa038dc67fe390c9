// Plain stand-in for the Unity engine: plain physics. Bodies are integrated every fixed step and rays are cast
// against collider bounds; there is no collision detection (the host delivers trigger and collision messages).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, float distance) { RaycastHit hit; return Raycast(ray, out hit, distance); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity);
		}

		/// <summary>The nearest hit on the bounds of the enabled colliders of active objects, skipping those the ray starts inside.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			bool found = false;
			// Spheres, capsules and meshes are tested only by their axis-aligned world bounds, so
			// a ray can hit empty corners that Unity, which tests the real shape, would miss.
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) {
				Collider c = (Collider)o;
				Bounds b = c.bounds;
				float d;
				if (!c.enabled || b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > distance || (found && d >= hitInfo.distance)) continue;
				found = true;
				Vector3 point = ray.GetPoint(d), normal = Vector3.zero, local = point - b.center;
				float best = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					float gap = Mathf.Abs(b.extents[i] - Mathf.Abs(local[i]));
					if (gap < best) { best = gap; normal = Vector3.zero; normal[i] = Mathf.Sign(local[i]); }
				}
				hitInfo.point = point; hitInfo.normal = normal; hitInfo.distance = d; hitInfo.collider = c;
			}
			return found;
		}

		internal static void Step(float dt) {
			// Only gravity and velocity move a body here: there is no drag, no angular motion and
			// no collision response, and freezeRotation has no effect, unlike Unity, which
			// simulates all of these.
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody))) {
				Rigidbody body = (Rigidbody)o;
				if (body.isKinematic || body.sleeping) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
			}
		}
	}

	public class Rigidbody : Component {
		internal bool sleeping;
		public Vector3 velocity = Vector3.zero;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) {
			sleeping = false;
			switch (mode) {
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void WakeUp() { sleeping = false; }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; }
		public bool IsSleeping() { return sleeping; }
	}


	public abstract class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		public Vector3 center = Vector3.zero;
		internal abstract Vector3 LocalSize { get; }

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}

		/// <summary>The world box around the collider's own box, carried through the transform.</summary>
		public Bounds bounds {
			get {
				Vector3 half = LocalSize / 2;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z)));
				return b;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
	}

	public class CapsuleCollider : Collider {
		public float radius = 0.5f;
		public float height = 2;
		public int direction = 1;
		internal override Vector3 LocalSize {
			get { Vector3 s = Vector3.one * radius * 2; s[direction] = Mathf.Max(height, radius * 2); return s; }
		}
	}

	/// <summary>Its mesh is taken as the unit cube.</summary>
	public class MeshCollider : Collider {
		internal override Vector3 LocalSize { get { return Vector3.one; } }
	}

	public struct ContactPoint {
		public Vector3 point { get; private set; }
		public Vector3 normal { get; private set; }
		public Collider thisCollider { get; private set; }
		public Collider otherCollider { get; private set; }
		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider) : this() {
			this.point = point; this.normal = normal; this.thisCollider = thisCollider; this.otherCollider = otherCollider;
		}
	}

	public class Collision {
		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		internal Collision(Collider collider, ContactPoint[] contacts) { this.collider = collider; this.contacts = contacts; }
	}
}
