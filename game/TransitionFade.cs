/*
 * Tweens the alpha of every UIWidget found under the object at Start to from plus factor times (to
 * minus from), e.g. from 0 to 1 at factor 0.25 gives 0.25. TransitionIn plays forward,
 * TransitionOut in reverse; widgets added after Start are not faded.
 */
using UnityEngine;

/// <summary>
/// fade transition.
/// </summary>
[RequireComponent( typeof( UIPanel ) )]
public class TransitionFade : UITweener, ITransition
{
	
	private UIWidget[] uiVisuals;
	
	public float from;
	public float to;
	
	void Start()
	{
		uiVisuals = GetComponentsInChildren<UIWidget>();
	}
	
	protected override void OnUpdate( float factor )
	{
		foreach ( UIWidget uiVisual in uiVisuals )
		{
			Color colour = uiVisual.color;
			colour.a = from + factor * ( to - from );
			uiVisual.color = colour;
		}
	}

    public void TransitionIn()
    {
        Play(true);
    }

    public void TransitionOut()
    {
        Play(false);
    }
}
