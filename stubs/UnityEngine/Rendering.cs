// Stand-in for UnityEngine's rendering types (Unity engine is not available here): meshes, materials and textures keep what is set; Texture2D keeps pixels and writes real PNGs; WWW reads file URLs.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public class Mesh : Object {
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
		public Color[] colors;
		public Mesh() { Clear(); }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		bool own;
		// Like Unity, the first read gives this filter its own copy (or a new mesh).
		public Mesh mesh {
			get { if (!own) { sharedMesh = sharedMesh == null ? new Mesh() : (Mesh)Instantiate(sharedMesh); own = true; } return sharedMesh; }
			set { sharedMesh = value; own = true; }
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		bool own;
		// Like Unity, the first read gives this renderer its own copy of the shared material.
		public Material material {
			get { if (!own) { sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); own = true; } return sharedMaterial; }
			set { sharedMaterial = value; own = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
		/// <summary>
		/// Does nothing in this stub, while Unity starts emitting particles.
		/// </summary>
		public void Play() { }
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new Shader in this stub, while Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; }
		/// <summary>
		/// Only _MainTex is kept in this stub, while Unity's SetTexture stores a texture under any
		/// property name.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public class Texture : Object {
		public int width, height;
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture2D : Texture {
		public TextureFormat format;
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.format = format; Resize(width, height); }

		public bool Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; return true; }

		// Coordinates wrap (repeat), as with Unity's default wrap mode.
		int At(int x, int y) => (y % height + height) % height * width + (x % width + width) % width;
		public void SetPixel(int x, int y, Color color) => pixels[At(x, y)] = color;
		public Color GetPixel(int x, int y) => pixels[At(x, y)];
		public void Apply() { }

		// Nothing is rendered, so the read region comes back opaque black.
		public void ReadPixels(Rect source, int destX, int destY) {
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, new Color(0, 0, 0, 1));
		}

		// Takes the size from a PNG's header; the pixels are not decoded.
		public bool LoadImage(byte[] data) {
			// Only PNG data is recognised in this stub, while Unity's LoadImage also accepts JPG.
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			return Resize(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)));
		}

		public byte[] EncodeToPNG() {
			int n = format == TextureFormat.RGB24 ? 3 : 4, row = width * n + 1;
			var raw = new byte[height * row];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color c = pixels[(height - 1 - y) * width + x];
					float[] v = { c.r, c.g, c.b, c.a };
					for (int k = 0; k < n; k++) raw[y * row + 1 + x * n + k] = (byte)(Math.Clamp(v[k], 0f, 1f) * 255 + .5f);
				}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = (byte)(n == 3 ? 2 : 6);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data) {
			var b = new byte[data.Length + 12];
			BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ crc >> 1 : crc >> 1;
			}
			BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~crc);
			s.Write(b);
		}

		protected override Object CloneAsset() { var t = (Texture2D)MemberwiseClone(); t.pixels = (Color[])pixels.Clone(); return t; }
	}

	// Reads file:// URLs at once.
	public class WWW {
		public readonly byte[] bytes = new byte[0];
		public bool isDone => true;
		public WWW(string url) {
			// A failed read leaves bytes empty and reports nothing in this stub, while Unity's WWW
			// sets its error text.
			try { bytes = File.ReadAllBytes(url.Substring(7)); } catch { }
		}
		public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);
		public void Dispose() { }
	}
}
