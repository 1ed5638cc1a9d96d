/*
 * Owns every round award tracker plus the shared damage and health trackers they read, and
 * collects candidate awards during a round. On the master player, it turns a random selection of
 * them into EventRoundStat events at round over. Start builds the shared trackers, constructs the
 * stats (which subscribe to game events in their constructors) and then initializes them. Stats
 * add entries through Add, and round start clears them. Each EventRoundStat received becomes text
 * through the matching stat's GetString and RoundStatStrings, and then a
 * LocalEventRoundStatMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundStatManager : MonoBehaviour {

    /// <summary>
    /// Cap on entries sent per round: with 10 collected only 7 become events, and with 3 collected
    /// all 3 do.
    /// </summary>
    private const int MAX_ROUND_STAT_SEND = 7;
    /// <summary>
    /// Holds one instance of each stat class; lookups by type return the first exact match.
    /// </summary>
    private List<BaseRoundStat> roundStats;

    /// <summary>
    /// One candidate award: the receiving player, the stat that produced it, and the value later
    /// handed back to that stat's GetString.
    /// </summary>
    private struct RoundStatStruct
    {
        public int playerA;
        public RoundStatEnum roundStatEnum;
        public object stat;

        public RoundStatStruct(int playerA, RoundStatEnum roundStatEnum, object stat)
        {
            this.playerA = playerA;
            this.roundStatEnum = roundStatEnum;
            this.stat = stat;
        }
    }

    /// <summary>
    /// Filled through Add since the last round start; entries are removed as they are picked for
    /// sending.
    /// </summary>
    private List<RoundStatStruct> currentStats;

    public RoundStatDamageManager damageManager;
    public RoundStatHealthManager healthManager;

	// Use this for initialization
    void Start()
    {
        currentStats = new List<RoundStatStruct>();
        roundStats = new List<BaseRoundStat>();

        // Must precede the stat constructors below, which copy these references.
        // RoundStatBunnyJumper, RoundStatFinisher, RoundStatLastEnemy and RoundStatPrecision take
        // damageManager, and RoundStatLucky takes healthManager; if these were created later,
        // those copies would be null.
        damageManager = new RoundStatDamageManager();
        healthManager = new RoundStatHealthManager();

        EventManagerFactory.GetEventManager().AddListener<EventRoundStat>(OnEventRoundStat);
        EventManagerFactory.GetEventManager().AddListener<EventRoundStart>(OnEventRoundStart);
        // This handler reads entries that the stats' round-over handlers add, so it only sends
        // what those handlers added before it ran.
        EventManagerFactory.GetEventManager().AddListener<EventRoundOver>(OnEventRoundOverLate, true);

        roundStats = new List<BaseRoundStat>();

        roundStats.Add(new RoundStatAccuracy(this));
        roundStats.Add(new RoundStatAssassin(this));
        roundStats.Add(new RoundStatAssist(this));
        roundStats.Add(new RoundStatBadLuck(this));
        roundStats.Add(new RoundStatBunny(this));
        roundStats.Add(new RoundStatCamper(this));
        roundStats.Add(new RoundStatDamage(this));
        roundStats.Add(new RoundStatDamageReceiver(this));
        roundStats.Add(new RoundStatDiversityKiller(this));
        roundStats.Add(new RoundStatFastKill(this));
        roundStats.Add(new RoundStatFinisher(this));
        roundStats.Add(new RoundStatGrenade(this));
        roundStats.Add(new RoundStatHeadShot(this));
        roundStats.Add(new RoundStatHitman(this));
        roundStats.Add(new RoundStatJumper(this));
        // Must stay after RoundStatJumper, because its constructor fetches the Jumper instance
        // through GetRoundStat, which only searches stats already added to this list.
        roundStats.Add(new RoundStatBunnyJumper(this));
        roundStats.Add(new RoundStatKill(this));
        roundStats.Add(new RoundStatLastEnemy(this));
        roundStats.Add(new RoundStatLucky(this));
        roundStats.Add(new RoundStatMelee(this));
        roundStats.Add(new RoundStatPrecision(this));
        roundStats.Add(new RoundStatRescue(this));
        roundStats.Add(new RoundStatScrooge(this));
        roundStats.Add(new RoundStatSprinter(this));
        roundStats.Add(new RoundStatSharpShooter(this));
        roundStats.Add(new RoundStatSurvivor(this));
        roundStats.Add(new RoundStatTieBreaker(this));

        // Initialize runs only after every stat is constructed and listed, so any stat can be
        // looked up at that point.
        foreach (BaseRoundStat stat in roundStats)
        {
            stat.Initialize();
        }
	}


    void OnEventRoundOverLate(EventRoundOver e)
    {
        // Clients other than the master player return here and send nothing.
        if (!PhotonHelper.IsMasterPlayer())
            return;

        int length = System.Math.Min(currentStats.Count, MAX_ROUND_STAT_SEND);

        for(int i = 0; i < length; ++i)
        {
            // Each pass picks a random remaining entry and removes it, so none is sent twice. With
            // 10 entries the loop runs 7 times, and the other 3 stay until round start clears
            // them.
            int index = UnityEngine.Random.Range(0, currentStats.Count);
            RoundStatStruct roundStat = currentStats[index];
            // The event carries the local player's id as sender, the awarded player, the stat enum
            // and its value; the object is not kept here.
            new EventRoundStat(PhotonHelper.LocalPlayerId, roundStat.playerA, roundStat.roundStatEnum, roundStat.stat);
            currentStats.RemoveAt(index);
        }
    }

    void OnEventRoundStart(EventRoundStart e)
    {
        currentStats.Clear();
    }

    void Update()
    {
        foreach (BaseRoundStat stat in roundStats)
            stat.Update();
    }

    /// <summary>
    /// Duplicates are kept, so one player can get several entries per round; RoundStatKill, for
    /// example, adds both a 0 entry and a count entry for the same player.
    /// </summary>
    public void Add(int playerId, RoundStatEnum roundStatEnum, object info)
    {
        currentStats.Add(new RoundStatStruct(playerId, roundStatEnum, info));
    }

    public void OnEventRoundStat(EventRoundStat e)
    {        
        // Resolves the stat from the enum and lets it turn the value into a key; for example,
        // RoundStatKill with 5 gives Massacre. That key is then looked up in RoundStatStrings, and
        // an empty result means no message.
        string roundStatString = GetRoundStat(e.roundStatEnum).GetString(e.stat);
        roundStatString = RoundStatStrings.GetRoundStatString(roundStatString);
        if (roundStatString == string.Empty)
            return;
        LocalEventRoundStatMessage statMsg = new LocalEventRoundStatMessage(PhotonHelper.LocalPlayerId, roundStatString, e.playerA, e.stat);
    }

    /// <summary>
    /// Linear search on exact runtime type, so a subclass does not match its base type. It returns
    /// null when no stat matches, including while Start is still filling the list.
    /// </summary>
    public BaseRoundStat GetRoundStat(System.Type type)
    {
        foreach(BaseRoundStat stat in roundStats)
        {
            if (type == stat.GetType())
            {
                return stat;
            }
        }

        return null;
    }

    public T GetRoundStat<T>() where T : BaseRoundStat
    {
        // Casts the type-based result, so a missing stat gives null.
        return (T)GetRoundStat(typeof(T));
    }

    public BaseRoundStat GetRoundStat(RoundStatEnum roundStatEnum)
    {
        
        // Maps each enum value to its class.
        switch(roundStatEnum)
        {
            case RoundStatEnum.Accuracy:
                {
                    return GetRoundStat(typeof(RoundStatAccuracy));                   

                }
            case RoundStatEnum.Assassin:
                {
                    return GetRoundStat(typeof(RoundStatAssassin));                   

                }
            case RoundStatEnum.Assist:
                {
                    return GetRoundStat(typeof(RoundStatAssist));                    

                }
            case RoundStatEnum.Bunny:
                {
                    return GetRoundStat(typeof(RoundStatBunny));                    

                }
            case RoundStatEnum.Camper:
                {
                    return GetRoundStat(typeof(RoundStatCamper));                    

                }
            case RoundStatEnum.Damage:
                {
                    return GetRoundStat(typeof(RoundStatDamage));                    

                }
            case RoundStatEnum.DamageReceiver:
                {
                    return GetRoundStat(typeof(RoundStatDamageReceiver));                    

                }
            case RoundStatEnum.DiversityKiller:
                {
                    return GetRoundStat(typeof(RoundStatDiversityKiller));                    

                }
            case RoundStatEnum.FastKill:
                {
                    return GetRoundStat(typeof(RoundStatFastKill));                   

                }
            case RoundStatEnum.Finisher:
                {
                    return GetRoundStat(typeof(RoundStatFinisher));                    

                }
            case RoundStatEnum.Grenade:
                {
                    return GetRoundStat(typeof(RoundStatGrenade));                    

                }
            case RoundStatEnum.HeadShot:
                {
                    return GetRoundStat(typeof(RoundStatHeadShot));                   

                }
            case RoundStatEnum.Hitman:
                {
                    return GetRoundStat(typeof(RoundStatHitman));                    

                }
            case RoundStatEnum.Jumper:
                {
                    return GetRoundStat(typeof(RoundStatJumper));                    

                }
            case RoundStatEnum.Kill:
                {
                    return GetRoundStat(typeof(RoundStatKill));                    

                }
            case RoundStatEnum.Lucky:
                {
                    return GetRoundStat(typeof(RoundStatLucky));
                }
            case RoundStatEnum.Melee:
                {
                    return GetRoundStat(typeof(RoundStatMelee));                    

                }
            case RoundStatEnum.Rescue:
                {
                    return GetRoundStat(typeof(RoundStatRescue));                    

                }
            case RoundStatEnum.Scrooge:
                {
                    return GetRoundStat(typeof(RoundStatScrooge));
                }
            case RoundStatEnum.SharpShooter:
                {
                    return GetRoundStat(typeof(RoundStatSharpShooter));                   

                }
            case RoundStatEnum.Sprinter:
                {
                    return GetRoundStat(typeof(RoundStatSprinter));
                }
            case RoundStatEnum.Survivor:
                {
                    return GetRoundStat(typeof(RoundStatSurvivor));
                }
            case RoundStatEnum.TieBreaker:
                {
                    return GetRoundStat(typeof(RoundStatTieBreaker));                    
                }
            case RoundStatEnum.Precision:
                {
                    return GetRoundStat(typeof(RoundStatPrecision));
                }
            // Kamikaze entries come from RoundStatBadLuck, so the names differ here.
            case RoundStatEnum.Kamikaze:
                {
                    return GetRoundStat(typeof(RoundStatBadLuck));
                }
            case RoundStatEnum.BunnyJumper:
                {
                    return GetRoundStat(typeof(RoundStatBunnyJumper));
                }
    }
        // Reached for any enum value without a case above; the error is logged and null is
        // returned.
        Debug.LogError("Could not find class");
        return null;
    }
}
