// Stand-in for the engine (Unity 4.x API), not the engine itself: plain physics. Every collider is
// an axis-aligned box centred on its transform; rigidbodies move by their velocity and drag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		public Vector3 center;

		/// <summary>
		/// The box ignores the transform's rotation and scale, unlike a Unity box collider, which
		/// turns and scales with its object.
		/// </summary>
		internal Vector3 Min { get { return transform.position + center - size / 2; } }
		internal Vector3 Max { get { return transform.position + center + size / 2; } }
	}

	public class BoxCollider : Collider { }

	public class CharacterController : Collider {
		public Vector3 velocity;
		public bool isGrounded = true;

		// Moves without blocking; grounded unless the move went upward.
		public void Move(Vector3 motion) {
			transform.position += motion;
			velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
			isGrounded = motion.y <= 0;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddRelativeForce(float x, float y, float z) {
			velocity += transform.rotation * new Vector3(x, y, z) * Time.deltaTime;
		}

		// The push falls off linearly to nothing at radius; upwardsModifier lowers the centre.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			Vector3 away = position - (explosionPosition - Vector3.up * upwardsModifier);
			float falloff = explosionRadius > 0 ? 1 - away.magnitude / explosionRadius : 1;
			if (falloff > 0) velocity += away.normalized * explosionForce * falloff * Time.deltaTime;
		}

		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
	}

	public static class Physics {
		internal static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static List<Collider> Boxes() { return Engine.Components<Collider>().Where(c => c.enabled).ToList(); }

		// The nearest box the ray enters within distance; a box that holds the origin is passed over.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider box in Boxes()) {
				Vector3 min = box.Min, max = box.Max;
				if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z)
					continue;
				float near = 0, far = distance;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float o = Get(origin, i), v = Get(d, i), lo = Get(min, i), hi = Get(max, i);
					if (Math.Abs(v) < 1e-8f) {
						miss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > near) { near = t1; axis = i; }
					far = Math.Min(far, t2);
					miss = near > far;
				}
				if (miss || axis < 0 || found && near >= hitInfo.distance) continue;
				found = true;
				Vector3 normal = Vector3.zero;
				if (axis == 0) normal.x = -Math.Sign(d.x);
				if (axis == 1) normal.y = -Math.Sign(d.y);
				if (axis == 2) normal.z = -Math.Sign(d.z);
				hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = box };
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end) {
			RaycastHit hit;
			return Raycast(start, end - start, out hit, Vector3.Distance(start, end));
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static bool Overlap(Collider a, Collider b) {
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		// One step: rigidbodies move, then boxes that start to overlap send OnTriggerEnter (either
		// a trigger) or OnCollisionEnter, and touching solid boxes send OnCollisionStay.
		internal static void Step(float deltaTime) {
			// useGravity is never read here, so bodies do not fall, unlike Unity.
			foreach (Rigidbody body in Engine.Components<Rigidbody>().Where(r => !r.isKinematic)) {
				body.position += body.velocity * deltaTime;
				body.velocity *= Math.Max(0, 1 - body.drag * deltaTime);
			}
			List<Collider> boxes = Boxes();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					Collider a = boxes[i], b = boxes[j];
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					var pair = Tuple.Create(a, b);
					now.Add(pair);
					bool entered = !touching.Contains(pair);
					// Messages go to any overlapping pair, with or without a rigidbody; Unity
					// needs a rigidbody on at least one of the two.
					if (a.isTrigger || b.isTrigger) {
						if (!entered) continue;
						Engine.Send(a.gameObject, "OnTriggerEnter", b);
						Engine.Send(b.gameObject, "OnTriggerEnter", a);
						continue;
					}
					if (entered) {
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
						Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
					}
					Engine.Send(a.gameObject, "OnCollisionStay", new Collision { collider = b });
					Engine.Send(b.gameObject, "OnCollisionStay", new Collision { collider = a });
				}
			// Pairs that stop overlapping just drop out of the set; no OnTriggerExit or
			// OnCollisionExit is sent, unlike Unity.
			touching.Clear();
			touching.UnionWith(now);
		}
	}
}
