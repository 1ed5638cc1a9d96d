using UnityEngine;
	
public class TextureAtlas
{
	int	m_Width;
	int	m_Height;
	int	m_SubTexWidth;
	int	m_SubTexHeight;
	bool[]	m_Occupied;

	public	Texture2D	m_Texture;
	
	/// <summary>
	/// width and height count slots, not pixels. For example, 4×4 slots of 64 px make a 256×256
	/// texture.
	/// </summary>
	public TextureAtlas(int width, int height, int subTexWidth, int subTexHeight)
	{
		m_Width = width;
		m_Height = height;

		m_SubTexWidth = subTexWidth;
		m_SubTexHeight = subTexHeight;

		// Create a new atlas
		m_Texture = new Texture2D(width * subTexWidth, height * subTexHeight, TextureFormat.ARGB32, false);
		m_Occupied = new bool[width * height];
	}

	// Adds the texture to the atlas and returns its position in a 1D list (left to right, top to bottom)
	public int	AddTexture(Texture2D texture)
	{
		// Find an empty position
		int freeSpot = FindEmptySpot();

		if (freeSpot == -1)
			return -1;

		m_Occupied[freeSpot] = true;

		// Slot index to grid cell: with m_Width 4, slot 6 is x 2, y 1. Unity counts pixel rows
		// from the bottom edge.
		int x = freeSpot % m_Width;
		int y = freeSpot / m_Width;
	
		// Samples the texture at the slot's size (Resize would leave its pixels undefined).
		Color[] pixels = new Color[m_SubTexWidth * m_SubTexHeight];
		for (int i = 0; i < pixels.Length; i++)
			pixels[i] = texture.GetPixelBilinear((i % m_SubTexWidth + 0.5f) / m_SubTexWidth, (i / m_SubTexWidth + 0.5f) / m_SubTexHeight);

		m_Texture.SetPixels(x * m_SubTexWidth, y * m_SubTexHeight, m_SubTexWidth, m_SubTexHeight, pixels);
		m_Texture.Apply(false);

		return freeSpot;
	}

	int	FindEmptySpot()
	{
		for (int i = 0; i < m_Width * m_Height; i++)
		{
			if (!m_Occupied[i])
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Returns pixel coordinates, not 0..1 UVs. The id is not range-checked.
	/// </summary>
	public Rect	GetTextureCoords(int id)
	{
		int x = id % m_Width;
		int y = id / m_Width;

		return new Rect(x * m_SubTexWidth, y * m_SubTexHeight, m_SubTexWidth, m_SubTexHeight);
	}
}
