// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture): sizes and real pixels where the game reads them; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public sealed class Texture2D : Texture
	{
		TextureFormat m_Format = TextureFormat.ARGB32;
		Color[] m_Pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; m_Format = format; }

		public TextureFormat format { get { return m_Format; } }

		// Pixels exist once something touches them; a fresh texture reads as clear.
		Color[] Pixels
		{
			get
			{
				if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[Math.Max(0, m_Width * m_Height)];
				return m_Pixels;
			}
		}

		// Clamped at the edges.
		Color GetPixel(int x, int y)
		{
			if (m_Width <= 0 || m_Height <= 0) return Color.clear;
			return Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
		}

		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
			int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(a, b, ty);
		}

		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }

		public void SetPixels(Color[] colors, int miplevel) { if (miplevel == 0) SetPixels(0, 0, m_Width, m_Height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null) return;
			Color[] p = Pixels;
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (j * blockWidth + i < colors.Length && x + i >= 0 && y + j >= 0 && x + i < m_Width && y + j < m_Height)
						p[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			m_Width = width; m_Height = height; m_Format = format; m_Pixels = null;
			return true;
		}

		// Not a PNG: the raw RGBA bytes, which is all the one caller passes on.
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
	}

	public sealed class RenderTexture : Texture { }
}
