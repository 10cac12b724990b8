// Stand-in for ScreenCapture, a screenshot helper: a texture the size of the screen.
using UnityEngine;

public static class ScreenCapture {
	// Nothing is rendered, so the capture is blank.
	public static Texture2D Capture() {
		return new Texture2D(Screen.width, Screen.height);
	}
}
