/*
 * Base for round stats: holds the shared RoundStatManager, and GetString turns a stored stat value
 * into a label.
 */
using UnityEngine;

public abstract class BaseRoundStat
{
    public RoundStatManager roundStatManager;

    public abstract string GetString(object stat);

    public BaseRoundStat(RoundStatManager roundStatManager)
    {
        this.roundStatManager = roundStatManager;
    }

    public virtual void Initialize() { }

    public virtual void Update() { }
}
