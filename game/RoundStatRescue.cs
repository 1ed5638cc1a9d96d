/*
 * Subscribes to round over, round start, death and damage events, but every handler body is empty,
 * so it never calls Add on the manager.
 */
using UnityEngine;

public class RoundStatRescue : BaseRoundStat
{
    public RoundStatRescue(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOver);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        EventManagerFactory.GetEventManager().AddListener<EventDeath>(OnEventDeath);
        EventManagerFactory.GetEventManager().AddListener<EventPlayerDamage>(OnEventPlayerDamage);
    }


    void OnEventPlayerDamage(EventPlayerDamage e)
    {
        
    }

    void OnEventDeath(EventDeath e)
    {
        
    }

    void OnEventRoundOver(EventRoundOver e)
    {

    }

    void OnEventRoundStart(EventRoundStart e)
    {

    }

    /// <summary>
    /// The manager's enum switch maps Rescue here, and this empty key is what it would then look up
    /// in RoundStatStrings.
    /// </summary>
    public override string GetString(object stat)
    {
        return string.Empty;
    }
}
