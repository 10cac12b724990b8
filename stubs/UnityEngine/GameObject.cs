// Stand-in for the Unity engine: GameObject, with its components, tags, layers and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public Transform transform;

		// A GameObject that the host makes is in the scene; Instantiate adds its clones itself.
		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool addToScene) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (addToScene) {
				Engine.Add(this);
				if (Engine.awake) {
					Engine.Wake(this);
				}
			}
		}

		public bool active {
			get { return activeSelf; }
			set { activeSelf = value; }
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Types named by a RequireComponent attribute are not added with the component in this
		/// stub, unlike Unity, which adds any that the object lacks.
		/// </summary>
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (inScene && Engine.awake && c is MonoBehaviour) {
				Engine.Wake((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component {
			T found = GetComponent<T>();
			if (found) {
				return found;
			}
			foreach (Transform child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found) {
					return found;
				}
			}
			return null;
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public Light light {
			get { return GetComponent<Light>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null);
		}

		// Calls every method of that name on the object's behaviours, of any visibility, with the
		// argument when the method takes one.
		public void SendMessage(string methodName, object value) {
			// With no method of that name on any behaviour, nothing is called and nothing is
			// reported in this stub, unlike Unity, which logs an error when the message requires a
			// receiver.
			if (destroyed || !activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Engine.Call(c, methodName, value);
				}
			}
		}

		/// <summary>
		/// A name containing '/' is matched as a whole name in this stub, unlike Unity, which reads
		/// it as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.scene) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.scene) {
				if (go.tag == tag && go.activeInHierarchy) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
