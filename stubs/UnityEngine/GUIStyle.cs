// Stand-in for Unity's IMGUI styles (GUIStyle, GUIStyleState, RectOffset) and their enums; sizes are a plain character-width estimate.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextClipping { Overflow, Clip }
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FocusType { Native, Keyboard, Passive }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;

		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		public Rect Add(Rect rect) { return new Rect(rect.x - left, rect.y - top, rect.width + horizontal, rect.height + vertical); }
		public Rect Remove(Rect rect) { return new Rect(rect.x + left, rect.y + top, rect.width - horizontal, rect.height - vertical); }

		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText = true;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public Vector2 contentOffset;
		public float fixedWidth, fixedHeight;
		public bool stretchWidth = true, stretchHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
			onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
			border = other.border.Copy(); margin = other.margin.Copy(); padding = other.padding.Copy(); overflow = other.overflow.Copy();
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
			wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping; imagePosition = other.imagePosition;
			contentOffset = other.contentOffset; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}

		public static GUIStyle none { get { return new GUIStyle(); } }

		// Looks the style up by name in the current skin, as Unity does for style names given as strings.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public float lineHeight { get { return Mathf.Round((fontSize > 0 ? fontSize : 12) * 1.3f); } }

		float CharWidth { get { return (fontSize > 0 ? fontSize : 12) * 0.55f; } }

		public Vector2 CalcSize(GUIContent content)
		{
			float w = 0, h = 0;
			string text = content == null ? null : content.text;
			if (!string.IsNullOrEmpty(text))
			{
				string[] lines = text.Split('\n');
				foreach (string l in lines)
					w = Mathf.Max(w, l.Length * CharWidth);
				h = lines.Length * lineHeight;
			}
			if (content != null && content.image != null)
			{
				w += content.image.width;
				h = Mathf.Max(h, content.image.height);
			}
			w = Mathf.Ceil(w) + padding.horizontal;
			h = Mathf.Ceil(h) + padding.vertical;
			return new Vector2(fixedWidth > 0 ? fixedWidth : w, fixedHeight > 0 ? fixedHeight : h);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0) return fixedHeight;
			string text = content == null ? null : content.text;
			if (string.IsNullOrEmpty(text)) return padding.vertical;
			int perLine = Mathf.Max(1, (int)((width - padding.horizontal) / CharWidth));
			int lines = 0;
			foreach (string l in text.Split('\n'))
				lines += wordWrap ? Mathf.Max(1, (l.Length + perLine - 1) / perLine) : 1;
			return lines * lineHeight + padding.vertical;
		}

		public void Draw(Rect position, GUIContent content, int controlID) { GuiFrame.Record(position, content); }
		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GuiFrame.Record(position, content); }
		public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GuiFrame.Record(position, new GUIContent(text)); }

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }

		public static GUIContent none { get { return new GUIContent(string.Empty); } }
	}
}
