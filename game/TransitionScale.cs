using UnityEngine;

/// <summary>
/// base class for scale transition
/// </summary>
public class TransitionScale : TweenScale, ITransition
{
    /// <summary>
    /// Forward scale shows, reverse hides.
    /// </summary>
    public void TransitionIn()
    {
        Play( true );
    }

    public void TransitionOut()
    {
        Play( false );
    }
}
