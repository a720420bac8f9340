// Stand-in for the Unity engine: meshes, materials, textures and text meshes. There is no renderer:
// these hold their data, and a renderer's bounds come from its mesh, or for a TextMesh from a plain estimate.
using System;
using System.IO;

namespace UnityEngine
{
	public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, PVRTC_RGBA4 = 33 }
	public enum TextureWrapMode { Repeat, Clamp }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		int[] m_indices = new int[0];
		public int[] triangles { get { return m_indices; } set { m_indices = value; RecalculateBounds(); } }
		public Bounds bounds { get; set; }
		public int vertexCount { get { return vertices.Length; } }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; m_indices = new int[0]; bounds = new Bounds(); }
		/// <summary>
		/// This stub ignores topology and submesh: the indices replace the single index array,
		/// whereas Unity keeps indices and topology for each submesh.
		/// </summary>
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { m_indices = indices; RecalculateBounds(); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		/// <summary>
		/// On first read Unity copies the shared mesh, but this stub returns the assigned mesh
		/// itself, or makes an empty one when none was set.
		/// </summary>
		public Mesh mesh { get { return m_mesh ?? (m_mesh = new Mesh()); } set { m_mesh = value; } }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, never null, whereas Unity returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		public Material(string contents) : this(new Shader { name = contents }) { }
		public Material(Material source)
		{
			shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			m_values = new System.Collections.Generic.Dictionary<string, object>(source.m_values);
		}
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		readonly System.Collections.Generic.Dictionary<string, object> m_values = new System.Collections.Generic.Dictionary<string, object>();
		public void SetTextureScale(string n, Vector2 v) { m_values[n + ".scale"] = v; }
		public Vector2 GetTextureScale(string n) { object v; return m_values.TryGetValue(n + ".scale", out v) ? (Vector2)v : Vector2.one; }
		public void SetTextureOffset(string n, Vector2 v) { m_values[n + ".offset"] = v; }
		public Vector2 GetTextureOffset(string n) { object v; return m_values.TryGetValue(n + ".offset", out v) ? (Vector2)v : Vector2.zero; }
		public void SetFloat(string n, float v) { m_values[n] = v; }
		public float GetFloat(string n) { object v; return m_values.TryGetValue(n, out v) ? (float)v : 0f; }
		public void SetColor(string n, Color v) { if (n == "_Color") color = v; else m_values[n] = v; }
		public Color GetColor(string n) { object v; return n == "_Color" ? color : m_values.TryGetValue(n, out v) ? (Color)v : Color.clear; }
		public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; else m_values[n] = t; }
		public Texture GetTexture(string n) { object v; return n == "_MainTex" ? mainTexture : m_values.TryGetValue(n, out v) ? (Texture)v : null; }
		/// <summary>
		/// This stub always returns true and sets no state since nothing is drawn, whereas Unity
		/// activates the pass for later GL drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material m_material, m_instance;
		/// <summary>As in Unity, the first read gives this renderer its own copy of the material it was given.</summary>
		public Material material
		{
			get
			{
				if (ReferenceEquals(m_material, null)) m_material = m_instance = new Material(Shader.Find("Default"));
				else if (!ReferenceEquals(m_material, m_instance)) m_material = m_instance = new Material(m_material);
				return m_material;
			}
			set { m_material = value; }
		}
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public bool receiveShadows { get; set; }

		public Bounds bounds
		{
			get
			{
				var text = GetComponent<TextMesh>();
				// A TextMesh's bounds come from the estimate below rather than from glyph geometry
				// as in Unity, and an object with neither a TextMesh nor a MeshFilter gets
				// zero-size bounds at its transform's position.
				Bounds local = text != null ? text.EstimateBounds() : GetComponent<MeshFilter>() != null ? GetComponent<MeshFilter>().mesh.bounds : new Bounds();
				var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public class Tree : Component { }

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
		public TextAlignment alignment { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float offsetZ { get; set; }
		public bool richText { get; set; } = true;
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
		public FontStyle fontStyle { get; set; }

		/// <summary>A plain estimate of the text's extent in local space: a line is characterSize*fontSize/10 high,
		/// a character 0.55 of that wide.</summary>
		internal Bounds EstimateBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			// This stub takes a fontSize of 0 as 13, where Unity then uses the font's own size.
			float lineH = characterSize * (fontSize == 0 ? 13 : fontSize) * 0.1f;
			float w = 0;
			foreach (var l in lines) w = Math.Max(w, l.Length * lineH * 0.55f);
			float h = lineH * (1 + (lines.Length - 1) * lineSpacing);
			int a = (int)anchor;
			float x = (a % 3) == 0 ? w / 2 : (a % 3) == 1 ? 0 : -w / 2;
			float y = (a / 3) == 0 ? -h / 2 : (a / 3) == 1 ? 0 : h / 2;
			return new Bounds(new Vector3(x, y, 0), new Vector3(w, h, 0));
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		byte[] m_encoded;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height; this.format = format;
			m_pixels = new Color[Math.Max(0, width * height)];
		}
		public TextureFormat format { get; private set; }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>Keeps the bytes and reads the size from a PNG or JPEG header; the pixels are not decoded.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !ImageSize(data, out w, out h)) return false;
			m_encoded = data;
			width = w; height = h; m_pixels = new Color[w * h];
			return true;
		}
		/// <summary>The bytes of the image last loaded, else the pixels as a PNG.</summary>
		public byte[] EncodeToPNG() { return m_encoded ?? Png.Encode(width, height, m_pixels); }

		internal static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte m = d[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6]; w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					if (m == 0xD8 || (m >= 0xD0 && m <= 0xD7) || m == 0x01 || m == 0xFF) { i += 2; continue; }
					i += 2 + ((d[i + 2] << 8) | d[i + 3]);
				}
			}
			return false;
		}
	}

	static class Png
	{
		public static byte[] Encode(int w, int h, Color[] pixels)
		{
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) { Color32 c = pixels[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			var z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 });
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			var t = System.Text.Encoding.ASCII.GetBytes(type);
			Int(s, (uint)data.Length); s.Write(t, 0, 4); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (var part in new[] { t, data })
				foreach (byte b in part) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			Int(s, crc ^ 0xFFFFFFFF);
		}
		static void Int(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public int depth { get; set; }
		public bool Create() { return true; }
		public void Release() { }
		public static RenderTexture active { get; set; }
	}

	/// <summary>No camera device here: the texture plays, and stays blank.</summary>
	public class WebCamTexture : Texture
	{
		public WebCamTexture(int width, int height, int requestedFPS) { this.width = width; this.height = height; }
		public bool isPlaying { get; private set; }
		public bool didUpdateThisFrame { get { return false; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public Color[] GetPixels() { return new Color[width * height]; }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) { return new Color[blockWidth * blockHeight]; }
	}

	/// <summary>No renderer: immediate-mode drawing is accepted and dropped.</summary>
	public static class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
