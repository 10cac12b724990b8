// Stand-in for iTweenPath, iTween's named paths: the nodes of a path and a registry of names.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	internal static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);
	public string pathName = "";
	public Vector3[] nodes = new Vector3[0];

	// The name goes to this path unless a live one holds it.
	void Awake() {
		iTweenPath holder;
		if (!paths.TryGetValue(pathName, out holder) || !holder) {
			paths[pathName] = this;
		}
	}

	public static Vector3[] GetPath(string requestedName) {
		iTweenPath path;
		return paths.TryGetValue(requestedName, out path) && path ? (Vector3[])path.nodes.Clone() : null;
	}

	public void RemoveFromiTween() {
		iTweenPath holder;
		if (paths.TryGetValue(pathName, out holder) && holder == this) {
			paths.Remove(pathName);
		}
	}
}
