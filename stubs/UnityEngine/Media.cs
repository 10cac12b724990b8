// Stand-in for the Unity engine: resources, text assets, textures, lights, renderers and materials.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class Resources {
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		// Reads the Resources folder beside the build; the same path gives the same shared asset.
		public static Object Load(string path) {
			Object asset;
			if (!loaded.TryGetValue(path, out asset)) {
				asset = Read(path);
				loaded[path] = asset;
			}
			return asset;
		}

		// Every folder and file name matches in any case; the file's extension says what it is.
		static Object Read(string path) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] names = path.Split('/');
			for (int i = 0; i < names.Length - 1 && folder != null; i++) {
				folder = Array.Find(Directory.Exists(folder) ? Directory.GetDirectories(folder) : new string[0], d => Same(Path.GetFileName(d), names[i]));
			}
			if (folder == null || !Directory.Exists(folder)) {
				return null;
			}
			foreach (string file in Directory.GetFiles(folder)) {
				Object asset = Same(Path.GetFileNameWithoutExtension(file), names[names.Length - 1]) ? Make(file) : null;
				if (asset != null) {
					asset.name = Path.GetFileNameWithoutExtension(file);
					return asset;
				}
			}
			return null;
		}

		static bool Same(string a, string b) {
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		static Object Make(string file) {
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".txt":
					return new TextAsset { text = File.ReadAllText(file) };
				case ".png":
					// The IHDR chunk comes first, after the 8-byte signature: width and height, big-endian.
					byte[] png = File.ReadAllBytes(file);
					return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
				case ".wav":
					return ReadWav(File.ReadAllBytes(file));
			}
			return null;
		}

		// Walks the RIFF chunks after the 12-byte header: "fmt " holds the byte rate, "data" the samples.
		static AudioClip ReadWav(byte[] wav) {
			int byteRate = 0;
			int dataBytes = 0;
			int at = 12;
			while (at + 8 <= wav.Length) {
				string id = Encoding.ASCII.GetString(wav, at, 4);
				int size = BitConverter.ToInt32(wav, at + 4);
				if (id == "fmt ") {
					byteRate = BitConverter.ToInt32(wav, at + 16);
				}
				else if (id == "data") {
					dataBytes = size;
				}
				at += 8 + size + (size & 1);
			}
			return new AudioClip { length = byteRate > 0 ? (float)dataBytes / byteRate : 0 };
		}
	}

	public sealed class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class Texture : Object {
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height) {
			Resize(width, height);
		}

		// Row by row from the bottom.
		public Color[] GetPixels() {
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors) {
			Array.Copy(colors, pixels, pixels.Length);
		}

		// The new size with every pixel clear.
		public bool Resize(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}

		// Nothing is drawn, so there is nothing to upload; the pixels stay as they are.
		public void Apply() {
		}

		// The stand-in has no compressed formats: the pixels stay as they are.
		public void Compress(bool highQuality) {
		}
	}

	public sealed class Light : Behaviour {
		public float intensity = 1;
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material ownMaterial;

		// Each renderer has a material of its own, made on first use.
		public Material material {
			get {
				if (ownMaterial == null) {
					ownMaterial = new Material();
				}
				return ownMaterial;
			}
		}

		// A clone gets a copy of its prefab's material, so changing one leaves the other alone.
		internal override void OnClone() {
			if (ownMaterial != null) {
				ownMaterial = new Material(ownMaterial);
			}
		}
	}

	public sealed class SkinnedMeshRenderer : Renderer {
	}

	public sealed class Material : Object {
		public Color color = Color.white;
		public Texture mainTexture;

		internal Material() {
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}
}
