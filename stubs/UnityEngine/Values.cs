// Stand-in for the Unity engine: Color, Rect, Ray and LayerMask.
using System;

namespace UnityEngine {
	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}

		public static Color black {
			get { return new Color(0, 0, 0, 1); }
		}

		public override bool Equals(object o) {
			return o is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		public override int GetHashCode() {
			return HashCode.Combine(r, g, b, a);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin {
			get { return x; }
		}

		public float yMin {
			get { return y; }
		}

		public float xMax {
			get { return x + width; }
		}

		public float yMax {
			get { return y + height; }
		}

		public bool Contains(Vector2 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}

	public struct Ray {
		Vector3 dir;
		public Vector3 origin;

		public Vector3 direction {
			get { return dir; }
		}

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			dir = direction.normalized;
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int v) {
			return new LayerMask { value = v };
		}
	}
}
