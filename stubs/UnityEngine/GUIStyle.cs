// Stand-in for Unity's IMGUI styles (GUIStyle, GUIStyleState, RectOffset, GUIContent) and their enums; sizes are a plain character-width estimate.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextClipping { Overflow, Clip }
	public enum FocusType { Native, Keyboard, Passive }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }
		internal RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyle
	{
		const float CharWidth = 12 * 0.55f, LineHeight = 16;
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset margin = new RectOffset(), padding = new RectOffset();
		public TextAnchor alignment;
		public bool wordWrap;
		public TextClipping clipping;
		public Vector2 contentOffset;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			alignment = other.alignment; wordWrap = other.wordWrap; clipping = other.clipping;
			contentOffset = other.contentOffset; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
		}

		// Looks the style up by name in the current skin, as Unity does for style names given as strings.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public Vector2 CalcSize(GUIContent content)
		{
			float w = 0, h = 0;
			string text = content == null ? null : content.text;
			if (!string.IsNullOrEmpty(text))
			{
				// Unity measures text with the style's font, but here each character counts as 6.6
				// pixels wide and each line as 16 high. For example, "OK" in the button style
				// gives a width of 14 + 6 + 6 = 26 and a height of 16 + 3 + 3 = 22.
				string[] lines = text.Split('\n');
				foreach (string l in lines)
					w = Mathf.Max(w, l.Length * CharWidth);
				h = lines.Length * LineHeight;
			}
			if (content != null && content.image != null)
			{
				w += content.image.width;
				h = Mathf.Max(h, content.image.height);
			}
			w = Mathf.Ceil(w) + padding.left + padding.right;
			h = Mathf.Ceil(h) + padding.top + padding.bottom;
			return new Vector2(fixedWidth > 0 ? fixedWidth : w, fixedHeight > 0 ? fixedHeight : h);
		}

		/// <summary>
		/// This only records the content for the frame's text list and renders nothing, unlike
		/// Unity.
		/// </summary>
		public void Draw(Rect position, GUIContent content, int controlID) { GuiFrame.Record(position, content); }
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		internal GUIContent(Texture image) { this.image = image; }
	}
}
