/*
 * Reports a player's death as a network event whose playerId is the victim. It carries the
 * attacker and the damage and weapon kinds. Building it from values dispatches it at once to the
 * victim's event manager and then to the global one. Building it from a received Hashtable
 * restores only the attacker and the two kinds, each kind sent as a byte, and waits for Dispatch.
 */
using UnityEngine;
using System.Collections;

public class EventDeath:NetworkEvent
{
     public EventDeath(int playerId,Hashtable info):base(playerId,info)
	{
		// victimId is not in the Hashtable, and SetInfo has already run, so this line is its only
		// source: the id the event arrived under.
		this.victimId = playerId;
    }
    
    public EventDeath(int victimId, int attackerId, EventPlayerDamage.DamageTypes damageType, WeaponModel.WeaponType weaponType)
        : base(victimId)
    {
		this.victimId = victimId;
		this.attackerId = attackerId;
		this.damageType = damageType;
		this.weaponType = weaponType;
        this.DispatchThisEvent(this);
    }

    public override void Dispatch()
    {
        DispatchThisEvent(this);
    }

    public override Hashtable GetInfo()
    {
        Hashtable info = new Hashtable();

        info.Add((byte)0, attackerId);
        info.Add((byte)1, (byte)damageType);
        info.Add((byte)2, (byte)weaponType);
        
        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        attackerId = (int)newInfo[(byte)0];
        damageType = (EventPlayerDamage.DamageTypes)((byte)newInfo[(byte)1]);
        weaponType = (WeaponModel.WeaponType)((byte)newInfo[(byte)2]);

    }

	public int victimId;
	public int attackerId;
	public EventPlayerDamage.DamageTypes damageType;
	public WeaponModel.WeaponType weaponType;
    
}
