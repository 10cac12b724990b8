// Stand-in for the Unity engine: input: pointer, mouse buttons, keys, axes, touches and tilt, set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, A, D, S, W, LeftAlt, Mouse0 }

	public struct Touch {
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public int tapCount { get; internal set; }
	}

	public static class Input {
		class Finger {
			public int id, tapCount;
			public Vector2 position, last;
			public bool begun, lifted;
			public TouchPhase phase;
		}

		// Keys by KeyCode, then mouse button b at Mouse0 + b: as the host set them, this frame, last frame.
		const int Mouse0 = (int)KeyCode.Mouse0;
		static bool[] held = new bool[Mouse0 + 3], now = new bool[Mouse0 + 3], was = new bool[Mouse0 + 3];
		static Vector2 pointer, pointerNow, pointerWas;
		// The host's fingers in the order they went down, and this frame's touches.
		static List<Finger> fingers = new List<Finger>();
		static List<Touch> touches = new List<Touch>();
		// The finger that the mouse follows on the phone.
		static Finger mouseFinger;
		static float lastEndTime;
		static Vector2 lastEndPosition;
		static int lastTapCount;
		public static Vector3 acceleration;

		public static void SetTouch(int fingerId, float x, float y) {
			Finger finger = fingers.Find(f => f.id == fingerId && !f.lifted);
			if (finger == null) {
				finger = new Finger { id = fingerId };
				fingers.Add(finger);
			}
			finger.position = new Vector2(x, y);
		}

		public static void LiftTouch(int fingerId) {
			Finger finger = fingers.Find(f => f.id == fingerId && !f.lifted);
			if (finger != null) {
				finger.lifted = true;
			}
		}

		public static void SetPointer(float x, float y) {
			pointer = new Vector2(x, y);
		}

		public static void SetMouseButton(int button, bool down) {
			held[Mouse0 + button] = down;
		}

		public static void SetKey(KeyCode key, bool down) {
			held[(int)key] = down;
		}

		internal static void NextFrame() {
			// A finger reported Ended last frame is gone.
			fingers.RemoveAll(f => f.phase == TouchPhase.Ended);
			touches.Clear();
			foreach (Finger f in fingers) {
				if (!f.begun) {
					f.begun = true;
					f.phase = TouchPhase.Began;
					// A tap soon after and near the last touch's end counts on from it, as iOS does.
					bool again = Time.time - lastEndTime < 0.5f + 1e-4f && (f.position - lastEndPosition).magnitude <= 50;
					f.tapCount = again ? lastTapCount + 1 : 1;
				}
				else if (f.lifted) {
					f.phase = TouchPhase.Ended;
					lastEndTime = Time.time;
					lastEndPosition = f.position;
					lastTapCount = f.tapCount;
				}
				else {
					f.phase = f.position != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
				}
				f.last = f.position;
				touches.Add(new Touch { fingerId = f.id, position = f.position, phase = f.phase, tapCount = f.tapCount });
			}
			// On the phone the pointer and button 0 follow a finger from its start to its end.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				if (mouseFinger == null) {
					mouseFinger = fingers.Find(f => f.phase == TouchPhase.Began);
				}
				if (mouseFinger != null) {
					pointer = mouseFinger.position;
					held[Mouse0] = mouseFinger.phase != TouchPhase.Ended;
					if (mouseFinger.phase == TouchPhase.Ended) {
						mouseFinger = null;
					}
				}
			}
			Array.Copy(now, was, now.Length);
			Array.Copy(held, now, held.Length);
			pointerWas = pointerNow;
			pointerNow = pointer;
		}

		internal static void Reset() {
			Array.Clear(held);
			Array.Clear(now);
			Array.Clear(was);
			pointer = pointerNow = pointerWas = Vector2.zero;
			fingers.Clear();
			touches.Clear();
			mouseFinger = null;
			lastEndTime = float.NegativeInfinity;
			lastTapCount = 0;
			acceleration = new Vector3(0, 0, -1);
		}

		public static Vector3 mousePosition {
			get { return pointerNow; }
		}

		public static bool GetMouseButton(int button) {
			return now[Mouse0 + button];
		}

		public static bool GetMouseButtonDown(int button) {
			return now[Mouse0 + button] && !was[Mouse0 + button];
		}

		public static bool GetMouseButtonUp(int button) {
			return !now[Mouse0 + button] && was[Mouse0 + button];
		}

		public static bool GetKey(KeyCode key) {
			return now[(int)key];
		}

		public static bool GetKeyDown(KeyCode key) {
			return now[(int)key] && !was[(int)key];
		}

		public static bool GetKeyUp(KeyCode key) {
			return !now[(int)key] && was[(int)key];
		}

		public static float GetAxis(string axisName) {
			switch (axisName) {
				case "Mouse X":
					return (pointerNow.x - pointerWas.x) * 0.1f;
				case "Mouse Y":
					return (pointerNow.y - pointerWas.y) * 0.1f;
				case "Horizontal":
					return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
				case "Vertical":
					return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
				default:
					throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
		}

		public static int touchCount {
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}
}
