/*
 * Keeps each client's view of the bomb: whether it is planted and at which sabotage spot, exposed
 * statically through the most recently constructed instance. Only bomb events authored by the
 * master player change it, along with the round timer. Both fields reset to false and 0 at round
 * start and at round over.
 */
using UnityEngine;

public class SabotageMode : BaseRoundMode
{
    public enum BombEventType : byte
    {
        Activate,
        Deactivate,
        Sync,
        Explode,
        StartUsage,
        StopUsage
    }

    /// <summary>
    /// The static getters read this, so a SabotageMode must have been constructed first.
    /// </summary>
    private static SabotageMode instance;

    private bool isBombPlanted;
    private byte sabotageSpotID;

    public SabotageMode()
        : base(GameSettingsManager.sabotageRoundTime)
    {
        instance = this;

        EventManager eventManager = EventManagerFactory.GetEventManager();
        eventManager.AddListener<EventBomb>(OnEventBomb);
        eventManager.AddListener<EventRoundStart>(OnEventRoundStart);
        eventManager.AddListener<EventRoundOver>(OnEventRoundOver);
    }

    public static bool GetIsBombPlanted()
    {
        return instance.isBombPlanted;
    }

    public static byte GetSabotageSpotID()
    {
        return instance.sabotageSpotID;
    }

    void OnEventBomb(EventBomb eventBomb)
    {
        if (eventBomb.playerId != PhotonHelper.GetMasterPlayer().playerId)
        {
            return;
            //return is not master player id
        }

        if ((eventBomb.eventType == SabotageMode.BombEventType.StartUsage) || (eventBomb.eventType == SabotageMode.BombEventType.StopUsage))
        {
            return;
            //bomb usage animations are independent of plan/defuse status 
        }

        isBombPlanted = eventBomb.isBombPlanted;
        // The timer follows the master's value, so plant, defuse and sync events keep clients'
        // timers aligned.
        Timer = eventBomb.timer;
        if (eventBomb.eventType != SabotageMode.BombEventType.Explode)
        {
            sabotageSpotID = eventBomb.sabotageSpotID;
        }
        else
        {
            // An explosion clears the spot to 0 but keeps the planted flag sent with the event.
            sabotageSpotID = 0;
        }
      
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        isBombPlanted = false;
        sabotageSpotID = 0;
    }

    void OnEventRoundOver(EventRoundOver e)
    {
        isBombPlanted = false;
        sabotageSpotID = 0;
    }
}
