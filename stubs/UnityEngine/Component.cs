// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour, with coroutines.
using System;
using System.Collections;

namespace UnityEngine {

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component {
			return gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component {
			return gameObject.GetComponentInChildren<T>();
		}

		public Renderer renderer {
			get { return gameObject.renderer; }
		}

		public Light light {
			get { return gameObject.light; }
		}

		public Animation animation {
			get { return gameObject.animation; }
		}

		public Rigidbody rigidbody {
			get { return gameObject.rigidbody; }
		}

		public Camera camera {
			get { return gameObject.camera; }
		}

		public void SendMessage(string methodName) {
			gameObject.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}

		// A copy of this component for a clone of its GameObject, its fields as they are.
		internal virtual Component CloneFor(GameObject clone) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = clone;
			clone.components.Add(copy);
			return copy;
		}

		// Called on a clone after its references are remapped, for state that it must not share.
		internal virtual void OnClone() {
		}

		// Called once a frame on the components of active scene objects: animation and audio clocks.
		internal virtual void Advance(float deltaTime) {
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		internal override Component CloneFor(GameObject clone) {
			MonoBehaviour copy = (MonoBehaviour)base.CloneFor(clone);
			copy.awoken = false;
			copy.started = false;
			return copy;
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			// As in Unity, the routine runs at once up to its first yield.
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			return StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		IEnumerator routine;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool atEndOfFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		// Runs the routine to its next yield and notes when it may go on.
		internal void Step() {
			atEndOfFrame = false;
			if (!owner || !owner.gameObject.activeInHierarchy || !routine.MoveNext()) {
				done = true;
				return;
			}
			object wait = routine.Current;
			yieldFrame = Time.frameCount;
			resumeTime = Time.time;
			if (wait is WaitForSeconds) {
				resumeTime = Time.time + ((WaitForSeconds)wait).seconds;
			}
			else if (wait is WaitForEndOfFrame) {
				atEndOfFrame = true;
			}
		}

		// Any other yield goes on in the next frame; WaitForSeconds once its time has come.
		internal bool Due() {
			return !done && !atEndOfFrame && Time.frameCount > yieldFrame && Time.time >= resumeTime - 1e-4f;
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}
}
