// Stand-in for iTween, the tweening library: MoveTo along a path at a set speed, with loops, facing
// along the path and a message at each end; Pause and Resume.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3[] path;
	float speed;
	string loopType;
	bool orientToPath;
	string onComplete;
	// Distance travelled from the first node, and whether the tween is on its way back.
	float distance;
	bool back;

	// Keys are read in any case. The ease type, look time and move-to-path are accepted and change
	// nothing here: the object moves at an even speed, turns at once and starts on the first node.
	public static void MoveTo(GameObject target, Hashtable args) {
		Hashtable keys = new Hashtable();
		foreach (DictionaryEntry entry in args) {
			keys[((string)entry.Key).ToLowerInvariant()] = entry.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.path = (Vector3[])((Vector3[])keys["path"]).Clone();
		tween.speed = Convert.ToSingle(keys["speed"]);
		tween.loopType = ((keys["looptype"] as string) ?? "none").ToLowerInvariant();
		tween.orientToPath = keys["orienttopath"] is true;
		tween.onComplete = keys["oncomplete"] as string;
		tween.Place();
	}

	public static void Pause(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
		}
	}

	public static void Resume(GameObject target) {
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.enabled = true;
		}
	}

	void Update() {
		float length = PathLength(path);
		distance += (back ? -speed : speed) * Time.deltaTime;
		bool end = back ? distance <= 0 : distance >= length;
		distance = Mathf.Clamp(distance, 0, length);
		Place();
		if (!end) {
			return;
		}
		if (loopType == "loop") {
			distance = 0;
			return;
		}
		if (loopType == "pingpong") {
			back = !back;
		}
		else {
			Destroy(this);
		}
		if (onComplete != null) {
			gameObject.SendMessage(onComplete);
		}
	}

	// Puts the object on the path; facing it along the path looks toward the later nodes, also
	// on the way back.
	void Place() {
		int segment;
		transform.position = PointOnPath(path, distance, out segment);
		if (orientToPath) {
			transform.rotation = Quaternion.LookRotation(path[segment + 1] - path[segment]);
		}
	}

	internal static float PathLength(Vector3[] nodes) {
		float length = 0;
		for (int i = 0; i + 1 < nodes.Length; i++) {
			length += Vector3.Distance(nodes[i], nodes[i + 1]);
		}
		return length;
	}

	// The point at that distance along the straight segments between the nodes, and the segment
	// it lies on (the later one at a node; segments of no length are passed over).
	internal static Vector3 PointOnPath(Vector3[] nodes, float distance, out int segment) {
		for (segment = 0; segment < nodes.Length - 2; segment++) {
			float length = Vector3.Distance(nodes[segment], nodes[segment + 1]);
			if (distance < length) {
				break;
			}
			distance -= length;
		}
		float last = Vector3.Distance(nodes[segment], nodes[segment + 1]);
		return last > 0 ? Vector3.Lerp(nodes[segment], nodes[segment + 1], distance / last) : nodes[segment];
	}
}
