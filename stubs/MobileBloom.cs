// Stand-in for MobileBloom, a camera image effect: TOD turns it on or off through enabled.
using UnityEngine;

public class MobileBloom : MonoBehaviour {
	// Nothing is drawn.
}
