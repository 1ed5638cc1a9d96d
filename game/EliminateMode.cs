/*
 * Round mode with no rules of its own; it supplies GameSettingsManager.eliminateRoundTime as the
 * round length.
 */
using UnityEngine;

public class EliminateMode : BaseRoundMode
{
	public EliminateMode()
		: base(GameSettingsManager.eliminateRoundTime)
	{
	}
}
