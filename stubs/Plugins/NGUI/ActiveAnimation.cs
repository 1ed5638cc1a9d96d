// Stand-in for NGUI 2.x ActiveAnimation: plays an Animation forward or in reverse (state only).
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
	Animation mAnim;
	Direction mLastDirection = Direction.Toggle;

	/// <summary>
	/// Unlike NGUI's ActiveAnimation, nothing here watches for the end of playback: no finish
	/// callback and no disabling.
	/// </summary>
	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		aa.Play(playDirection);
		return aa;
	}

	void Play(Direction playDirection)
	{
		if (playDirection == Direction.Toggle)
			playDirection = (mLastDirection == Direction.Forward) ? Direction.Reverse : Direction.Forward;
		if (!mAnim.isPlaying) mAnim.Play();
		foreach (AnimationState state in mAnim)
		{
			float speed = Mathf.Abs(state.speed);
			state.speed = (speed > 0f ? speed : 1f) * (int)playDirection;
			if (playDirection == Direction.Reverse && state.time == 0f) state.time = state.length;
			else if (playDirection == Direction.Forward && state.time == state.length) state.time = 0f;
		}
		mLastDirection = playDirection;
	}
}
