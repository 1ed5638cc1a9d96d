// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture): sizes and, where read, real pixels; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public sealed class Texture2D : Texture
	{
		TextureFormat m_Format = TextureFormat.ARGB32;
		bool m_Mipmap = true;
		Color[] m_Pixels;

		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; m_Format = format; m_Mipmap = mipmap; }

		public TextureFormat format { get { return m_Format; } }
		public int mipmapCount { get { return m_Mipmap ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(m_Width, m_Height)), 2)) : 1; } }

		// Pixels exist only once something touches them; a fresh texture reads as clear.
		Color[] Pixels
		{
			get
			{
				if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[Math.Max(0, m_Width * m_Height)];
				return m_Pixels;
			}
		}

		int Index(int x, int y)
		{
			if (m_Width <= 0 || m_Height <= 0) return -1;
			if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_Width) + m_Width) % m_Width; y = ((y % m_Height) + m_Height) % m_Height; }
			else { x = Mathf.Clamp(x, 0, m_Width - 1); y = Mathf.Clamp(y, 0, m_Height - 1); }
			return y * m_Width + x;
		}

		public Color GetPixel(int x, int y) { int i = Index(x, y); return i < 0 ? Color.clear : Pixels[i]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = color; }

		public Color GetPixelBilinear(float u, float v)
		{
			if (m_Width <= 0 || m_Height <= 0) return Color.clear;
			float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
			int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(a, b, ty);
		}

		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] c = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					c[j * blockWidth + i] = GetPixel(x + i, y + j);
			return c;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
		public void SetPixels(Color[] colors, int miplevel) { if (miplevel == 0) SetPixels(colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null) return;
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (j * blockWidth + i < colors.Length) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { m_Format = format; m_Mipmap = hasMipMap; return Resize(width, height); }

		// Not a PNG: the raw RGBA bytes, which is all the callers pass on.
		public byte[] EncodeToPNG()
		{
			Color[] p = Pixels;
			byte[] b = new byte[p.Length * 4];
			for (int i = 0; i < p.Length; i++)
			{
				b[i * 4] = (byte)(Mathf.Clamp01(p[i].r) * 255); b[i * 4 + 1] = (byte)(Mathf.Clamp01(p[i].g) * 255);
				b[i * 4 + 2] = (byte)(Mathf.Clamp01(p[i].b) * 255); b[i * 4 + 3] = (byte)(Mathf.Clamp01(p[i].a) * 255);
			}
			return b;
		}

		// Takes the size from a PNG header; the pixels stay clear.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
			return true;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public int depth;
		public RenderTextureFormat format;
		public bool isPowerOfTwo;
		bool m_Created;

		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }

		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; }
		public bool IsCreated() { return m_Created; }

		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
}
