// Stand-in for Unity: physics with sphere colliders only, rigidbodies with gravity over a flat
// ground at y = 0, the ray cast and trigger messages.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Steps rigidbodies, then sends trigger enter messages for overlapping sphere pairs.
	/// </summary>
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		internal override bool on {
			get { return enabled; }
		}
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		Vector3 velocity, force;

		// The force acts over the next physics step, on a mass of 1.
		public void AddForce (Vector3 f) {
			force = force + f;
		}

		internal void Step (float dt) {
			if (!isKinematic)
				velocity = velocity + force * dt + (useGravity ? new Vector3 (0, -9.81f * dt, 0) : new Vector3 ());
			force = new Vector3 ();
			if (isKinematic || velocity.magnitude == 0)
				return;
			Vector3 p = transform.position + velocity * dt;
			SphereCollider shape = GetComponent<SphereCollider> ();
			float bottom = shape is null ? 0 : shape.radius;
			if (p.y < bottom) {
				p.y = bottom;
				velocity = new Vector3 ();
			}
			transform.position = p;
		}
	}

	public struct RaycastHit {
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }

		public Transform transform {
			get { return collider?.transform; }
		}
	}

	public static class Physics {
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		// The nearest collider that the ray enters; one the origin is inside is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			float nearest = float.MaxValue;
			foreach (SphereCollider c in Host.Live<SphereCollider> ()) {
				Vector3 oc = origin - c.transform.position;
				float b = Vector3.Dot (oc, d), inside = Vector3.Dot (oc, oc) - c.radius * c.radius, disc = b * b - inside;
				// Triggers are never hit here, unlike Unity, whose ray casts hit triggers by
				// default.
				if (c.isTrigger || inside <= 0 || disc < 0)
					continue;
				float t = -b - System.MathF.Sqrt (disc);
				if (t >= 0 && t < nearest) {
					nearest = t;
					hitInfo = new RaycastHit { collider = c, point = origin + d * t };
				}
			}
			return !(hitInfo.collider is null);
		}

		internal static void Step (float dt) {
			foreach (Rigidbody body in Host.Live<Rigidbody> ())
				body.Step (dt);
			List<SphereCollider> all = Host.Live<SphereCollider> ();
			Vector3[] at = all.ConvertAll (c => c.transform.position).ToArray ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					SphereCollider a = all [i], b = all [j];
					// Only enter is sent and no rigidbody is needed, unlike Unity, which also
					// sends stay and exit messages and needs a rigidbody on one of the pair.
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject || Vector3.Distance (at [i], at [j]) >= a.radius + b.radius)
						continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) {
						Host.Send (a.gameObject, "OnTriggerEnter", b);
						Host.Send (b.gameObject, "OnTriggerEnter", a);
					}
				}
			touching = now;
		}
	}
}
