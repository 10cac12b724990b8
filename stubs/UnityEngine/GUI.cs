// Stand-in for the Unity engine: the immediate-mode GUI (buttons, groups, colour, styles, layout box) and GUITexture.
using System.Collections.Generic;

namespace UnityEngine {

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public static class GUI {
		public static Color color = Color.white;
		public static int depth;
		// The index of this OnGUI call in the pass and of the last button in it.
		static int call, control;
		// The offsets of the open groups, innermost last.
		static List<Vector2> groups = new List<Vector2>();
		// The control that took the press, by (call, control); call -1 for none.
		static (int, int) hot = (-1, -1);

		internal static void BeginPass() {
			call = -1;
			groups.Clear();
			if (Input.GetMouseButtonDown(0)) {
				hot = (-1, -1);
			}
		}

		internal static void BeginCall() {
			color = Color.white;
			groups.Clear();
			call++;
			control = -1;
		}

		internal static void Reset() {
			hot = (-1, -1);
			color = Color.white;
		}

		static Vector2 offset {
			get { return groups.Count == 0 ? Vector2.zero : groups[groups.Count - 1]; }
		}

		public static void BeginGroup(Rect position) {
			groups.Add(offset + new Vector2(position.x, position.y));
		}

		public static void EndGroup() {
			groups.RemoveAt(groups.Count - 1);
		}

		// Nothing is drawn, and neither takes clicks.
		public static void Box(Rect position, string text, GUIStyle style) {
		}

		public static void DrawTexture(Rect position, Texture image) {
		}

		// True on the frame the press is released inside the button that took it.
		public static bool Button(Rect position, string text, GUIStyle style) {
			return Hot(position) && Input.GetMouseButtonUp(0) && Inside(position);
		}

		// True on every frame that the press it took is held (or released) inside it.
		public static bool RepeatButton(Rect position, string text, GUIStyle style) {
			return Hot(position) && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) && Inside(position);
		}

		// Counts the control, lets the first one under a new press take it, and says whether it has it.
		static bool Hot(Rect position) {
			control++;
			if (Input.GetMouseButtonDown(0) && hot.Item1 < 0 && Inside(position)) {
				hot = (call, control);
			}
			return hot == (call, control);
		}

		static bool Inside(Rect position) {
			Vector2 origin = offset;
			Vector3 mouse = Input.mousePosition;
			return new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height).Contains(new Vector2(mouse.x, Screen.height - mouse.y));
		}
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
	}

	public sealed class GUILayoutOption {
		internal float width;
	}

	public static class GUILayout {
		public static GUILayoutOption Width(float width) {
			return new GUILayoutOption { width = width };
		}

		// Laid out at the top left of the current group, as high as its text wrapped to the width.
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) {
			float width = 0;
			foreach (GUILayoutOption option in options) {
				width = option.width;
			}
			float size = style.fontSize == 0 ? 13 : style.fontSize;
			// Each character is half the font size wide; words that pass the width start a new line.
			int lines = 0;
			foreach (string paragraph in text.Split('\n')) {
				lines++;
				int chars = 0;
				foreach (string word in paragraph.Split(' ')) {
					if (chars > 0 && (chars + 1 + word.Length) * 0.5f * size > width) {
						lines++;
						chars = word.Length;
					}
					else {
						chars += (chars > 0 ? 1 : 0) + word.Length;
					}
				}
			}
			GUILayoutUtility.lastRect = new Rect(0, 0, width, lines * Mathf.Round(1.2f * size));
		}
	}

	public static class GUILayoutUtility {
		internal static Rect lastRect;

		public static Rect GetLastRect() {
			return lastRect;
		}
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
