// Stand-in for TextureScale, a texture resizing helper: bilinear scaling of a texture's pixels.
using UnityEngine;

public static class TextureScale {
	public static void Bilinear(Texture2D texture, int newWidth, int newHeight) {
		Color[] source = texture.GetPixels();
		int width = texture.width;
		int height = texture.height;
		Color[] result = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++) {
			// The source position of the new pixel's centre, between the four pixels around it.
			float sy = Mathf.Clamp((y + 0.5f) * height / newHeight - 0.5f, 0, height - 1);
			int y0 = (int)sy;
			int y1 = Mathf.Min(y0 + 1, height - 1);
			for (int x = 0; x < newWidth; x++) {
				float sx = Mathf.Clamp((x + 0.5f) * width / newWidth - 0.5f, 0, width - 1);
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, width - 1);
				Color bottom = Mix(source[y0 * width + x0], source[y0 * width + x1], sx - x0);
				Color top = Mix(source[y1 * width + x0], source[y1 * width + x1], sx - x0);
				result[y * newWidth + x] = Mix(bottom, top, sy - y0);
			}
		}
		texture.Resize(newWidth, newHeight);
		texture.SetPixels(result);
		texture.Apply();
	}

	static Color Mix(Color a, Color b, float t) {
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
}
