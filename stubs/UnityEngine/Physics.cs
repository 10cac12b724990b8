// Stand-in for the Unity engine: physics: colliders, raycasts, triggers and the character controller.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public abstract class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		// The collider as a box in local space.
		internal abstract Vector3 boxCenter { get; }
		internal abstract Vector3 boxSize { get; }

		internal bool Contains(Vector3 point) {
			Vector3 p = transform.InverseTransformPoint(point) - boxCenter;
			Vector3 h = boxSize / 2;
			return Math.Abs(p.x) <= h.x && Math.Abs(p.y) <= h.y && Math.Abs(p.z) <= h.z;
		}

		// The distance along the ray (unit direction, world space) to where it enters the box, or -1
		// when it misses; a ray that starts inside does not hit, as in Unity.
		internal float Cast(Vector3 origin, Vector3 direction) {
			Vector3 local = transform.InverseTransformPoint(origin) - boxCenter;
			// The local step for one world unit along the ray, so distances come out in world units.
			Vector3 step = transform.InverseTransformDirection(direction);
			Vector3 scale = transform.lossyScale;
			float[] o = { local.x, local.y, local.z };
			float[] d = { step.x / scale.x, step.y / scale.y, step.z / scale.z };
			float[] h = { boxSize.x / 2, boxSize.y / 2, boxSize.z / 2 };
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) {
					if (Math.Abs(o[i]) > h[i]) {
						return -1;
					}
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i];
				float t2 = (h[i] - o[i]) / d[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			return enter >= 0 && enter <= exit ? enter : -1;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 boxCenter {
			get { return center; }
		}

		internal override Vector3 boxSize {
			get { return size; }
		}
	}

	// For rays and triggers the controller is an upright box 2·radius wide and height tall around its
	// centre.
	public class CharacterController : Collider {
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center;
		bool grounded;
		Vector3 moved;

		internal override Vector3 boxCenter {
			get { return center; }
		}

		internal override Vector3 boxSize {
			get { return new Vector3(2 * radius, height, 2 * radius); }
		}

		public bool isGrounded {
			get { return grounded; }
		}

		public Vector3 velocity {
			get { return moved / Time.deltaTime; }
		}

		// Moves by motion; going down, it stops with its bottom on the ground below its centre.
		public void Move(Vector3 motion) {
			Vector3 start = transform.position;
			Vector3 end = start + motion;
			Vector3 from = transform.TransformPoint(center) + new Vector3(motion.x, 0, motion.z);
			float bottom = from.y + motion.y - height * transform.lossyScale.y / 2;
			RaycastHit ground;
			grounded = false;
			if (motion.y <= 0 && Physics.Cast(from, -Vector3.up, out ground, float.PositiveInfinity, ~0, this) && bottom <= ground.point.y + 0.01f) {
				end.y += ground.point.y - bottom;
				grounded = true;
			}
			transform.position = end;
			moved = end - start;
		}
	}

	public class Rigidbody : Component {
		public bool freezeRotation;
	}

	public class Collision {
		public Collider collider;
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// The trigger boxes that each controller's centre is inside.
		static List<KeyValuePair<BoxCollider, CharacterController>> inside = new List<KeyValuePair<BoxCollider, CharacterController>>();

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			return Cast(ray.origin, ray.direction, out hit, distance, layerMask, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) {
			return Cast(origin, direction.normalized, out hit, distance, layerMask, null);
		}

		// The nearest enabled solid collider of an active scene object on the mask's layers.
		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask, Collider ignore) {
			hit = new RaycastHit();
			foreach (GameObject go in Engine.scene) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) {
					continue;
				}
				foreach (Component c in go.components) {
					Collider collider = c as Collider;
					if (collider == null || collider == ignore || !collider.enabled || collider.isTrigger) {
						continue;
					}
					float t = collider.Cast(origin, direction);
					if (t >= 0 && t <= distance && (hit.collider == null || t < hit.distance)) {
						hit.collider = collider;
						hit.distance = t;
						hit.point = origin + direction * t;
					}
				}
			}
			return hit.collider != null;
		}

		// Sends OnTriggerEnter / OnTriggerExit to a trigger box and a controller when the controller's
		// centre comes into or leaves the box.
		internal static void CheckTriggers() {
			List<BoxCollider> boxes = new List<BoxCollider>();
			List<CharacterController> movers = new List<CharacterController>();
			foreach (GameObject go in Engine.scene) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					Collider collider = c as Collider;
					if (collider == null || !collider.enabled) {
						continue;
					}
					if (collider is CharacterController) {
						movers.Add((CharacterController)collider);
					}
					else if (collider.isTrigger) {
						boxes.Add((BoxCollider)collider);
					}
				}
			}
			// Pairs whose box or controller is gone are dropped without a message.
			inside.RemoveAll(p => !boxes.Contains(p.Key) || !movers.Contains(p.Value));
			foreach (CharacterController mover in movers) {
				foreach (BoxCollider box in boxes) {
					bool now = box.Contains(mover.transform.TransformPoint(mover.center));
					int index = inside.FindIndex(p => p.Key == box && p.Value == mover);
					if (now == (index >= 0)) {
						continue;
					}
					string message = now ? "OnTriggerEnter" : "OnTriggerExit";
					if (now) {
						inside.Add(new KeyValuePair<BoxCollider, CharacterController>(box, mover));
					}
					else {
						inside.RemoveAt(index);
					}
					box.gameObject.SendMessage(message, mover);
					mover.gameObject.SendMessage(message, box);
				}
			}
		}
	}
}
