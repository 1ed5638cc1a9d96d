using UnityEngine;

/// <summary>
/// Values are sent as the enum value, so reordering them changes what other clients decode.
/// </summary>
public enum RoundStatEnum
{
    Accuracy,
    Assassin,
    Assist,
    Bunny,
    Camper,
    Damage,
    DamageReceiver,
    DiversityKiller,
    FastKill,
    Finisher,
    Grenade,
    HeadShot,
    Hitman,
    Jumper,
    Kill,
    Lucky,
    Melee,
    Precision,
    Rescue,    
    Scrooge,
    SharpShooter,
    Sprinter,
    Survivor,
    TieBreaker,
    Kamikaze
}


/// <summary>
/// Base for every stat. Subclasses subscribe to events in their constructor and report candidates
/// through roundStatManager.Add.
/// </summary>
public abstract class BaseRoundStat
{
    protected RoundStatManager roundStatManager;

    public BaseRoundStat(RoundStatManager roundStatManager)
    {
        this.roundStatManager = roundStatManager;
    }

    #region Methods
    public virtual void Initialize()
    {       
    }

    public virtual void Update()
    {
    }
    #endregion

    /// <summary>
    /// Maps a stored value to a text key for RoundStatStrings.
    /// </summary>
    public abstract string GetString(object stat);

    
}
