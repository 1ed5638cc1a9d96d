// Stand-in for NGUI 2.x UIWidget, UILabel, UISprite, UISlicedSprite, UITexture: widgets hold state, nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] Effect mEffectStyle = Effect.None;

	public UIFont font { get { return mFont; } set { mFont = value; } }

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas.Sprite mSprite;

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
