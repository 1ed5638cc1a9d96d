/*
 * Carries a snapshot of a player's scoreboard and profile data as a network event. The value
 * constructor copies all thirteen fields and dispatches. The Hashtable constructor restores them
 * through SetInfo. GetInfo and SetInfo must keep the same byte key, 0 through 14, for each field,
 * with matching boxed types, because SetInfo unboxes every value with an exact cast.
 */
using UnityEngine;
using System.Collections;

public class EventPlayerInfo:NetworkEvent
{
	public string name;
	public int teamId;
	public int kills;
	public int deaths;
	public bool isAlive;
	public Vector3 playerPosition;
	public int cash;
	public BrandManager.PlayerDomain playerDomain;
	public string avatarUrl;
	public bool isRegistered;
    public int clanId;
	/// <summary>
	/// Field initializers run before the base constructor calls SetInfo, so received values
	/// overwrite these empty defaults.
	/// </summary>
	public string clanTitle = string.Empty;
	public string clanPhotoUrl = string.Empty;

    public EventPlayerInfo(int playerId, Hashtable info)
        : base(playerId, info)
    {
    }

	public EventPlayerInfo(int playerId,string name,int teamId,int kills,int deaths,bool isAlive,Vector3 playerPosition,int cash,BrandManager.PlayerDomain playerDomain,string avatarUrl,bool isRegistered,int clanId,string clanTitle,string clanPhotoUrl):base(playerId)
	{
		this.name = name;
		this.teamId = teamId;
		this.kills = kills;
		this.deaths = deaths;
		this.isAlive = isAlive;
		this.playerPosition = playerPosition;
		this.cash = cash;
		this.playerDomain = playerDomain;
		this.avatarUrl = avatarUrl;
		this.isRegistered = isRegistered;
        this.clanId = clanId;
		this.clanTitle = clanTitle;
		this.clanPhotoUrl = clanPhotoUrl;
		DispatchThisEvent(this);

	}

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, name);
        info.Add((byte)1, teamId);
        info.Add((byte)2, kills);
        info.Add((byte)3, deaths);
        info.Add((byte)4, isAlive);
        // The position is split into three floats on keys 5, 6 and 7, and SetInfo rebuilds the
        // Vector3 from them in that order.
        info.Add((byte)5, playerPosition.x);
        info.Add((byte)6, playerPosition.y);
        info.Add((byte)7, playerPosition.z);
        info.Add((byte)8, cash);
        info.Add((byte)9, playerDomain);
        info.Add((byte)10, avatarUrl);
        info.Add((byte)11, isRegistered);
        info.Add((byte)12, clanId);
		// Keys 13 and 14 are read back with string casts, so a null title or photo URL arrives as
		// null rather than as empty.
		info.Add((byte)13,clanTitle);
		info.Add((byte)14,clanPhotoUrl);

        return info;

    }

    public override void SetInfo(Hashtable newInfo)
    {
        name = (string)newInfo[(byte)0];
        teamId = (int)newInfo[(byte)1];
        kills = (int)newInfo[(byte)2];
        deaths = (int)newInfo[(byte)3];
        isAlive = (bool)newInfo[(byte)4];
        playerPosition = new Vector3((float)newInfo[(byte)5], (float)newInfo[(byte)6], (float)newInfo[(byte)7]);
        cash = (int)newInfo[(byte)8];
        playerDomain = (BrandManager.PlayerDomain)((byte)newInfo[(byte)9]);
        avatarUrl = (string)newInfo[(byte)10];
        isRegistered = (bool)newInfo[(byte)11];
        clanId = (int)newInfo[(byte)12];
		clanTitle = (string)newInfo[(byte)13];
		clanPhotoUrl = (string)newInfo[(byte)14];
    }
}
