// Stand-in for NGUI 2.x UIWidget, UILabel, UISprite, UISlicedSprite, UITexture: widgets hold state, nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] string mText = "";

	public UIFont font;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Effect effectStyle = Effect.None;
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas.Sprite mSprite;

	/// <summary>
	/// Stored as given; NGUI's UISprite looks its sprite up in an atlas by spriteName, which this
	/// stub lacks.
	/// </summary>
	public UIAtlas.Sprite sprite { get { return mSprite; } set { mSprite = value; } }
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	[SerializeField] Material mMat;

	public Material material { get { return mMat; } set { mMat = value; } }
}
