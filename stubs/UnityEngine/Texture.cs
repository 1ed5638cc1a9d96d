// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture): sizes and real pixels where the game reads them; nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;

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

		/// <summary>
		/// Out-of-range u or v clamps to the edge pixels here, while Unity's GetPixelBilinear
		/// follows the texture's wrapMode, which repeats by default.
		/// </summary>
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
		/// <summary>
		/// Mip levels are not kept here: GetPixels returns the base pixels for any level and
		/// SetPixels drops nonzero levels, unlike Unity.
		/// </summary>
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

		/// <summary>
		/// Apply does nothing here, since pixels live only in this array, whereas in Unity it
		/// uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// A PNG: 8-bit RGBA, top row first (row 0 here is the bottom one), unfiltered, zlib-compressed.
		public byte[] EncodeToPNG()
		{
			Color[] p = Pixels;
			MemoryStream raw = new MemoryStream();
			for (int y = m_Height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_Width; x++)
				{
					Color c = p[y * m_Width + x];
					raw.WriteByte((byte)(Mathf.Clamp01(c.r) * 255)); raw.WriteByte((byte)(Mathf.Clamp01(c.g) * 255));
					raw.WriteByte((byte)(Mathf.Clamp01(c.b) * 255)); raw.WriteByte((byte)(Mathf.Clamp01(c.a) * 255));
				}
			}
			MemoryStream idat = new MemoryStream();
			using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Optimal, true)) raw.WriteTo(z);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, m_Width);
			BigEndian(ihdr, 4, m_Height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[data.Length + 12];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, b.Length - 4, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public sealed class RenderTexture : Texture { }
}
