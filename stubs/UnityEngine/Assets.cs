// Stand-in for Unity 4's asset types (TextAsset, AudioClip, Texture/Texture2D/RenderTexture, Material, Shader, Font, Mesh): data kept, nothing drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal string m_text = "";
		internal byte[] m_bytes;
		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
			m_text = new StreamReader(new MemoryStream(bytes), System.Text.Encoding.UTF8, true).ReadToEnd();
		}
		public string text { get { return m_text; } }
		public byte[] bytes { get { return m_bytes ?? System.Text.Encoding.UTF8.GetBytes(m_text); } }
		public override string ToString() { return m_text; }
	}

	public sealed class AudioClip : Object
	{
		internal float m_length;
		public float length { get { return m_length; } }
		public int samples { get { return (int)(m_length * frequency); } }
		/// <summary>
		/// Fixed values, unlike Unity, where channels and frequency come from the clip's data.
		/// </summary>
		public int channels { get { return 1; } }
		public int frequency { get { return 44100; } }
		public bool isReadyToPlay { get { return true; } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		internal int m_width = 2, m_height = 2;
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		public int anisoLevel = 1;
	}

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;
		public TextureFormat format = TextureFormat.ARGB32;
		public bool mipmap;

		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = Math.Max(1, width); m_height = Math.Max(1, height);
			this.format = format; this.mipmap = mipmap;
			m_pixels = new Color[m_width * m_height];
		}

		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates are always clamped here; Unity repeats them when wrapMode
			// is Repeat.
			x = Mathf.Clamp(x, 0, m_width - 1); y = Mathf.Clamp(y, 0, m_height - 1);
			return m_pixels[y * m_width + x];
		}
		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = c;
		}
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_width, m_height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (j * blockWidth + i < colors.Length) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public Color32[] GetPixels32()
		{
			Color32[] r = new Color32[m_pixels.Length];
			for (int i = 0; i < r.Length; i++) r[i] = m_pixels[i];
			return r;
		}
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < colors.Length && i < m_pixels.Length; i++) m_pixels[i] = colors[i]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height)
		{
			m_width = Math.Max(1, width); m_height = Math.Max(1, height);
			m_pixels = new Color[m_width * m_height];
			return true;
		}

		// Nothing is drawn, so the screen reads as blank (transparent black).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.clear);
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }

		// Reads the size from a PNG header (pixels stay blank: no image decoding here).
		public bool LoadImage(byte[] data)
		{
			// Only PNG is read: JPEG data, which Unity decodes, is rejected here.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P') return false;
			int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			if (w <= 0 || h <= 0 || (long)w * h > 64L * 1024 * 1024) return false;
			Resize(w, h);
			return true;
		}

		// A real PNG (RGBA, 8 bits, no filtering) of the pixels.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = m_pixels[y * m_width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, m_width); PutInt(ihdr, 4, m_height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutInt(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4]; PutInt(len, 0, data.Length); s.Write(len, 0, 4);
			byte[] td = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) td[i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, td, 4, data.Length);
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			crc ^= 0xFFFFFFFF;
			byte[] c = new byte[4]; PutInt(c, 0, (int)crc); s.Write(c, 0, 4);
		}

		/// <summary>
		/// A new texture on each read, unlike Unity, which hands back one shared texture.
		/// </summary>
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_pixels[i] = Color.white; return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_pixels[i] = Color.black; return t; } }
	}

	public sealed class RenderTexture : Texture
	{
		public int depth;
		public RenderTexture(int width, int height, int depth) { m_width = width; m_height = height; this.depth = depth; }
		internal RenderTexture() : this(2, 2, 0) { }
		public static RenderTexture active;
		public bool Create() { return true; }
		public void Release() { }
		public bool IsCreated() { return true; }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Never null here: Unity returns null for a name it has no shader for, but this makes a
		/// blank shader for any name.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		/// <summary>
		/// The shader source is ignored, unlike Unity 4, which builds the material's shader from
		/// it.
		/// </summary>
		public Material(string contents) { }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name; shader = source.shader; renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> p in source.m_props) m_props[p.Key] = p.Value;
		}

		object Get(string n) { object v; return m_props.TryGetValue(n, out v) ? v : null; }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// Unity answers from the shader's properties; here only properties already set count.
		/// </summary>
		public bool HasProperty(string n) { return m_props.ContainsKey(n); }
		public void SetFloat(string n, float v) { m_props[n] = v; }
		public float GetFloat(string n) { object v = Get(n); return v is float ? (float)v : 0f; }
		public void SetInt(string n, int v) { m_props[n] = (float)v; }
		public int GetInt(string n) { return (int)GetFloat(n); }
		public void SetColor(string n, Color c) { m_props[n] = c; }
		public Color GetColor(string n) { object v = Get(n); return v is Color ? (Color)v : Color.white; }
		public void SetVector(string n, Vector4 v) { m_props[n] = v; }
		public Vector4 GetVector(string n) { object v = Get(n); return v is Vector4 ? (Vector4)v : Vector4.zero; }
		public void SetTexture(string n, Texture t) { m_props[n] = t; }
		public Texture GetTexture(string n) { return Get(n) as Texture; }
		public void SetTextureOffset(string n, Vector2 o) { m_props[n + "#offset"] = o; }
		public Vector2 GetTextureOffset(string n) { object v = Get(n + "#offset"); return v is Vector2 ? (Vector2)v : Vector2.zero; }
		public void SetTextureScale(string n, Vector2 s) { m_props[n + "#scale"] = s; }
		public Vector2 GetTextureScale(string n) { object v = Get(n + "#scale"); return v is Vector2 ? (Vector2)v : Vector2.one; }
		public void CopyPropertiesFromMaterial(Material m) { foreach (KeyValuePair<string, object> p in m.m_props) m_props[p.Key] = p.Value; }
	}

	public sealed class Font : Object
	{
		public Material material;
		public bool dynamic;
		public Font() { }
		public Font(string name) { this.name = name; }
		/// <summary>
		/// Always true here, unlike Unity, which checks the font's characters; the request calls
		/// below do nothing.
		/// </summary>
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public Color32[] colors32 = new Color32[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public int vertexCount { get { return vertices.Length; } }

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; uv2 = new Vector2[0];
			colors = new Color[0]; colors32 = new Color32[0]; triangles = new int[0];
		}
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Empty here: Unity computes normals from the triangles, but the normals array is left as
		/// it was.
		/// </summary>
		public void RecalculateNormals() { }
		public void MarkDynamic() { }
		/// <summary>
		/// The submesh index is ignored: the triangles replace the whole index list, unlike Unity,
		/// which sets them for that submesh only.
		/// </summary>
		public void SetTriangles(int[] t, int submesh) { triangles = t; }
		public int subMeshCount = 1;
	}
}
