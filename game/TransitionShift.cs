using UnityEngine;

/// <summary>
/// base class for shift transition
/// </summary>
public class TransitionShift : TweenPosition, ITransition
{
	/// <summary>
	/// Forward move shows, reverse hides.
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
