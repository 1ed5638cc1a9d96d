/*
 * Picks the master and mode objects for Globals.curGameMode on Start, hands the master its
 * scoreboard, and ticks the master every frame, since masters are plain objects without Unity
 * updates of their own. Static helpers map a mode to its display name and short code, returning an
 * empty string for None or any other value.
 */
using UnityEngine;

public class GameModeManager : MonoBehaviour
{
	public enum GameMode
	{
		None = 0,
		Eliminate = 1,
		Sabotage = 2,
	}
	
	public GuiScoreboardTab scoreboard;

	public BaseMaster master;
	public BaseMode mode;
	
	public static GameMode GetGameMode()
	{
		return Globals.curGameMode;
	}
	
	/// <summary>
	/// Globals.curGameMode must be Eliminate or Sabotage. Any other value leaves master null, and both
	/// the assignment below and Update throw.
	/// </summary>
	private void Start()
	{
		switch (Globals.curGameMode)
		{
		case GameMode.Eliminate:
			master = new EliminateMaster();
			mode = new EliminateMode();
			break;
		case GameMode.Sabotage:
			master = new SabotageModeMaster();
			mode = new SabotageMode();
			break;
		}
		
		master.scoreboard = scoreboard;
	}
	
	/// <summary>
	/// Forwards Unity's frame update to the master, which drives the round cycle from here.
	/// </summary>
	private void Update()
	{
		master.Update();
	}
	
	public static string GetGameModeDisplayString(GameMode gameMode)
	{
		switch (gameMode)
		{
		case GameMode.Eliminate:
			return "Elimination";
		case GameMode.Sabotage:
			return "Sabotage";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Short one-letter code per mode: E for Eliminate, S for Sabotage.
	/// </summary>
	public static string GetGameModeString(GameMode gameMode)
	{
		switch (gameMode)
		{
		case GameMode.Eliminate:
			return "E";
		case GameMode.Sabotage:
			return "S";
		}
		
		return string.Empty;
	}
}
