using UnityEngine;

/// <summary>
/// TieBreaker
/// Reach double the time of the round limit while having more points than the other team
/// </summary>
/// 
/// - Kill count > other team
/// - Time > Previous Roundmode
/// 
public class RoundStatTieBreaker : BaseRoundStat
{
    /// <summary>
    /// Registers no listeners, so it never produces an entry.
    /// </summary>
    public RoundStatTieBreaker(RoundStatManager roundStatManager)
        : base(roundStatManager)
    {
        
    }

    public override string GetString(object stat)
    {
        return "TieBreaker";
    }
}
