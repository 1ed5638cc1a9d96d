/*
 * Reports damage that one player dealt to another as a network event whose playerId is the
 * attacker. Building it from values dispatches it right away to the attacker's manager and then to
 * the global one. A received Hashtable holds the damage, the victim, and the two kinds as bytes.
 * The attacker is never serialized; it comes from the id the event arrived under.
 */
using UnityEngine;
using System.Collections;

public class EventPlayerDamage:NetworkEvent
{    
	public enum DamageTypes:byte
	{
		Body = 0,
		Legs = 1,
		Arms = 2,
		Head = 3,
		Melee = 4,
		Suicide = 5,
		Nade = 6,
		Fall = 7,
		SwappedTeams = 8
	};

	public int damage;
	public int attackerId;
	public int victimId;
	public DamageTypes damageType;
	public WeaponModel.WeaponType weaponType;

    public EventPlayerDamage(int playerId, Hashtable info)
        : base(playerId, info)
    {
		// SetInfo has already filled every other field; only the attacker is left, and it is taken
		// from the incoming id.
		this.attackerId = playerId;
    }
    
    public EventPlayerDamage(int damage,int victimId,int attackerId,DamageTypes damageType,WeaponModel.WeaponType weaponType)
        : base(attackerId)
    {
		this.damage = damage;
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

        info.Add((byte)0, damage);
        info.Add((byte)1, victimId);
        info.Add((byte)2, (byte)damageType);
        info.Add((byte)3, (byte)weaponType);
        
        return info;
    }

    public override void SetInfo(Hashtable newInfo)
    {
        damage = (int)newInfo[(byte)0];
        victimId = (int)newInfo[(byte)1];
        damageType = (DamageTypes)((byte)newInfo[(byte)2]);
        weaponType = (WeaponModel.WeaponType)((byte)newInfo[(byte)3]);

    }

}
