// Stand-in for Unity's screen-space GUI elements (GUIElement, GUIText, GUITexture): state holders; GUITexts are listed in Engine.Drawn.
namespace UnityEngine
{
	public class GUIElement : Behaviour { }

	public sealed class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;
		Material m_Material;

		public Material material
		{
			get { if (m_Material == null) m_Material = new Material((Shader)null); return m_Material; }
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}
