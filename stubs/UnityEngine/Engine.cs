// Stand-in for the Unity engine: the host's side of it. The host builds the scene, sets the
// platform, the screen and the input, and runs frames with Engine.Frame; Time, Application,
// SystemInfo, Screen, QualitySettings and Debug are the settings that the frames read.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		// True once the first frame has woken the scene; later objects wake as they come.
		internal static bool awake;
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		// An empty scene at time 0, with the default screen, platform and input; the objects of the
		// last scene are destroyed, as when Unity loads a new one.
		public static void Reset() {
			foreach (GameObject go in scene.ToArray()) {
				Remove(go);
			}
			coroutines.Clear();
			pendingDestroys.Clear();
			awake = false;
			Time.frameCount = 0;
			Time.time = 0;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.showCursor = true;
			Screen.lockCursor = false;
			Application.platform = RuntimePlatform.IPhonePlayer;
			SystemInfo.deviceType = DeviceType.Handheld;
			Input.Reset();
			GUI.Reset();
		}

		// Takes a GameObject and its children out of the scene, to be instantiated as a prefab.
		public static GameObject Prefab(GameObject prefab) {
			scene.Remove(prefab);
			prefab.inScene = false;
			foreach (Transform child in prefab.transform.children) {
				Prefab(child.gameObject);
			}
			return prefab;
		}

		// Runs frames for the given seconds.
		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		public static void Frame() {
			Time.frameCount++;
			Time.time = (Time.frameCount - 1) * Time.deltaTime;
			Input.NextFrame();
			if (!awake) {
				awake = true;
				List<MonoBehaviour> all = Behaviours(false);
				foreach (MonoBehaviour b in all) {
					Awake(b);
				}
				foreach (MonoBehaviour b in all) {
					Call(b, "Main", null);
				}
			}
			// Behaviours that come during Start get theirs in the same pass.
			for (List<MonoBehaviour> due = Due(); due.Count > 0; due = Due()) {
				foreach (MonoBehaviour b in due) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach (MonoBehaviour b in Behaviours(true)) {
				if (Runs(b)) {
					Call(b, "Update", null);
				}
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.Due()) {
					c.Step();
				}
			}
			Physics.CheckTriggers();
			foreach (GameObject go in scene.ToArray()) {
				if (go.activeInHierarchy) {
					foreach (Component c in go.components.ToArray()) {
						if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) {
							c.Advance(Time.deltaTime);
						}
					}
				}
			}
			GUI.BeginPass();
			foreach (MonoBehaviour b in Behaviours(true)) {
				if (Runs(b) && Methods(b.GetType(), "OnGUI").Length > 0) {
					GUI.BeginCall();
					Call(b, "OnGUI", null);
				}
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.atEndOfFrame) {
					c.Step();
				}
			}
			coroutines.RemoveAll(c => c.done);
			DestroyDue();
		}

		static bool Runs(MonoBehaviour b) {
			return !b.destroyed && b.enabled && b.started && b.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Due() {
			List<MonoBehaviour> due = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in Behaviours(false)) {
				if (b.awoken && !b.started && b.enabled) {
					due.Add(b);
				}
			}
			return due;
		}

		// The behaviours of the active scene objects in the order they came, started ones only or all.
		static List<MonoBehaviour> Behaviours(bool startedOnly) {
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in scene) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && (b.started || !startedOnly)) {
						found.Add(b);
					}
				}
			}
			return found;
		}

		static void DestroyDue() {
			foreach (KeyValuePair<Object, float> entry in pendingDestroys.ToArray()) {
				if (entry.Value > Time.time + 1e-4f) {
					continue;
				}
				pendingDestroys.Remove(entry);
				if (entry.Key is GameObject) {
					GameObject go = (GameObject)entry.Key;
					go.transform.SetParentLocal(null);
					Remove(go);
				}
				else if (entry.Key is Component) {
					Component c = (Component)entry.Key;
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			coroutines.RemoveAll(c => !c.owner);
		}

		static void Remove(GameObject go) {
			go.destroyed = true;
			scene.Remove(go);
			foreach (Component c in go.components) {
				c.destroyed = true;
			}
			foreach (Transform child in go.transform.children) {
				Remove(child.gameObject);
			}
		}

		internal static void Add(GameObject go) {
			go.inScene = true;
			scene.Add(go);
		}

		// Awake, then Main, for the behaviours of an object that comes once the scene is awake.
		internal static void Wake(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour) {
					Wake((MonoBehaviour)c);
				}
			}
		}

		internal static void Wake(MonoBehaviour b) {
			if (Awake(b)) {
				Call(b, "Main", null);
			}
		}

		static bool Awake(MonoBehaviour b) {
			if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) {
				return false;
			}
			b.awoken = true;
			Call(b, "Awake", null);
			return true;
		}

		// Calls the target's method of that name, of any visibility, with the argument when it takes
		// one; an exception is reported and the frame goes on, as in Unity.
		internal static object Call(Component target, string methodName, object value) {
			MethodInfo[] found = Methods(target.GetType(), methodName);
			if (found.Length == 0) {
				return null;
			}
			MethodInfo method = found[0];
			foreach (MethodInfo m in found) {
				if (m.GetParameters().Length == (value == null ? 0 : 1)) {
					method = m;
					break;
				}
			}
			object[] args = null;
			if (method.GetParameters().Length == 1) {
				Type wanted = method.GetParameters()[0].ParameterType;
				// An animation event hands on the parameter that the method takes.
				if (value is AnimationEvent && wanted != typeof(AnimationEvent)) {
					AnimationEvent e = (AnimationEvent)value;
					value = wanted == typeof(int) ? (object)e.intParameter : wanted == typeof(float) ? (object)e.floatParameter : null;
				}
				args = new object[] { value };
			}
			try {
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// The methods of that name with at most one parameter, from the type down to MonoBehaviour.
		static MethodInfo[] Methods(Type type, string methodName) {
			string key = type.FullName + "." + methodName;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters().Length <= 1) {
							list.Add(m);
						}
					}
				}
				found = list.ToArray();
				methods[key] = found;
			}
			return found;
		}
	}

	public static class Time {
		public static float deltaTime {
			get { return 1f / 30f; }
		}

		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
	}

	public static class SystemInfo {
		public static DeviceType deviceType = DeviceType.Handheld;
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static bool showCursor = true;
		public static bool lockCursor;
	}

	public static class QualitySettings {
		public static int masterTextureLimit;
	}

	public static class Debug {
		// Nothing is drawn.
		public static void DrawLine(Vector3 start, Vector3 end) {
		}

		public static void LogException(Exception exception) {
			Console.Error.WriteLine(exception);
		}
	}
}
