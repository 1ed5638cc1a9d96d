// Stand-in for NGUI 2.x UIGrid and UITable: real child layout by cells, columns and padding.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;

	void Start() { Reposition(); }

	public void Reposition()
	{
		List<Transform> list = NGUITools.Children(transform, sorted);
		int x = 0;
		foreach (Transform t in list)
		{
			if (!t.gameObject.activeSelf) continue;
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, 0f, depth) :
				new Vector3(0f, -cellHeight * x, depth);
			++x;
		}
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;

	void Start() { Reposition(); }

	// Cells are laid out left to right, `columns` to a row; each column is as wide as its widest
	// child and each row as tall as its tallest, plus padding on both sides.
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in NGUITools.Children(transform, sorted))
			if (t.gameObject.activeSelf) list.Add(t);

		int cols = (columns > 0) ? columns : list.Count;
		int rows = (cols > 0) ? (list.Count + cols - 1) / cols : 0;
		float[] widths = new float[Mathf.Max(cols, 1)];
		float[] heights = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < list.Count; ++i)
		{
			Vector2 size = Size(list[i]);
			widths[i % cols] = Mathf.Max(widths[i % cols], size.x);
			heights[i / cols] = Mathf.Max(heights[i / cols], size.y);
		}

		float yOffset = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float xOffset = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; ++c)
			{
				Transform t = list[r * cols + c];
				float y = yOffset + padding.y + heights[r] * 0.5f;
				t.localPosition = new Vector3(xOffset + padding.x, (direction == Direction.Down) ? -y : y, t.localPosition.z);
				xOffset += widths[c] + padding.x * 2f;
			}
			yOffset += heights[r] + padding.y * 2f;
		}
	}

	// Nothing is rendered: a widget's size is its scale; a label's width is half an em a character.
	static Vector2 Size(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		if (w == null) return Vector2.zero;
		Vector3 s = t.localScale;
		UILabel label = w as UILabel;
		return (label != null) ? new Vector2(s.x * label.text.Length * 0.5f, s.y) : new Vector2(s.x, s.y);
	}
}
