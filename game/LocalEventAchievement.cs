/*
 * Carries an achievement, its cash and achievement values and a message for one player, and
 * dispatches itself from its constructor, so creating one is enough to send it.
 */
using UnityEngine;


public class LocalEventAchievement : LocalEvent
{
	public AchievementManager.Achievement achievement;
	public int cashValue;
	public int achievementValue;
	public string message = string.Empty;

	public LocalEventAchievement( int playerId, AchievementManager.Achievement achievement, int cashValue, string message, int achievementValue ) : base( playerId )
	{
		this.achievement = achievement;
		this.cashValue = cashValue;
		this.message = message;
		this.achievementValue = achievementValue;

		//Dispatch these messages
		this.DispatchThisEvent<LocalEventAchievement>( this );
	}
}
