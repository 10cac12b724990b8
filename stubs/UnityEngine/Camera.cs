// Stand-in for the Unity engine: the camera, projecting between the world and the screen.
using System;

namespace UnityEngine {

	// Looks along its transform's +Z with +Y up; fieldOfView is vertical, in degrees.
	public class Camera : Behaviour {
		public float fieldOfView = 60f;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					foreach (Camera c in go.GetComponents<Camera>()) {
						if (c.enabled) {
							return c;
						}
					}
				}
				return null;
			}
		}

		// Pixels from the screen's centre for a unit of sideways offset at depth 1.
		float focal {
			get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
		}

		// Pixels from the bottom left, z the depth along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + p.x / p.z * focal, Screen.height / 2f + p.y / p.z * focal, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 direction = new Vector3((position.x - Screen.width / 2f) / focal, (position.y - Screen.height / 2f) / focal, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}
}
