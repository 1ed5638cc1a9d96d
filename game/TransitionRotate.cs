using UnityEngine;

/// <summary>
/// base class for rotation tween transitions
/// </summary>
public class TransitionRotate : TweenRotation, ITransition
{
    /// <summary>
    /// Forward rotation shows, reverse hides.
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
