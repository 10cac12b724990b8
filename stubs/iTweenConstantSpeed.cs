// Stand-in for iTweenConstantSpeed, a helper of iTween's named paths: spaces a path's nodes evenly.
using UnityEngine;

public class iTweenConstantSpeed : MonoBehaviour {
	public string pathName;

	// Puts the nodes at equal distances along the path as it was, keeping the first and the last.
	public void EvenPathNodes() {
		Vector3[] nodes = iTweenPath.paths[pathName].nodes;
		Vector3[] original = (Vector3[])nodes.Clone();
		float step = iTween.PathLength(original) / (nodes.Length - 1);
		int segment;
		for (int i = 1; i < nodes.Length - 1; i++) {
			nodes[i] = iTween.PointOnPath(original, step * i, out segment);
		}
	}
}
