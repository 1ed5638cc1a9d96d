// Stand-in for Unity's screen-space GUI elements (GUIElement, GUIText, GUITexture) and Font: state holders; GUITexts are listed in Engine.Drawn.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		// Screen rect from the transform's viewport position and scale plus a pixel inset.
		internal Rect ScreenRect(Rect inset)
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			float x = p.x * Screen.width - w * 0.5f + inset.x, y = p.y * Screen.height - h * 0.5f + inset.y;
			return new Rect(x, y, w + inset.width, h + inset.height);
		}

		internal virtual Rect GetRect() { return ScreenRect(new Rect(0, 0, 0, 0)); }

		public Rect GetScreenRect() { return GetRect(); }
		public Rect GetScreenRect(Camera camera) { return GetRect(); }
		public bool HitTest(Vector3 screenPosition) { return enabled && GetRect().Contains(new Vector2(screenPosition.x, screenPosition.y)); }
		public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
	}

	public sealed class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Font font;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public float lineSpacing = 1;
		public float tabSize = 4;
		public bool richText = true;
		Material m_Material;

		public Material material
		{
			get { if (m_Material == null) m_Material = new Material((Shader)null); return m_Material; }
			set { m_Material = value; }
		}

		public Color color { get { return material.color; } set { material.color = value; } }

		internal override Rect GetRect()
		{
			Vector3 p = transform.position;
			float size = fontSize > 0 ? fontSize : 16;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - size, (text ?? "").Length * size * 0.55f, size);
		}
	}

	public enum TextAlignment { Left, Center, Right }

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public RectOffset border = new RectOffset();

		internal override Rect GetRect() { return ScreenRect(pixelInset); }
	}

	public sealed class Font : Object
	{
		public Material material;
	}
}
