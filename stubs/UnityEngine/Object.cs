// Stand-in for the Unity engine: Object, the base of every engine object, with Instantiate, Destroy
// and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object compares equal to null and is false, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public override bool Equals(object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// A Component passed here fails this cast in this stub, unlike Unity, which clones the
			// component's GameObject and returns the copied component.
			GameObject source = (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneHierarchy(source, map);
			clone.name = source.name + "(Clone)";
			foreach (Object copy in map.Values) {
				if (copy is Component) {
					RemapFields((Component)copy, map);
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			// The clone is in the scene at once: once the loop runs, its behaviours wake now.
			List<GameObject> objects = new List<GameObject>();
			Collect(clone, objects);
			foreach (GameObject go in objects) {
				Engine.Add(go);
			}
			if (Engine.awake) {
				foreach (GameObject go in objects) {
					Engine.Wake(go);
				}
			}
			return clone;
		}

		static void Collect(GameObject go, List<GameObject> objects) {
			objects.Add(go);
			foreach (Transform child in go.transform.children) {
				Collect(child.gameObject, objects);
			}
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map) {
			GameObject clone = new GameObject(source.name, false);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.activeSelf = source.activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			Transform t = clone.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component copy = c.CloneFor(clone);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childClone = CloneHierarchy(child.gameObject, map);
				childClone.transform.SetParentLocal(t);
			}
			return clone;
		}

		// References that led inside the original now lead to their clones; arrays and lists are
		// copied, so a clone never shares them with its prefab.
		static void RemapFields(Component copy, Dictionary<Object, Object> map) {
			for (Type type = copy.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != null; type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					field.SetValue(copy, Remap(field.GetValue(copy), map));
				}
			}
			copy.OnClone();
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			if (value is Object) {
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (value is Array) {
				Array copy = (Array)((Array)value).Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) {
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0);
		}

		// Taken away at the end of the frame, or of the first frame t seconds on.
		public static void Destroy(Object obj, float t) {
			if (obj) {
				Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.scene) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c) && !c.destroyed) {
						found.Add(c);
					}
				}
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) {
				typed.SetValue(found[i], i);
			}
			return (Object[])typed;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored in this stub, so AddComponent adds nothing because of this
		/// attribute, unlike Unity, which adds the required component when it is missing.
		/// </summary>
		public RequireComponent(Type requiredComponent) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}
}
